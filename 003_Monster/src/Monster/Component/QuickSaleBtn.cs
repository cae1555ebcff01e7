/*
 * Tells whether the pointer is over this button by casting a UI ray at the mouse position and
 * looking for a hit whose game object has this object's name. Start publishes the instance through
 * the static field and creates the hit list, so callers must wait until Start has run.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace Monster.Component
{
    public class QuickSaleBtn : MonoBehaviour {

        public static QuickSaleBtn qickSaleBtn;
        List<RaycastResult> list;
        public EventSystem _mEventSystem;
        public GraphicRaycaster gra;
        
        
        void Start()
        {
            qickSaleBtn = this;
            list = new List<RaycastResult>();
        }

        public bool checkIntoQuickScaleBtnArea()
        {
            List<RaycastResult> tmp = GraphicRaycaster(Input.mousePosition);
            list = tmp;
            foreach (var raycaster in tmp)
            {
                // Matches by name, so any other hit object with the same name also counts.
                if (raycaster.gameObject.name == this.name)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// 射线检测
        /// </summary>
        /// <param name="pos">检测的点</param>
        /// <returns>返回的结果列表</returns>
        private List<RaycastResult> GraphicRaycaster(Vector2 pos)
        {
            //实例化点击事件
            PointerEventData eventData = new PointerEventData(_mEventSystem);
            //将点击位置的屏幕坐标赋值给点击事件
            eventData.position = pos;

            List<RaycastResult> list = new List<RaycastResult>();
            //向点击处发射射线
            gra.Raycast(eventData, list);
            return list;
        }
    }
}
