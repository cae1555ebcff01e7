/*
 * Requests the ranking list when a keepSign event arrives with parameter 1, and opens the
 * FruitChiji module on success. addData collects distinct entry ids and keeps the dateTime of the
 * best (lowest) rank seen. The player's own entry arrives in a separate message and is read into
 * myVo.
 */
using System;
using System.Collections.Generic;
using FrameWork;

namespace Monster
{
	public class ChijiRankModel : Model<ChijiRankModel> {

        private int _rank;

        //当日已结算时间（YYYY-MM-DD）
        public string dateTime;

		public List<int> allChijiDatas;
        public BaseGameRankSelfVo myVo;

        //赢得的最多金币数
        public string maxWInGold = "0";

        ChijiRankModel(){
            allChijiDatas = new List<int>();

            onEvent(E_Cmd.keepSign, requestRank);
        }

        public override void init<V>(string[] msgIds)
        {
            base.init<V>(msgIds);
            onMsg("USER_CHICK_FRUIT_RANK_SELF", readSelf);
        }

        public void requestRank(int intParam){
			if(intParam!=1){
				return;
			}

			allChijiDatas.Clear();
			// Starts at 1000, so the first entry ranked below 1000 becomes the best. Entries whose
			// id was already added are ignored.
			_rank = 1000;
            sendMsg ("Index/Fruit/chickFruitRank", (bool isErr) => {
				if(!isErr){
					UIManager.Self.openModule("FruitChiji");
				}
			});
		}

		public void addData(ChijiRankVo vo){
			if(!allChijiDatas.Contains(vo.id)){
				allChijiDatas.Add(vo.id);

				if(vo.rankNum < _rank){
					_rank = vo.rankNum;	
					dateTime = vo.dateTime;
				}
			}
		}

		public ChijiRankVo getData(int id){
			foreach (KeyValuePair<int, BaseVo> vo in BaseVos)
			{
				ChijiRankVo data = vo.Value as ChijiRankVo;
				if (data.id == id)
				{
					return data;
				}
			}
			return null;
		}

        /// <summary>
        /// Reuses one BaseGameRankSelfVo across messages and initialises it again from each
        /// dictionary.
        /// </summary>
        void readSelf(Dictionary<string, string> dict)
        {
            if (myVo == null)
            {
                myVo = new BaseGameRankSelfVo();
            }
            myVo.init(dict);
        }
	}
}
