/*
 * Queues world notices and hands them out one at a time. Only notices with talk_type "3" are
 * queued, and each one queued triggers WorldNoticeCtrl.showNotice; getData dequeues in arrival
 * order.
 */
using System.Collections.Generic;

namespace Monster
{
    public class WorldNoticeModel : FrameWork.Model<WorldNoticeModel>
    {
        private WorldNoticeModel()
        {
            notices = new Queue<WorldNoticeVo>();
        }
        public Queue<WorldNoticeVo> notices;

        public void getServerData()
        {
            sendMsg("Index/Gsystem/notice");
        }


        public void addData(WorldNoticeVo data)
        {
            // Notices of any other talk_type are dropped without being queued.
            if (data.talk_type == "3")
            {
                notices.Enqueue(data);
                FrameWork.Controller<WorldNoticeCtrl>.Self.showNotice();
            }
        }

        public WorldNoticeVo getData()
        {
            // Returns null on an empty queue instead of throwing.
            if (notices.Count > 0)
            {
                return notices.Dequeue();
            }
            return null;
        }
    }
}
