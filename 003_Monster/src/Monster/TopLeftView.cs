/*
 * Shows the player's name, avatar, avatar frame, VIP level text and VIP progress bar, all read
 * from PlayerModel's data. open draws everything once and then subscribes to events. Profile
 * updates redraw the whole panel, while the two select events redraw only the icon or only the
 * frame. Each refresh method reads PlayerModel afresh, so after the serialized UI fields are
 * assigned they can run in any order.
 */
using FrameWork;
using UISpace;
using UnityEngine;
using UnityEngine.UI;

namespace Monster {
    public class TopLeftView : View {     
        public Text userName;
        public Image userIcon;
        public Image userFrame;
        public Text vipLevel;
        public Image lvProgress;
       
        public override void open() {
            base.open();
            refresh();
            // USER_INFO_UPDATE and the icon and frame events all trigger a full redraw.
            onEvent(EventID.USER_INFO_UPDATE, refresh);
            onEvent(E_Cmd.refreshIcon, refresh);
            onEvent(E_Cmd.refreshFrame, refresh);
            // Selecting an icon or a frame redraws only that image and leaves the name and the VIP
            // bar as they are.
            onEvent(E_Cmd.selectInfoIcon, refreshIcon);
            onEvent(E_Cmd.selectInfoFrame, refreshFrame);
        }

        private void refresh() {
            userName.text = Model<PlayerModel>.Self.Vo.userName;
            refreshIcon();
            refreshFrame();
            refreshVip();
        }

        private void refreshIcon() {
            Model<PlayerModel>.Self.getUserIcon(userIcon, Model<PlayerModel>.Self.Vo.avatar, Model<PlayerModel>.Self.Vo.head_url);
        }
        private void refreshFrame() {
            Model<PlayerModel>.Self.getUserIconBorder(userFrame, Model<PlayerModel>.Self.Vo.avatarBorder);
        }

        private void refreshVip() {
            vipLevel.text = "vip" + Model<PlayerModel>.Self.Vo.VipLv.ToString();
            int vip_level = Model<PlayerModel>.Self.Vo.VipLv;
            long vip_exp = Model<PlayerModel>.Self.Vo.vip_exp;
            // At the top VIP level the bar is drawn full, because there is no next level to
            // measure progress against.
            if (vip_level == Controller<VipCtrl>.Self.maxVipLv) {
                AppSettings.GameConfigVipLvlSetting gameConfig = AppSettings.GameConfigVipLvlSettings.Get(vip_level - 1);
                lvProgress.fillAmount = 1;
            } else {
                AppSettings.GameConfigVipLvlSetting gameConfig = AppSettings.GameConfigVipLvlSettings.Get(vip_level);
                int need_exp = gameConfig.need_gold;
                // Progress is the experience above the value VipCtrl.currentLvNeedExp returns for
                // vip_level − 1, divided by need_gold of the setting for vip_level. For example,
                // 1500 exp, a value of 1000 and need_gold 2000 give (1500 − 1000) / 2000 = 0.25.
                // Casting to float keeps the division from truncating.
                lvProgress.fillAmount = (vip_exp - Controller<VipCtrl>.Self.currentLvNeedExp(vip_level - 1)) / (float)need_exp;
            }
        }        
    }
}
