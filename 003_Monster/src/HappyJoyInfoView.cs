/*
 * When the view wakes, fills six reward tabs from GameConfigHappyJoyModel entries 1 to 6, showing
 * each entry's gold threshold, count and first item reward.
 */
using System.Collections.Generic;
using UnityEngine;
using Monster;
using FrameWork;
using UnityEngine.UI;
using AppSettings;

public class HappyJoyInfoView : View {
    public List<GameObject> tabItems;
    protected override void Awake() {
        base.Awake();
        initView();
    }

    public void initView() {
        // Entry i goes to tabItems[i - 1], so the list needs six items; a missing config entry
        // leaves its tab unchanged.
        for (int i = 1; i <= 6; i++) {
            GameConfigHappyJoyVo vo = Model<GameConfigHappyJoyModel>.Self.getData(i);
            if (vo == null) {
                continue;
            }
            tabItems[i - 1].transform.Find("t1").Get<Text>().text = Functions.convertLongStr2ShortStr((vo.gold_value).ToString());
            tabItems[i - 1].transform.Find("t2").Get<Text>().text = vo.nums.ToString();
            Text itemStr = tabItems[i - 1].transform.Find("t3").Get<Text>();
            List<long[]> itemList= Functions.itemStr2IntList(vo.item_reward);
            GameConfigItemBaseSetting item = GameConfigItemBaseSettings.Get((int)itemList[0][0]);
            // Only the first reward pair is shown: its item id picks red-packet money formatting
            // or the short number format for its amount.
            if (itemList[0][0] == (int)E_ItemBaseType.RedPacket) {
                itemStr.text = Functions.convertRedPacketNum2RmbNumStr(itemList[0][1]);
            }
            else {
                itemStr.text = Functions.convertLongStr2ShortStr(itemList[0][1] + string.Empty);
            }
        }
    }
}
