using System;
using FrameWork;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Monster
{
    /// <summary>
    /// Holds only the message-box types. The delegate receives the Result chosen in a box of the
    /// given Style.
    /// </summary>
    public class MessageBoxEnum
    {
        // The delegate for receiving the MessageBox result.
        public delegate void OnReceiveMessageBoxResult(Result result);
        // The MessageBox style
        public enum Style
        {
            Ok,
            OkAndCancel,
        }
        // The MessageBox result
        public enum Result
        {
            Ok,
            Cancel,
        }
    }
}
