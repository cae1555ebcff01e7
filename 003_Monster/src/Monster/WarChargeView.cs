/*
 * Controls two charge shortcut buttons and a toggled bottom panel in battle. Each button is shown
 * only while ShopCountModel says its offer (300001 or 320001) can still be bought, and this is
 * rechecked on every updateItemBuyCount event. moveItem toggles the bottom panel; on opening, it
 * raises the panel's canvas above the current UI order and restarts the getCoinAnim clip from its
 * start.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using AppSettings;
using Vectrosity;

namespace Monster
{
    public class WarChargeView : View
    {
        public GameObject firstChargeBtn;
        public GameObject redpacketComingBtn;
        public GameObject bottomObj;
        private Animator moveAnim;


        protected override void Awake()
        {
            base.Awake();
            onEvent(E_Cmd.updateItemBuyCount, initBtn);
            onEvent(LocalCmd.closeShopEvent, closeView);
            initBtn();
            initView();
        }

        private void initView()
        {
            moveAnim = this.Get<Animator>();
            bottomObj.SetActive(false);
        }

        private void initBtn()
        {
            firstChargeBtn.SetActive(Model<ShopCountModel>.Self.checkCanBuy(300001));
            redpacketComingBtn.SetActive(Model<ShopCountModel>.Self.checkCanBuy(320001));
        }

        private void closeView()
        {
            bottomObj.SetActive(false);
        }

        public void moveItem()
        {
            if (bottomObj.activeSelf)
            {
                bottomObj.SetActive(false);
            }
            else
            {
                bottomObj.SetActive(true);
                var canvasMy = bottomObj.Get<Canvas>();
                if (canvasMy!=null)
                {
                    // Adds 200 to the UIManager's next order so the panel draws above other
                    // windows.
                    canvasMy.sortingOrder=Singleton<UIManager>.Self.increaseOrder() + 200;
                }
                if(moveAnim)
                {
                    moveAnim.enabled = true;
                    moveAnim.Play("getCoinAnim",0,0);
                }
                
            }
        }
    }
}
