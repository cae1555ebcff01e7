/*
 * Sends egg-break requests to the server and passes the result to the BreakEggCtrl view. It uses
 * BagModel's allItem mode to record the items gained during the request. It also keeps the recent
 * reward log from the update_user_egg_log message as a list of JSON entries.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using LitJson;

namespace Monster
{
	public class BreakEggModel : Model<BreakEggModel>
	{
        public List<JsonData> nameList;

		public BreakEggModel(){
		}

		public override  void init<V>(string[] msgIds)
		{
			base.init<V>(msgIds);
            onMsg("update_user_egg_log",setNameList);
		}

		/// <summary>
		/// Creates an empty BreakEggVo on first access, so this getter does not return null.
		/// </summary>
		public BreakEggVo Vo
		{
			get
			{
				if (_firstVo == null)
				{
					_firstVo = new BreakEggVo();
				}
				return _firstVo as BreakEggVo;
			}
		}

		/// <summary>
		/// The recording mode is set before the message is sent, so addItem2Dict records gains
		/// while the request runs. On error the rewards are cleared and the view is enabled again;
		/// otherwise the view shows Vo.result.
		/// </summary>
		public void breakEgg(string type, string num){
			Model<BagModel>.Self.Type = E_RecordRes.allItem;
			sendMsg("Index/Event/egg_break", (bool isErr) =>
				{
					if (isErr)
					{
						Model<BagModel>.Self.clearRewards();
						Controller<BreakEggCtrl>.Self.MyView.enableEv(true);
					}
					else
					{                      
						Controller<BreakEggCtrl>.Self.MyView.showResult(Vo.result);
					}
				}, "type", type, "num", num);
		}

        /// <summary>
        /// Always replaces nameList, so a message without a log key leaves it empty. Otherwise each
        /// element of the log JSON array is added in order.
        /// </summary>
        private void setNameList(Dictionary<string, string> data)
        {
            nameList = new List<JsonData>();
            if (data.ContainsKey("log"))
            {
                string log = data["log"];
                JsonData jd = JsonMapper.ToObject(log);
                for (int i = 0; i < jd.Count; i++)
                {
                    JsonData item = jd[i];
                    nameList.Add(item);
                }
            }
        }

        /// <summary>获取近30天的铃兰之誓记录 </summary>
        public void getEggRewardNameList()
        {
            sendMsg("Index/Event/egg_index");
        }
	}
}
