/*
 * Resource bar for these screens. It shows gold, diamonds, red-packet money and souls from
 * PlayerModel, plus the jackpot when a rewardNum label is assigned. refreshRes updates a single
 * resource from a refreshRes event, and refreshAll re-reads every value, jackpot included, on
 * closeModule.
 */
using UnityEngine;
using FrameWork;
using Monster;
using UnityEngine.UI;

namespace Monster{
    public class JoyView : View {
        public Text coins;
        public Text diamonds;
        public Text moneyText;
        public Text souls;
        public Text rewardNum;
        public JoyView() {
        }

        protected override void Awake() {
            base.Awake();
            Controller<JoyCtrl>.Self.addView(this);
            coins.text = (Model<PlayerModel>.Self.Vo.Gold).ToString();
            diamonds.text = (Model<PlayerModel>.Self.Vo.diamonds).ToString();
            moneyText.text = Functions.convertRedPacketNum2RmbNumStr(Model<PlayerModel>.Self.Vo.redGold);
            souls.text = Functions.convertLongStr2ShortStr(Model<PlayerModel>.Self.Vo.Soul);

            // The Unity object test is false when no label is assigned, so the jackpot fetch is
            // skipped.
            if(rewardNum)
                Model<SuperLuckyBetReward>.Self.getFruitBetInfo(() => {
                    // The fetch goes through SuperLuckyBetReward, but the label reads
                    // SuperLuckyBetModel.
                    rewardNum.text = "奖池：" + Model<SuperLuckyBetModel>.Self.Vo.bet_val;
                });

            initEvent();
        }

        private void initEvent()
        {
            onEvent((object)E_Cmd.refreshRes, refreshRes);
            onEvent((object)E_Cmd.closeModule, refreshAll);
        }

        private void refreshRes(object type1, object num1)
        {
            E_ResType type = (E_ResType)type1;
            string num = num1.ToString();
            // Souls and any other type are ignored here. The redGold value is parsed back to long
            // for the money formatter.
            if (type == E_ResType.gold)
            {
                coins.text = num;
            }
            else if (type == E_ResType.diamond)
            {
                diamonds.text = num;
            }
            else if (type == E_ResType.redGold)
            {
                moneyText.text = Functions.convertRedPacketNum2RmbNumStr(long.Parse(num1.ToString()));
            }
        }

        void refreshAll() {
            if (rewardNum)
                rewardNum.text = "奖池：" + Model<SuperLuckyBetModel>.Self.Vo.bet_val;
            coins.text = (Model<PlayerModel>.Self.Vo.Gold).ToString();
            diamonds.text = (Model<PlayerModel>.Self.Vo.diamonds).ToString();
            moneyText.text = Functions.convertRedPacketNum2RmbNumStr(long.Parse(Model<PlayerModel>.Self.Vo.redGold.ToString()));
            souls.text = Functions.convertLongStr2ShortStr(Model<PlayerModel>.Self.Vo.Soul);
        }
    }
}
