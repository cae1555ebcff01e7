/*
 * Mirrors every Graphic under zoomItem into copies placed under the zoomItemParent of the parent
 * ZoomPickerLayoutGroup, pairing each source graphic with a ZoomItemEffect and its SyncGraphic
 * copy. Copies are built in play mode on Awake and rebuilt on each reparent: before the parent
 * changes, all recorded pairs are torn down and the list cleared, and after it changes Setup runs
 * against the new parent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;


namespace Picker
{
    /// <summary>
    /// ズームピッカーアイテム.
    /// </summary>
    [AddComponentMenu("UI/Picker/ZoomPickerItem", 1011), DisallowMultipleComponent]
    public class ZoomPickerItem : PickerItem
    {

        /// <summary>
        /// アイテムと同じように拡大/縮小するアイテム(ズーム).
        /// </summary>
        public Transform zoomItem;

        /// <summary>
        /// ZoomItem に含まれる Graphic コンポーネントに対する操作のリスト.
        /// </summary>
        List<ZoomGraphic> zoomGraphicList = new List<ZoomGraphic>();

        protected override void Awake()
        {
            base.Awake();

            // Copies are built only in play mode, so loading in the editor creates no extra
            // objects.
            if (UnityEngine.Application.isPlaying)
            {
                Setup();
            }
        }

        protected override void OnBeforeTransformParentChanged()
        {
            base.OnBeforeTransformParentChanged();

            // Tearing down before the move keeps copies from staying under the old group's
            // zoomItemParent or piling up when Setup runs again.
            for (int i = 0; i < zoomGraphicList.Count; i++)
            {
                ZoomGraphic zoomGraphic = zoomGraphicList[i];

                zoomGraphic.Destroy();
            }

            zoomGraphicList.Clear();
        }

        protected override void OnTransformParentChanged()
        {
            base.OnTransformParentChanged();

            if (UnityEngine.Application.isPlaying)
            {
                Setup();
            }
        }

        protected void Setup()
        {
            // Setup does nothing unless the item has a parent carrying ZoomPickerLayoutGroup with
            // zoomItemParent set and zoomItem is assigned.
            if (this.transform.parent == null)
            {
                return;
            }

            // ズームアイテムが配置される親を取得する.
            ZoomPickerLayoutGroup zoomPickerLayoutGroup = this.transform.parent.GetComponent<ZoomPickerLayoutGroup>();

            if (zoomPickerLayoutGroup == null)
            {
                return;
            }

            Transform zoomItemParent = zoomPickerLayoutGroup.zoomItemParent;

            if (zoomItemParent == null)
            {
                return;
            }

            if (zoomItem != null)
            {
                // ズームアイテムの見た目を作る
                foreach (Graphic graphic in zoomItem.GetComponentsInChildren<Graphic>(true))
                {
                    // The true argument includes inactive children, so hidden graphics also get
                    // copies.
                    SetupZoomGraphic(graphic, zoomItemParent);
                }
            }
        }

        void SetupZoomGraphic(Graphic graphic, Transform zoomItemParent)
        {
            // ズームを追加する.
            ZoomItemEffect zoomItemEffect = graphic.GetComponent<ZoomItemEffect>();

            // An existing ZoomItemEffect on the graphic is reused; each call still creates a new
            // SyncGraphic object.
            if (zoomItemEffect == null)
            {
                zoomItemEffect = graphic.gameObject.AddComponent<ZoomItemEffect>();
            }

            // ズーム用のオブジェクトを作る.
            GameObject zoomItemGraphicObject = new GameObject(graphic.name + "(ZoomItemGraphic)");
            // The copy lives under zoomItemParent rather than under this item, which is why it is
            // recorded in zoomGraphicList and removed by reference on teardown.
            zoomItemGraphicObject.transform.SetParent(zoomItemParent);

            SyncGraphic syncGraphic = zoomItemGraphicObject.AddComponent<SyncGraphic>();
            syncGraphic.Setup(graphic);

            zoomItemEffect.Setup(graphic, syncGraphic);

            zoomGraphicList.Add(new ZoomGraphic()
            {
                zoomItemEffect = zoomItemEffect,
                graphic = syncGraphic,
            });
        }

        /// <summary>
        /// ZoomItem に含まれる Graphic コンポーネントに対する操作.
        /// </summary>
        class ZoomGraphic
        {
            /// <summary>
            /// ズーム用コンポーネントスクリプト.
            /// </summary>
            public ZoomItemEffect zoomItemEffect;

            /// <summary>
            /// ズーム用グラフィック.
            /// </summary>
            public SyncGraphic graphic;

            /// <summary>
            /// <see cref="Picker.ZoomPickerItem.ZoomGraphic"/> が使用可能かを返す.
            /// </summary>
            public bool IsEnabled()
            {
                return zoomItemEffect != null && graphic != null;
            }

            public void Destroy()
            {
                // Hands both the effect component on the source graphic and the whole copy object
                // to Util.DestroyObject.
                Util.DestroyObject(zoomItemEffect);
                Util.DestroyObject(graphic.gameObject);
            }
        }
    }
}
