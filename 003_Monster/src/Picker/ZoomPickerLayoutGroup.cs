using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;


namespace Picker
{
    /// <summary>
    /// ズームピッカーのレイアウトグループ.
    /// </summary>
    [AddComponentMenu("UI/Picker/ZoomPickerLayoutGroup", 1010), DisallowMultipleComponent]
    public class ZoomPickerLayoutGroup : PickerLayoutGroup
    {

        /// <summary>
        /// ズームアイテムが生成される場所.
        /// </summary>
        public Transform zoomItemParent;
    }
}
