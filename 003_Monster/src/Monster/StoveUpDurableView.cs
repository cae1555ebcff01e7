/*
 * Shows the stove durability panel: output at the next level, current durability against
 * maxDurable, a next figure of lv + 1 over maxDurable, and the count of the durability item. It
 * redraws on refreshStoveUI and recounts the item on refreshBag.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
    public class StoveUpDurableView : View
    {
        public Text product;
        public Text currentDurable;
        public Text nextDurable;
        public Text itemCountText;
        protected override void Awake()
        {
            base.Awake();
            onEvent(E_Cmd.refreshStoveUI, initView);
            onEvent(E_Cmd.refreshBag, updateItemCount);
            initView();
        }

        private void initView()
        {
            product.text = Model<MonsterStoveModel>.Self.productGold(Model<MonsterStoveModel>.Self.Vo.lv + 1).ToString();
            currentDurable.text = Model<MonsterStoveModel>.Self.Vo.durable + "/" + Model<MonsterStoveModel>.Self.maxDurable;
            nextDurable.text = (Model<MonsterStoveModel>.Self.Vo.lv + 1) + "/" + Model<MonsterStoveModel>.Self.maxDurable;
            updateItemCount();
        }

        private void updateItemCount()
        {
            int itemCount = 0;
            // A missing bag entry shows 0.
            if (Model<BagModel>.Self.selectVo(Model<MonsterStoveModel>.Self.UpDurableItemId) != null)
            {
                itemCount = Model<BagModel>.Self.selectVo(Model<MonsterStoveModel>.Self.UpDurableItemId).itemCount;
            }
            itemCountText.text = itemCount.ToString();
        }
    }
}
