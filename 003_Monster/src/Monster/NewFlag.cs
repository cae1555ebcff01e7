/*
 * Shows or hides a red-dot indicator for one feature flag. Awake sets it from the current model
 * state, and SHOW_NEW_ICON_POINT events carrying a flag and a bool update it when the flag
 * matches.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
    public class NewFlag : View
	{
        public E_NewFlag flag;
        public GameObject redPoint;
        // Use this for initialization
        protected override void Awake()
        {
            base.Awake();
            init();
            onEvent((int)E_Cmd.SHOW_NEW_ICON_POINT,showPoint);
        }

        void init()
        {
            // These features show the dot on every Awake without checking any state.
            if (flag == E_NewFlag.happyJoy || flag == E_NewFlag.breakEgg ||
                flag == E_NewFlag.turntable ||
                flag == E_NewFlag.holidaySale||flag == E_NewFlag.girlGift)
            {
                redPoint.SetActive(true);
            }
            else if (flag == E_NewFlag.mail)
            {
                bool isNew = false;
                for (int i = 0; i < Model<MailModel>.Self.mailList.Count;i++)
                {
                    // The dot shows if any mail not deleted is unread or still has a read reward to collect.
                    if (!Model<MailModel>.Self.deletList.Contains(Model<MailModel>.Self.mailList[i].id) && (Model<MailModel>.Self.mailList[i].isRead == 0 || !Model<MailModel>.Self.mailList[i].IsGetReadWard))
                    {
                        isNew = true;
                        break;
                    }
                }
                redPoint.SetActive(isNew);
            }
            else if (flag == E_NewFlag.monsterStove)
            {
                
                long gold = Model<MonsterStoveModel>.Self.Vo.gold;
                redPoint.SetActive(gold > 0);
            }
            else if (flag== E_NewFlag.freshJoy)
            {
                // getCurrentTaskId runs first so currentTaskId is current before its task is
                // looked up. The dot shows when that task is finished but its reward is not yet
                // taken.
                Controller<FreshJoyCtrl>.Self.getCurrentTaskId();
                var taskInfo0 = Model<UserTaskModel>.Self.getTaskInfo(Controller<FreshJoyCtrl>.Self.currentTaskId,"new_happy");
                redPoint.SetActive(taskInfo0.isGetReward==false&&taskInfo0.isFinish);
            }
            else
            {
                redPoint.SetActive(Boot.I.checkNew(flag));
            }
        }

        void showPoint(object o1,object o2)
        { 
            // o1 must be an E_NewFlag and o2 a bool; other types make these casts throw.
            E_NewFlag newFlag = (E_NewFlag)o1;
            if (newFlag != flag)
            {
                return;
            }
            bool beShow = (bool)o2;
            // For the stove, a hide request falls back to the gold check, so with 120 gold left
            // the dot stays on.
            if (flag == E_NewFlag.monsterStove && !beShow)
            {
                long gold = Model<MonsterStoveModel>.Self.Vo.gold;
                redPoint.SetActive(gold > 0);
            }
            else
            {
                redPoint.SetActive(beShow);    
            }


        }
	}
}
