/*
 * Resource bar for the honor screen. Awake registers with JoyCtrl, shows the player's gold,
 * diamonds, red-packet money and souls, and starts the city guide. After that, a refreshRes event
 * updates a single text.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using Monster;
using AppSettings;

namespace Monster
{
    public class HonorView : View
    {
        public Text coins;
        public Text diamonds;
        public Text moneyText;
        public Text souls;
        protected override void Awake()
        {
            base.Awake();
            Controller<JoyCtrl>.Self.addView(this);
            this.coins.text = Model<PlayerModel>.Self.Vo.Gold.ToString();
            this.diamonds.text = Model<PlayerModel>.Self.Vo.diamonds.ToString();
            this.moneyText.text = Monster.Functions.convertRedPacketNum2RmbNumStr(Model<PlayerModel>.Self.Vo.redGold);
            this.souls.text = Functions.convertLongStr2ShortStr(Model<PlayerModel>.Self.Vo.Soul);

            initEvent();

            Singleton<GuideMgr>.Self.playCityGuide(false, transform);
        }

        private void initEvent()
        {
            onEvent(E_Cmd.refreshRes, refreshRes);
        }

        private void refreshRes(object type1, object num1)
        {
            // type1 must be a boxed E_ResType, and value 0 is the gold case. Souls and any other
            // type leave the texts unchanged.
            E_ResType type = (E_ResType)type1;
            string num = num1.ToString();

            switch (type)
            {
                case 0://金币
                    this.coins.text = num;
                    break;
                case E_ResType.diamond://钻石
                    this.diamonds.text = num;
                    break;
                case E_ResType.redGold://人民币
                    // Red gold is parsed back to a long and formatted, while gold and diamonds
                    // show the raw string.
                    this.moneyText.text = Monster.Functions.convertRedPacketNum2RmbNumStr(long.Parse(num1.ToString())); //红包券
                    break;
            }
        }
    }
}
