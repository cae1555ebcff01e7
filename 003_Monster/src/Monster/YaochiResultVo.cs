/*
 * Parses one fruit machine round result from JSON and stores itself in YaochiResultModel's result
 * list. read flattens the nested init_items and before_destory_move_items arrays into flat id
 * lists. It keeps destory_items as one list of positioned items per group and turns rewards into
 * YaochiResultVoRewards entries. The two small classes at the end are plain holders for those
 * entries.
 */
using System.Collections.Generic;
using LitJson;
using FrameWork;
using game.service.starter.basis;
using UnityEngine;

namespace Monster
{
    public class YaochiResultVo : BaseVo
	{
		public List<int> init_items; //         : []#初始化水果(图标)
		public List<int> before_destory_move_items; //        : [],#执行权利后能获得奖励的水果(只能一个图标)
		public List<List<YaochiResultVoDestroyItems>> destory_items; //      : [[]],#瞭望的图标
		public List<YaochiResultVoRewards> rewards; //             : [{}],#奖励
//    reward_gold       : 123,
//    line_count        : 2,
//    bet_rate          : 1.23,
//    item_id           : 123

        public YaochiResultVo()
		{
            
		}

		public override void read(Dictionary<string, string> data)
		{
			base.read(data);

			// All four lists are recreated on each read, so reading again replaces earlier results
			// instead of adding to them.
			this.destory_items = new List<List<YaochiResultVoDestroyItems>>();
            this.rewards = new List<YaochiResultVoRewards>();
			this.init_items = new List<int>();
			this.before_destory_move_items = new List<int>();

			JsonData oInitItems = this.getJson("init_items", null);
			JsonData oDestroyItems = this.getJson("destory_items", null);
			JsonData oMoveItems = this.getJson("before_destory_move_items", null);
			JsonData oRewards = this.getJson("rewards", null);

			// Rows are joined in order: [[1,2],[],[3]] becomes 1,2,3, and an empty row adds
			// nothing.
			if(oInitItems.IsArray && oInitItems.Count > 0){

				for(int i = 0;i < oInitItems.Count;i++){
					if (oInitItems[i].Count > 0)
					{
						for (int j = 0; j < oInitItems[i].Count; j++)
						{
							
							int itemId = int.Parse(oInitItems[i][j].ToString());
							
							this.init_items.Add(itemId);
						}
					}
				}
			}
			if(oDestroyItems.IsArray && oDestroyItems.Count > 0){
				for(int i = 0;i < oDestroyItems.Count;i++){

					// A list is added for every group, even an empty one, so destory_items keeps
					// one entry per group. For example, [[a,b],[]] gives two lists, the second one
					// empty.
					List<YaochiResultVoDestroyItems> item = new List<YaochiResultVoDestroyItems>();

					if (oDestroyItems[i].Count > 0)
					{
						for (int j = 0; j < oDestroyItems[i].Count; j++)
						{
							// destory_items: {row_index, col_index, order_id, item_id, row_col}
							
							YaochiResultVoDestroyItems vo = new YaochiResultVoDestroyItems();

							vo.row_index = int.Parse(oDestroyItems[i][j]["row_index"].ToString());
							vo.col_index = int.Parse(oDestroyItems[i][j]["col_index"].ToString());
							vo.order_id = int.Parse(oDestroyItems[i][j]["order_id"].ToString());
							vo.item_id = int.Parse(oDestroyItems[i][j]["item_id"].ToString());
                            // row_col is kept as text, unlike the four integer fields.
                            vo.row_col = oDestroyItems[i][j]["row_col"].ToString();
							
							item.Add(vo);
						}
					}
					this.destory_items.Add(item);

				}
			}

			// Flattened the same way as init_items.
			if(oMoveItems.IsArray && oMoveItems.Count > 0){

				for(int i = 0;i < oMoveItems.Count;i++){
					if (oMoveItems[i].Count > 0)
					{
						for (int j = 0; j < oMoveItems[i].Count; j++)
						{

							int itemId = int.Parse(oMoveItems[i][j].ToString());

							this.before_destory_move_items.Add(itemId);
						}
					}
				}
			}

			// rewards is read as an array, or as an object indexed by position i, so entries are
			// taken in array or key order.
			if ((oRewards.IsArray || oRewards.IsObject) && oRewards.Count > 0)
			{
				for (int i = 0; i < oRewards.Count; i++)
				{
                    YaochiResultVoRewards vo = new YaochiResultVoRewards();
                    // Each value goes through ToString and a Parse call, so non-numeric text
                    // throws and stops read before the result is stored.
                    vo.reward_gold = long.Parse(oRewards[i]["reward_gold"].ToString());
                    vo.line_count = int.Parse(oRewards[i]["line_count"].ToString());
                    vo.bet_rate = float.Parse(oRewards[i]["bet_rate"].ToString());
                    vo.item_id = int.Parse(oRewards[i]["item_id"].ToString());
                    rewards.Add(vo);
				}
			}

            // Added only after every list has parsed without throwing, so a failed parse never
            // leaves a half-read result in the model.
            Model<YaochiResultModel>.Self.resultList.Add(this);

		}
	}


	/// <summary>
	/// One reward line: gold won, line count, rate and item id.
	/// </summary>
	public class YaochiResultVoRewards
	{
		public long reward_gold;
		public int line_count;
		public float bet_rate;
		public int item_id;
	}

	/// <summary>
	/// One item within a destory_items group, located by row and column.
	/// </summary>
	public class YaochiResultVoDestroyItems{
		public int row_index;
		public int col_index;
		public int order_id;
		public int item_id;
		public string row_col;
	}
}
