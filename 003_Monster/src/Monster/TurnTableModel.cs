/*
 * Sends a turntable spin request and blocks further spins while it is pending. On success the
 * returned reward pairs are copied into the bag and the view shows the result; on error the bag is
 * cleared and spinning is enabled again.
 */
namespace Monster
{
    using System.Collections.Generic;
    using FrameWork;
    
    public class TurnTableModel : Model<TurnTableModel>
    {
        public TurnTableModel()
        {
        }
        public void runTabel(string num)
        {
            // Disabled before sending; only the error branch here turns it back on.
            Controller<TurnTableCtrl>.Self.CanRun = false;
            sendMsg("Index/Event/turntable", (isErr) =>
            {
                if(!isErr)
                {
                    BagModel.Self.clearRewards();
                    // Each parsed entry adds its first two values to the flat reward list in
                    // order, so two entries yield four values.
                    List<long[]> ars = Functions.itemStr2IntList(Vo.reward);

                    for (int i = 0; i < ars.Count; i++)
                    {
                        BagModel.Self.rewards.Add(ars[i][0]);
                        BagModel.Self.rewards.Add(ars[i][1]);
                    }

                    Controller<TurnTableCtrl>.Self.MyView.showResult();
                }
                else
                {
                    BagModel.Self.clearRewards();
                    Controller<TurnTableCtrl>.Self.CanRun = true;
                }
            }, "num", num);
        }
        /// <summary>
        /// Created empty on first access when nothing has been read yet.
        /// </summary>
        public TurnTableVo Vo { get { if (_firstVo == null) _firstVo = new TurnTableVo(); return _firstVo as TurnTableVo; } }
    }
}
