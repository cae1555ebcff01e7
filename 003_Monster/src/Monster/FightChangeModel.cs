/*
 * Exposes the model's first stored value as a FightChangeDataVo, or null when there is none.
 */
using FrameWork;

namespace Monster
{
    /// <summary>
    /// 战斗展示界面数据
    /// </summary>
    public class FightChangeModel : Model<FightChangeModel>
    {
        /// <summary>
        ///  Vo对象
        /// </summary>
        public FightChangeDataVo Vo
        {
            get { return _firstVo as FightChangeDataVo; }
        }
    }
}
