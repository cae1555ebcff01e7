/*
 * A generic title-and-message dialog. The full popWin overload stores a confirm action and a close
 * action, then fills the text through the short overload. The confirm button only invokes the
 * stored action. The close button asks for the current window to be closed through closeModule,
 * then runs the close action.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Monster
{
    public class PopWindowView : View
    {
        public Text popTitle;
        public Text popDesc;
        public Button confirmBtn;
        public Button closeBtn;

        /// <summary>
        /// Either action may be null, and each is checked before it is invoked.
        /// </summary>
        private Action _callBack;
        private Action _closeAct;

        public override void open()
        {
            base.open();
            if (confirmBtn != null)
            {
                confirmBtn.onClick.AddListener(doAct);
            }
            if (closeBtn != null)
            {
                closeBtn.onClick.AddListener(closeAct);
            }
        }

        /// <summary>
        /// hideClose only ever hides the close button. Passing false does not re-show a button
        /// hidden by an earlier call.
        /// </summary>
        public void popWin(string title, string content, Action cb, Action closeCb, bool hideClose)
        {
            _callBack = cb;
            _closeAct = closeCb;
            popWin(title, content);
            if (hideClose)
            {
                closeBtn.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// A fontSize of 0 or less keeps the text component's current size. Only positive values
        /// override it.
        /// </summary>
        public void popWin(string title, string content, int fontSize = 0)
        {
            popTitle.text = title;
            popDesc.text = content;
            if (fontSize > 0) popDesc.fontSize = fontSize;
        }

        /// <summary>
        /// Does not close the dialog. Closing on confirm is left to the callback.
        /// </summary>
        private void doAct()
        {
            if (_callBack != null)
            {
                _callBack();
            }
        }

        /// <summary>
        /// closeModule is sent with UIManager's current window before the close callback runs.
        /// </summary>
        private void closeAct()
        {
            sendEvent(E_Cmd.closeModule, Singleton<UIManager>.Self.CurWin);
            if(_closeAct != null)
                _closeAct();
        }
    }
}
