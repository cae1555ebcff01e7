/*
 * Runs the avatar-icon and avatar-frame picker inside the player info window. Awake builds one
 * item per icon config (plus one extra) and one per frame config by loading prefabs
 * asynchronously; a per-list counter waits until every load has returned before the items are
 * filled, sorted and parented into their scroll content. The current page, icon and frame
 * selections live on the shared PlayerInfoCtrl singleton rather than here, so they survive this
 * view being recreated. Selecting an icon or frame stores the index on the controller and on the
 * confirm button. Confirming hands off to UserInfoModel.
 */
using FrameWork;
using System.Collections.Generic;
using UnityEngine;

namespace Monster
{
    public class PlayerIconView : View
    {
        /// <summary>
        /// Page and selection events from this view are sent through this command, with the E_Cmd
        /// value carried as an argument.
        /// </summary>
        private const int RelayEventCmd = GameEvent.ACTIVE_TAB;

        public GameObject infoPage;
        public GameObject iconPage;
        public GameObject framePage;

        public Transform iconContent;
        public Transform frameContent;

        public GameObject btnIcon;
        public GameObject btnFrame;

        /// <summary>
        /// Filled in the order the prefab loads complete, and then sorted in place by each item's
        /// own comparison.
        /// </summary>
        private List<PlayerIconItem> iconItemList;
        private List<PlayerFrameItem> frameItemList;

        /// <summary>
        /// Count loaded icon prefabs. They are never reset, which is sound because Awake, and so
        /// initIcon and initFrame, runs once per view instance.
        /// </summary>
        private int iconLoadNum;
        private int frameLoadNum;
        protected override void Awake()
        {
            base.Awake();
            iconItemList = new List<PlayerIconItem>();
            frameItemList = new List<PlayerFrameItem>();
            // Handlers are registered before initView starts the prefab loads, so any selection
            // event fired during loading is not missed.
            onEvent(E_Cmd.showPlayerInfoPage, showPage);
            onEvent(E_Cmd.changeIcon, confirmChangeIcon);
            onEvent(E_Cmd.changeFrame, confirmChangeFrame);
            onEvent(E_Cmd.selectInfoIcon, changeIcon);
            onEvent(E_Cmd.selectInfoFrame, changeFrame);
            onEvent(E_Cmd.refreshIcon, refreshIcon);
            onEvent(E_Cmd.refreshFrame, refreshFrame);
            initView();
            // Both branches end on page 1, so the view always opens on the info page and the
            // controller is left at index 1.
            if (Controller<PlayerInfoCtrl>.Self.currentPageIndex == 1)
            {
                showPage(Controller<PlayerInfoCtrl>.Self.currentPageIndex);
            }
            else
            {
                Controller<PlayerInfoCtrl>.Self.currentPageIndex = 1;
                showPage(Controller<PlayerInfoCtrl>.Self.currentPageIndex);
            }
        }

        /// <summary>
        /// Each time the object is re-enabled, the stored page index is re-announced so the tabs
        /// match the page that is showing.
        /// </summary>
        private void OnEnable()
        {
            sendEvent(RelayEventCmd, E_Cmd.showPlayerInfoPage, Controller<PlayerInfoCtrl>.Self.currentPageIndex);
        }

        /// <summary>
        /// Page 1 is info, 2 is icons and 3 is frames. Any other index hides all three pages.
        /// </summary>
        private void showPage(int index)
        {
            infoPage.SetActive(index == 1);
            iconPage.SetActive(index == 2);
            framePage.SetActive(index == 3);
            // Re-announces the stored icon and frame selections so the item lists can highlight
            // them after a page switch.
            sendEvent(RelayEventCmd, E_Cmd.selectInfoIcon, Controller<PlayerInfoCtrl>.Self.currentIconIndex);
            sendEvent(RelayEventCmd, E_Cmd.selectInfoFrame, Controller<PlayerInfoCtrl>.Self.currentFrameIndex);
        }

        private void initView()
        {
            initIcon();
            initFrame();
        }

        /// <summary>
        /// Ignores a re-selection of the current index, so no refresh runs when the same item is
        /// clicked again.
        /// </summary>
        private void changeIcon(int iconIndex)
        {
            if (iconIndex != Controller<PlayerInfoCtrl>.Self.currentIconIndex)
            {
                Controller<PlayerInfoCtrl>.Self.currentIconIndex = iconIndex;
                // The confirm button carries the chosen index in its click parameter, so the later
                // confirm click reports which icon was picked.
                btnIcon.Get<ClickEvent>().intParam = iconIndex;
                refreshIcon(iconIndex);
            }
        }

        private void changeFrame(int frameIndex)
        {
            if (frameIndex != Controller<PlayerInfoCtrl>.Self.currentFrameIndex)
            {
                Controller<PlayerInfoCtrl>.Self.currentFrameIndex = frameIndex;
                btnFrame.Get<ClickEvent>().intParam = frameIndex;
                refreshFrame(frameIndex);
            }
        }

        private void confirmChangeIcon()
        {
            Model<UserInfoModel>.Self.editIcon();
        }

        private void confirmChangeFrame()
        {
            Model<UserInfoModel>.Self.editFrame();
        }

        /// <summary>
        /// Compares the selected index with the icon the player actually wears. Example: avatar "3"
        /// with selection 3 disables the button and labels it "使用中" (in use); selection 5 enables
        /// it with "确认" (confirm).
        /// </summary>
        public void refreshIcon(int iconIndex)
        {
            int playerIcon = 0;
            // If avatar is not a number, TryParse leaves playerIcon at 0.
            int.TryParse(Model<PlayerModel>.Self.Vo.avatar, out playerIcon);
            if (iconIndex == playerIcon)
            {
                btnIcon.Get<ClickEvent>().Isdisable = true;
                btnIcon.Get<ClickEvent>().enabled = false;
                btnIcon.transform.Find("Text").Get<UnityEngine.UI.Text>().text = "使用中";
            }
            else
            {
                btnIcon.Get<ClickEvent>().enabled = true;
                btnIcon.Get<ClickEvent>().Isdisable = false;
                btnIcon.transform.Find("Text").Get<UnityEngine.UI.Text>().text = "确认";
            }
            // Every item is refreshed against the worn icon, not the selected one.
            for (int i = 0; i < iconItemList.Count; i++)
            {
                iconItemList[i].refreshUI(playerIcon);
            }
        }

        /// <summary>
        /// Works like refreshIcon, except that the worn frame is never allowed to be 0.
        /// </summary>
        private void refreshFrame(int frameIndex)
        {
            int playerFrame = 1;
            int.TryParse(Model<PlayerModel>.Self.Vo.avatarBorder, out playerFrame);
            // TryParse writes 0 on failure, overwriting the initial 1. Example: an empty
            // avatarBorder parses to 0, which this line turns back to 1. This matches the
            // controller's default frame of 1.
            if (playerFrame == 0) playerFrame = 1;
            if (frameIndex == playerFrame)
            {
                btnFrame.Get<ClickEvent>().Isdisable = true;
                btnFrame.Get<ClickEvent>().enabled = false;
                btnFrame.transform.Find("Text").Get<UnityEngine.UI.Text>().text = "使用中";
            }
            else
            {
                btnFrame.Get<ClickEvent>().enabled = true;
                btnFrame.Get<ClickEvent>().Isdisable = false;
                btnFrame.transform.Find("Text").Get<UnityEngine.UI.Text>().text = "确认";
            }

            for (int i = 0; i < frameItemList.Count; i++)
            {
                frameItemList[i].refreshUI(playerFrame);
            }
        }

        /// <summary>
        /// Requests Count + 1 prefabs. The extra item is the one given a null config in
        /// loadIconCallback.
        /// </summary>
        private void initIcon()
        {
            for (int i = 0; i < Controller<PlayerInfoCtrl>.Self.IconList().Count + 1; i++)
            {
                Singleton<ResManager>.Self.loadPrefab("Prefab/Items/playerIconItem", createIconItem);
            }
        }

        /// <summary>
        /// Runs only once all Count + 1 icon prefabs have arrived. Configs are assigned in arrival
        /// order, and the sort afterwards fixes the display order.
        /// </summary>
        private void loadIconCallback()
        {
            for (int i = 0; i < Controller<PlayerInfoCtrl>.Self.IconList().Count; i++)
            {
                iconItemList[i].setUI(Controller<PlayerInfoCtrl>.Self.IconList()[i]);
            }
            // The one extra item gets no config. What it then shows depends on
            // PlayerIconItem.setUI.
            iconItemList[iconItemList.Count - 1].setUI(null);

            iconItemList.Sort();

            // Parenting happens after sorting, so the sibling order in the content matches the
            // sorted list. Passing false keeps the prefab's local layout.
            for (int i = 0; i < iconItemList.Count; i++)
            {
                iconItemList[i].gameObject.setParent(iconContent, false);
            }
        }

        /// <summary>
        /// No extra item here. If FrameList is empty, no prefab is loaded and loadFrameCallback
        /// never runs.
        /// </summary>
        private void initFrame()
        {
            for (int i = 0; i < Controller<PlayerInfoCtrl>.Self.FrameList().Count; i++)
            {
                Singleton<ResManager>.Self.loadPrefab("Prefab/Items/playerFrameItem", createFrameItem);
            }
        }

        private void loadFrameCallback()
        {
            for (int i = 0; i < Controller<PlayerInfoCtrl>.Self.FrameList().Count; i++)
            {
                frameItemList[i].setUI(Controller<PlayerInfoCtrl>.Self.FrameList()[i]);
            }

            frameItemList.Sort();

            for (int i = 0; i < frameItemList.Count; i++)
            {
                frameItemList[i].gameObject.setParent(frameContent, false);
            }
        }

        /// <summary>
        /// Load-completion callback. Example: with 5 icon configs, the sixth arrival triggers
        /// loadIconCallback.
        /// </summary>
        private void createIconItem(GameObject o)
        {
            PlayerIconItem item = o.Get<PlayerIconItem>();
            iconItemList.Add(item);
            iconLoadNum += 1;
            if (iconLoadNum == Controller<PlayerInfoCtrl>.Self.IconList().Count + 1)
            {
                loadIconCallback();
            }
        }

        /// <summary>
        /// Same counting as createIconItem, but the trigger is exactly FrameList().Count arrivals.
        /// </summary>
        private void createFrameItem(GameObject o)
        {
            PlayerFrameItem item = o.Get<PlayerFrameItem>();
            frameItemList.Add(item);
            frameLoadNum += 1;
            if (frameLoadNum == Controller<PlayerInfoCtrl>.Self.FrameList().Count)
            {
                loadFrameCallback();
            }
        }
    }
}
