/*
 * Shows one reward type's red packet progress. Awake takes the SuperRedPacketVo for type from
 * SuperRedPacketModel and subscribes to two events. It fills the tier range labels, box icons,
 * effects, progress bar and remaining-rounds text, then registers itself as the model's view and
 * current type. Every lookup picks one of three config tables by type and adds a tier offset to
 * that table's base id. reward_level 0 to 2 is the next tier to reach, and 3 or more means all
 * tiers are done. showProgress toggles the redPacket popup, and closeView hides it.
 */
using System;
using AppSettings;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using FrameWork;
using CustomLog;

namespace Monster
{
    public class SuperRedPacket : FrameWork.View
    {
        /// <summary>
        /// Set per instance; it selects the model entry and the config table used by every lookup.
        /// </summary>
        public E_SuperRedType type;
        public Text remainNum;
        public Text currentRange;
        public GameObject effect;
        public GameObject[] childEffects;
        public GameObject redPacket;
        public Image progress;
        public Text[] childRanges;
        public Image boxIcon;
        public Image copyIcon;

        public Animator anim;

        /// <summary>
        /// Cached in Awake; refreshView, changeRed, initEffect and initProgress all read this
        /// reference rather than asking the model again.
        /// </summary>
        private SuperRedPacketVo _currentVo;

        protected override void Awake()
        {
            base.Awake();
            _currentVo = FrameWork.Model<SuperRedPacketModel>.Self.allVos[type];

            onEvent(E_Cmd.keepSign, showProgress);
            onEvent(E_Cmd.TwoDirGameStartRewardBox, closeView);
            // The popup starts hidden with its animator off; showProgress turns both on together.
            anim.enabled = false;
            redPacket.SetActive(false);
            refreshView();
            initRange();
            changeRed();

            // Lets other code reach this view through the model. OnDestroy clears it so the model
            // does not keep a destroyed view.
            FrameWork.Model<SuperRedPacketModel>.Self.view = this;
            FrameWork.Model<SuperRedPacketModel>.Self.currentType = type;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            FrameWork.Model<SuperRedPacketModel>.Self.view = null;
        }

        private void showProgress(int intParam)
        {
            // Only an event parameter of 30 toggles the popup; any other value is ignored.
            if (intParam != 30)
            {
                return;
            }
            if (redPacket.activeSelf)
            {
                anim.enabled = false;
                redPacket.SetActive(false);
            }
            else
            {
                var canvas = redPacket.Get<Canvas>();
                if (canvas != null)
                {
                    // Placing the popup's Canvas 200 above the UI manager's next order draws it
                    // over canvases with lower orders.
                    var order = FrameWork.Singleton<UIManager>.Self.increaseOrder(false);
                    canvas.sortingOrder = order + 200;
                }
                redPacket.SetActive(true);
                anim.enabled = true;
                // Restarts btnRecall on layer 0 from the beginning each time the popup opens.
                anim.Play("btnRecall", 0, 0);
            }
        }

        private void closeView()
        {
            anim.enabled = false;
            redPacket.SetActive(false);
        }

        private void initRange()
        {
            // Only indices 0 to 2 get filled, so childRanges may hold at most three entries and
            // type must be one of the three handled values.
            string[] rewards = new string[childRanges.Length];
            if (type == E_SuperRedType.chickFruit)
            {
                for (int i = 0; i <= 2; i++)
                {
                    var data = GameConfigGoodluckChickfriutRewardSettings.Get(SuperRedPacketModel.NORMAL_CONF_BASE + i);
                    rewards[i] = data.reward;
                }
            }
            else if (type == E_SuperRedType.superFruit)
            {
                for (int i = 0; i <= 2; i++)
                {
                    var data = GameConfigGoodluckSuperfriutRewardSettings.Get(SuperRedPacketModel.SUPER_CONF_BASE + i);
                    rewards[i] = data.reward;
                }
            }
            else if (type == E_SuperRedType.luckyTree)
            {
                for (int i = 0; i <= 2; i++)
                {
                    var data = GameConfigGoodluckDtreeRedpackRewardSettings.Get(SuperRedPacketModel.TREE_CONF_BASE + i);
                    rewards[i] = data.reward;
                }
            }


            for (int i = 0; i < childRanges.Length; i++)
            {
                var temp = rewards[i].Split(new[] { "," }, StringSplitOptions.None);
                // The reward string is comma-separated, and its first and last values are shown
                // divided by 100; for example, "100,250,500" shows 1—5.
                childRanges[i].text = int.Parse(temp[0]) / 100f + "—" + int.Parse(temp[temp.Length - 1]) / 100f;
            }
        }

        private void initEffect()
        {
            effect.SetActive(_currentVo.reward_level > 0);
            for (int i = 0; i < childEffects.Length; i++)
            {
                // Each effect's parent ClickEvent is disabled first, then re-enabled only for
                // reached tiers.
                var clickEvent = childEffects[i].transform.parent.Get<ClickEvent>();
                clickEvent.enabled = false;
                // Tier i counts as reached when reward_level > i; level 2 lights and enables
                // children 0 and 1.
                if (_currentVo.reward_level > i)
                {
                    childEffects[i].SetActive(true);
                    clickEvent.enabled = true;
                }
                else
                {
                    childEffects[i].SetActive(false);
                }
            }
        }

        private void initProgress()
        {
            // Once every tier is reached, the bar is drawn at its full 240 width.
            if (_currentVo.reward_level >= 3)
            {
                progress.Get<RectTransform>().sizeDelta = new Vector2(240, 16);
                return;
            }
            float spend = 0;
            float sum = 0;
            if (type == E_SuperRedType.chickFruit)
            {
                var next_cfg = GameConfigGoodluckChickfriutRewardSettings.Get(SuperRedPacketModel.NORMAL_CONF_BASE + _currentVo.reward_level);
                // For the first tier, progress counts from zero. Later tiers measure both spend
                // and span from the previous tier's cost.
                if (_currentVo.reward_level == 0)
                {
                    spend = _currentVo.spend_gold;
                    sum = next_cfg.gold_cost;
                }
                else
                {
                    var last_cfg = GameConfigGoodluckChickfriutRewardSettings.Get(SuperRedPacketModel.NORMAL_CONF_BASE + _currentVo.reward_level - 1);
                    spend = _currentVo.spend_gold - last_cfg.gold_cost;
                    sum = next_cfg.gold_cost - last_cfg.gold_cost;
                }
            }
            else if (type == E_SuperRedType.superFruit)
            {
                var next_cfg = GameConfigGoodluckSuperfriutRewardSettings.Get(SuperRedPacketModel.SUPER_CONF_BASE + _currentVo.reward_level);
                if (_currentVo.reward_level == 0)
                {
                    spend = _currentVo.spend_gold;
                    sum = next_cfg.gold_cost;
                }
                else
                {
                    var last_cfg = GameConfigGoodluckSuperfriutRewardSettings.Get(SuperRedPacketModel.SUPER_CONF_BASE + _currentVo.reward_level - 1);
                    spend = _currentVo.spend_gold - last_cfg.gold_cost;
                    sum = next_cfg.gold_cost - last_cfg.gold_cost;
                }
            }
            else if (type == E_SuperRedType.luckyTree)
            {
                var next_cfg = GameConfigGoodluckDtreeRedpackRewardSettings.Get(SuperRedPacketModel.TREE_CONF_BASE + _currentVo.reward_level);
                if (_currentVo.reward_level == 0)
                {
                    spend = _currentVo.spend_gold;
                    sum = next_cfg.gold_cost;
                }
                else
                {
                    var last_cfg = GameConfigGoodluckDtreeRedpackRewardSettings.Get(SuperRedPacketModel.TREE_CONF_BASE + _currentVo.reward_level - 1);
                    spend = _currentVo.spend_gold - last_cfg.gold_cost;
                    sum = next_cfg.gold_cost - last_cfg.gold_cost;
                }
            }

            // Each reached tier adds 0.33 of the bar, plus the fraction of the current tier. For
            // example, level 1 with costs 1000 and 3000 and spend_gold 2000 gives 0.33 +
            // 1000*0.33/2000 = 0.495, about 119 wide.
            float percent = 0.33f * _currentVo.reward_level + spend * 0.33f / sum;
            progress.Get<RectTransform>().sizeDelta = new Vector2(240 * percent, 16);
        }

        public void refreshView()
        {
            // The config lookup clamps the tier to 2, while the icon uses the raw level: 0 gives
            // box1, 1 gives box2, and 2 or more gives box3.
            int rewardLevel = _currentVo.reward_level;
            if (rewardLevel >= 3)
            {
                rewardLevel = 2;
            }

            string reward = string.Empty;
            string icon = "box1";
            if (_currentVo.reward_level == 1)
                icon = "box2";
            if (_currentVo.reward_level >= 2)
                icon = "box3";

            if (type == E_SuperRedType.chickFruit)
            {
                var next_cfg = GameConfigGoodluckChickfriutRewardSettings.Get(SuperRedPacketModel.NORMAL_CONF_BASE + rewardLevel);
                reward = next_cfg.reward;
            }
            else if (type == E_SuperRedType.superFruit)
            {
                var next_cfg = GameConfigGoodluckSuperfriutRewardSettings.Get(SuperRedPacketModel.SUPER_CONF_BASE + rewardLevel);
                reward = next_cfg.reward;
            }
            else if (type == E_SuperRedType.luckyTree)
            {
                var next_cfg = GameConfigGoodluckDtreeRedpackRewardSettings.Get(SuperRedPacketModel.TREE_CONF_BASE + rewardLevel);
                reward = next_cfg.reward;
            }

            // Uses the same first-and-last parsing as initRange, joined with a plain hyphen.
            var temp = reward.Split(new[] { "," }, StringSplitOptions.None);
            currentRange.text = int.Parse(temp[0]) / 100f + "-" + int.Parse(temp[temp.Length - 1]) / 100f;
            FrameWork.Singleton<GameResManager>.Self.getRedBox(boxIcon, icon);
            FrameWork.Singleton<GameResManager>.Self.getRedBox(copyIcon, icon);
            // refreshView also redraws the effects and the bar, but not the tier labels or the
            // remaining count; changeRed updates the count separately.
            initEffect();
            initProgress();
        }

        public void changeRed()
        {
            // A non-positive total spend falls back to 1000, so the division below never divides
            // by zero.
            var bet = FrameWork.Model<SuperRedPacketModel>.Self.allSpendGold;
            if (bet <= 0)
            {
                bet = 1000;
            }
            if (_currentVo.reward_level >= 3)
            {
                remainNum.text = "0局";
                return;
            }
            long sum = 0;
            if (type == E_SuperRedType.chickFruit)
            {
                var next_cfg = GameConfigGoodluckChickfriutRewardSettings.Get(SuperRedPacketModel.NORMAL_CONF_BASE + _currentVo.reward_level);
                sum = next_cfg.gold_cost - _currentVo.spend_gold;
            }
            else if (type == E_SuperRedType.superFruit)
            {
                var next_cfg = GameConfigGoodluckSuperfriutRewardSettings.Get(SuperRedPacketModel.SUPER_CONF_BASE + _currentVo.reward_level);
                sum = next_cfg.gold_cost - _currentVo.spend_gold;
            }
            else if (type == E_SuperRedType.luckyTree)
            {
                var next_cfg = GameConfigGoodluckDtreeRedpackRewardSettings.Get(SuperRedPacketModel.TREE_CONF_BASE + _currentVo.reward_level);
                sum = next_cfg.gold_cost - _currentVo.spend_gold;
            }
            // Remaining rounds are the gold still needed divided by bet, rounded up. For example,
            // cost 5000, spend_gold 3200 and bet 1000 give ceil(1.8) = 2.
            remainNum.text = Mathf.Ceil(sum / (float)bet) + "局";
        }
    }
}   
