/*
 * Shows the stove level-up panel: current and next level, then the capacity and output that
 * MonsterStoveModel gives for the next level, and the count of the level-up item. It redraws on
 * refreshStoveUI and recounts the item on refreshBag.
 */
using FrameWork;
using UnityEngine.UI;
using UnityEngine;
namespace Monster
{
    public class StoveUpLvView : View
    {
        /// <summary>
        /// 当前每秒产量上限
        /// </summary>
        public Text maxContent;
        public Text product;
        public Text currentLv;
        public Text nextLv;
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
            currentLv.text = "" + Model<MonsterStoveModel>.Self.Vo.lv;
            nextLv.text = "" + (Model<MonsterStoveModel>.Self.Vo.lv + 1);
            // Capacity and output are both taken at lv + 1, the level an upgrade would reach.
            maxContent.text = Model<MonsterStoveModel>.Self.content(Model<MonsterStoveModel>.Self.Vo.lv + 1).ToString();
            product.text = Functions.convertLongNum2ShortStr(Model<MonsterStoveModel>.Self.productGold(Model<MonsterStoveModel>.Self.Vo.lv + 1), 4);
            updateItemCount();
        }
        /// <summary>
        /// 刷新物品数量
        /// </summary>
        private void updateItemCount()
        {
            int itemCount = 0;
            // A missing bag entry shows 0.
            if (Model<BagModel>.Self.selectVo(Model<MonsterStoveModel>.Self.UpLvItemId) != null)
            {
                itemCount = Model<BagModel>.Self.selectVo(Model<MonsterStoveModel>.Self.UpLvItemId).itemCount;
            }
            itemCountText.text = itemCount.ToString();
        }
    }
}
