/*
 * Tracks the player's task progress and turns task events into UI jumps and server reward claims.
 * The constructor binds the goToTask, getTaskReward and getActiveReward events and loads today's
 * share flag from PlayerPrefs. getTaskInfo sends each task-type string to a builder, which finds
 * the config row and checks whether BaseVos already holds a record for the task id. It then fills
 * a UserTaskInfoVo with needed and current counts read from other models. checkFinish runs the
 * same threshold tests keyed by an E_NewFlag, and reward claims call getTaskInfo before posting to
 * the server.
 */
using System.Collections.Generic;
using FrameWork;
using System;
using UnityEngine;
using cn.sharesdk.unity3d;
using AppSettings;
using Spine;
namespace Monster
{
	
	public class UserTaskModel : Model<UserTaskModel>
	{
		/// <summary>
		/// The constructor is private, so code outside the class cannot create instances. The three
		/// event handlers are bound here once, together with the share flag.
		/// </summary>
		private UserTaskModel ()
		{
			this.onEvent (E_Cmd.goToTask, new Action<object, object> (this.goToTask));
			this.onEvent (E_Cmd.getTaskReward, new Action<object, object> (this.getTaskReward));
			this.onEvent (E_Cmd.getActiveReward, new Action<int> (this.getActiveReward));
			// The key comes from Utils.makeTodayKey, so this reads only today's share entry at
			// construction time; saveShare writes the same key. A missing key gives GetInt's
			// default of 0, which makes the flag false.
			this._isShareFinish = (PlayerPrefs.GetInt (Utils.makeTodayKey ("shareFriend")) > 0);
		}

		/// <summary>
		/// The jump is chosen only by the string form of taskId. The type argument is used only in
		/// the log line of the 106 case.
		/// </summary>
		private void goToTask(object taskId,object type)
		{
			// While a battle is running, every jump is refused with a tip, except for ids 102,
			// 103, 107, 118 and 113, which clear the battle flag and go through.
			bool isHaveWarBattle=GameContext.inBattle();
			string myTaskstring = taskId.ToString();
			if (isHaveWarBattle) {
				if (myTaskstring == "102" || myTaskstring == "103" || myTaskstring == "107" ||  myTaskstring == "118" || myTaskstring == "113") {
					isHaveWarBattle = false;
				}
			}
			if (isHaveWarBattle) {
				Singleton<UIManager>.Self.popTip("战斗过程，无法进行跳转");
				return;
			}

			// Each id maps to one UI action, and several share a target. 104, 105, 108 and 109 all
			// open PatternSelect, 110 and 115 both open Joy, and 101 and 113 both share through
			// ShareModel. Ids not listed fall to the default and open a window instead of
			// throwing.
			switch (myTaskstring) {
			case "101":{	
				Model<ShareModel>.Self.toShare(PlatformType.WeChat);
			}break;
			case "102":
			{
				Singleton<UIManager>.Self.openModule("HeroAltar");
				// After opening HeroAltar, 102 sends showInfoPage with page 1. Case 103 sends the
				// same event with page 2 and also raises ACTIVE_TAB.
				sendEvent(E_Cmd.showInfoPage,new object[]{1});
				break;
			}
			case "103":
				{
					Singleton<UIManager>.Self.openModule("HeroAltar");
					sendEvent(E_Cmd.showInfoPage,new object[]{2});
					sendEvent(GameEvent.ACTIVE_TAB,E_Cmd.showInfoPage,2);
					break;
				}
			case "104":{
				Singleton<UIManager>.Self.openModule("PatternSelect");
			}break;
			case "105":{
				Singleton<UIManager>.Self.openModule("PatternSelect");
			}break;
			case "106":{
				// 106 has no destination: it logs the id and type as an error and shows a window
				// instead of opening a module.
				Debug.LogError("前往任务：  "+taskId+"   任务类型 ： "+type.ToString());
				Singleton<UIManager>.Self.popWin("任务跳转","106任务类型未定义",0);
			}break;
			case "107":{
				Singleton<UIManager>.Self.openModule("Bag");
			}break;
			case "108":{
				Singleton<UIManager>.Self.openModule("PatternSelect");
			}break;
			case "109":{
				Singleton<UIManager>.Self.openModule("PatternSelect");
			}break;
			case "110":{
				Singleton<UIManager>.Self.openModule("Joy");
			}break;
			case "111":{
				Singleton<UIManager>.Self.openModule("Auction");
			}break;
			case "112":{
				Singleton<UIManager>.Self.openModule("MonsterStove");
			}break;
			case "113":{
				Model<ShareModel>.Self.toShare(PlatformType.WeChat);
			}break;
			case "114":{
				Singleton<UIManager>.Self.openModule("FreshJoy");
			}break;
			case "115":{
				Singleton<UIManager>.Self.openModule("Joy");
			}break;
			case "116":{
				Singleton<UIManager>.Self.openModule("ShareFriends");
			}break;
			case "117":{
				Singleton<UIManager>.Self.openModule("Generalize");
			}break;
			case "118":{
				Singleton<UIManager>.Self.openModule("Shop");
			}break;
			case "119":{
				Singleton<UIManager>.Self.openModule("GetReward");
			}break;
			case "120":{
				Singleton<UIManager>.Self.openModule("Lucky");
			}break;
			case "210":{
				Singleton<UIManager>.Self.openModule("Fruit3Green");
			}break;
			case "222":{
				Singleton<UIManager>.Self.openModule("Honor");
			}break;
			default:
				Singleton<UIManager>.Self.popWin("任务跳转"," 任务id : "+taskId+"  未定义",0);
				break;
			}
		}

		/// <summary>
		/// Handles a reward claim in this order: read the task's state through getTaskInfo, refuse
		/// a claim already taken, apply the once-a-day rule for new_happy, set BagModel.Type, then
		/// post to Index/Task/dofinish with task_id and task_type as string parameters.
		/// </summary>
		private void getTaskReward(object taskId,object type)
		{
			UserTaskInfoVo uVo=this.getTaskInfo(taskId.ToInt32 (),type.ToString ());
			string myType = type.ToString ();
			// The builders set isGetReward only when BaseVos already holds a record for the id, so
			// a repeated claim is refused here before any request is sent.
			if (uVo.isGetReward) {
				Singleton<UIManager>.Self.popTip("奖励已领取");
				return;
			}
			if(myType == TASK_TYPE_NEWHAPPY)
			{
				// serverTime is multiplied by 1000 before conversion, so it is taken as seconds
				// and Utils.getDateTime receives milliseconds. Month and day are zero-padded to
				// two digits, so month 3 and day 7 give the year followed by 0307.
				DateTime currentDate = Utils.getDateTime(GameContext.serverTime*1000L);
				string monthStr_Current=currentDate.Month>9?currentDate.Month.ToString():"0"+currentDate.Month;
				string dayStr_Current=currentDate.Day>9?currentDate.Day.ToString():"0"+currentDate.Day;
				string dateTime_Current = currentDate.Year + monthStr_Current + dayStr_Current;
				// finish_time_key is compared as a string, so it has to use the same year, month
				// and day digit form for a same-day claim to be refused.
				if(Model<NewPlayerTaskModel>.Self.Vo.finish_time_key.ToString() == dateTime_Current)
				{
					Singleton<UIManager>.Self.popTip("一天只能领取一次");
					return;
				}
			}

			// Daily tasks set BagModel.Type to none and every other type sets allItem. This is
			// done before the request is sent, and the success branch below then picks
			// showTaskReward or popReward on the same split.
			if (myType != TASK_TYPE_DAY) {
				Model<BagModel>.Self.Type=E_RecordRes.allItem;
			} else {
				Model<BagModel>.Self.Type=E_RecordRes.none;
			}
			// Nothing runs here on error. On success, each type with a branch re-checks its
			// matching E_NewFlag through Boot.I.checkNew. The day, honor, common and new_reward
			// types have no branch and skip that step.
			sendMsg ("Index/Task/dofinish", delegate(bool isErr) {
				if (!isErr) {
					// The constant names differ from their values. TASK_TYPE_RED_MONTH goes to
					// redTaskMonth, while TASK_TYPE_RED_MONTH_JOY goes to luckTaskMonth.
					if(myType == TASK_TYPE_RED_MONTH)
					{
						//任务月红包
						Boot.I.checkNew(E_NewFlag.redTaskMonth);

					}else if(myType == TASK_TYPE_RED_DAY)
					{
						//任务日红包
						Boot.I.checkNew(E_NewFlag.redTaskDay);

					}else if(myType == TASK_TYPE_RECHARGE)
					{
						//充值礼包
						Boot.I.checkNew(E_NewFlag.redTaskCharge);

					}else if(myType == TASK_TYPE_RED_MONTH_JOY)
					{
						//福利月红包
						Boot.I.checkNew(E_NewFlag.luckTaskMonth);

					}else if(myType == TASK_TYPE_RED_DAY_LUCKY)
					{
						//福利日红包
						Boot.I.checkNew(E_NewFlag.luckTaskDay);

					}else if(myType == TASK_TYPE_RED_MONTH_HONOR)
					{
						//荣耀月红包
						Boot.I.checkNew(E_NewFlag.honorTaskMonth);

					}else if(myType == TASK_TYPE_RED_DAY_HONOR)
					{
						//荣耀日红包
						Boot.I.checkNew(E_NewFlag.honorTaskDay);

					} else if (myType == RED_DAY_SHUANGFANG) {
						Boot.I.checkNew(E_NewFlag.redTaskDayShuangfang);
		
					}else if (myType == RED_MONTH_SHUANGFANG) {
						Boot.I.checkNew(E_NewFlag.redTaskMonthShuangfang);
		
					}else if (myType == TASK_TYPE_SUPER_DAY) {
						Boot.I.checkNew(E_NewFlag.superDay);
		
					}else if (myType == TASK_TYPE_SUPER_MONTH) {
						Boot.I.checkNew(E_NewFlag.superMonth);
						
					}else if(myType == TASK_TYPE_NEWHAPPY)
					{
						Boot.I.checkNew(E_NewFlag.freshJoy);
					}



					// Here taskId is unboxed with a direct (int) cast, so for daily tasks the
					// event has to pass a boxed int. The ToInt32 call at the top of the method
					// does not depend on that.
					if(myType == TASK_TYPE_DAY)
					{
						//日常显示任务宝箱奖励
						Model<BagModel>.Self.showTaskReward((int)taskId);
					}
					else
					{
						Model<BagModel>.Self.popReward();
					}
				}
			}
				, "task_id", taskId.ToString (), "task_type", type.ToString ());
		}


		/// <summary>
		/// These task-type strings are compared with the type argument of task events and sent to
		/// the server as task_type. getTaskInfo, taskRed and the success branch above all switch on
		/// them.
		/// </summary>
		public const string TASK_TYPE_DAY = "day";
		public const string TASK_TYPE_HONOR="honor";
		public const string TASK_TYPE_NEWREWARD="new_reward";
		public const string TASK_TYPE_NEWHAPPY="new_happy";
		public const string TASK_TYPE_COMMON = "common";
		public const string TASK_TYPE_RECHARGE= "RED_CHEER";
		
		/// <summary>
		/// TASK_TYPE_RED_MONTH holds RED_MONTH_JOY and pairs with the redpacket config tables.
		/// TASK_TYPE_RED_MONTH_JOY holds RED_MONTH_LUCKY and pairs with the lucky tables. Match by
		/// value and by the branches in taskRed, not by name.
		/// </summary>
		public const string TASK_TYPE_RED_MONTH="RED_MONTH_JOY";
		public const string TASK_TYPE_RED_DAY="RED_DAY_JOY";
		
		public const string TASK_TYPE_RED_MONTH_JOY="RED_MONTH_LUCKY";
		public const string TASK_TYPE_RED_DAY_LUCKY="RED_DAY_LUCKY";
		
		public const string TASK_TYPE_RED_MONTH_HONOR="honor_month";
		public const string TASK_TYPE_RED_DAY_HONOR="honor_day";

		public const string RED_DAY_SHUANGFANG = "RED_DAY_SHUANGFANG";
		public const string RED_MONTH_SHUANGFANG = "RED_MONTH_SHUANGFANG";

		public const string TASK_TYPE_SUPER_DAY="super_day";
		public const string TASK_TYPE_SUPER_MONTH="super_month";
		/// <summary>
		/// Whether a share is recorded for today. It is set in the constructor and by saveShare,
		/// and read by daily tasks with condition type 2 in both toTaskDay and checkFinish.
		/// </summary>
		private bool _isShareFinish;

		/// <summary>
		/// Claims the daily activity reward for one activity value sent as activity_val.
		/// BagModel.Type is set to allItem before the request; the success branch pops the rewards
		/// and the error branch clears them.
		/// </summary>
		private void getActiveReward(int process)
		{
			Model<BagModel>.Self.Type=E_RecordRes.allItem;
			sendMsg ("Index/Task/dayactivityreward", delegate(bool isErr) {
				if(isErr)
				{
					Model<BagModel>.Self.clearRewards();
				}
				else
				{
					Model<BagModel>.Self.popReward();
				}
			}
				, "activity_val", process.ToString ());
		}

		/// <summary>
		/// Overrides the base model's success hook: it tells the task UI to refresh, then makes the
		/// achievement config model refresh its data.
		/// </summary>
		protected override void recvDataSuccess()
		{
			//刷新玩家的任务界面
			sendEvent(E_Cmd.refreshTaskUI);
			Model<GameConfigTaskChengjiuModel>.Self.reflushData();
		}





		/// <summary>
		/// Routes each family to its builder, and all ten red-packet, honour, shuangfang and super
		/// types share taskRed, which chooses its table by the same string. It returns null for an
		/// unknown type and also when a builder finds no config row, so every caller has to allow
		/// for null.
		/// </summary>
		public UserTaskInfoVo getTaskInfo(int task_id,string task_type)
		{
			UserTaskInfoVo rVO=null;
			switch (task_type) {
			case TASK_TYPE_DAY:{
				rVO=this.toTaskDay(task_id);
				}break;
			case TASK_TYPE_HONOR:{
				rVO=this.taskHonor(task_id);
				}break;
			case TASK_TYPE_RECHARGE:{
				rVO=this.taskRecharge(task_id);
				}break;
			case TASK_TYPE_NEWREWARD:{
				rVO=this.taskNewReward(task_id);
				}break;
			case TASK_TYPE_NEWHAPPY:{
				rVO=this.taskNewHappy(task_id);
				}break;
			case TASK_TYPE_RED_MONTH:
			case TASK_TYPE_RED_DAY:
			case TASK_TYPE_RED_MONTH_JOY:
			case TASK_TYPE_RED_DAY_LUCKY:
			case TASK_TYPE_RED_MONTH_HONOR:
			case TASK_TYPE_RED_DAY_HONOR: 
			case RED_DAY_SHUANGFANG :
			case RED_MONTH_SHUANGFANG :
			case TASK_TYPE_SUPER_MONTH:
			case TASK_TYPE_SUPER_DAY:
			{
				rVO=this.taskRed(task_id,task_type);
				}break;
            case TASK_TYPE_COMMON:
            {
                    rVO = this.taskCommon(task_id);
            } break;
            default:
				Debug.Log("task_type no exists");
				break;
			}
			return rVO;
		}




		public bool isFinishDayActivityReward(int activityVal)
		{
			// Delegates to UserDayRecordModel, so this model keeps no activity-reward state of its
			// own.
			return Model<UserDayRecordModel>.Self.isGetActivityReward(activityVal);
		}

		/// <summary>
		/// A linear scan over BaseVos that counts a task as finished as soon as any entry carries
		/// its id; an empty collection gives false. Every value has to be a UserTaskVo or the cast
		/// throws. The builders use this result for both isFinish and isGetReward, so a recorded
		/// task is shown as claimed.
		/// </summary>
		private bool isFinishTask(int task_id)
		{
			foreach(KeyValuePair<int,BaseVo> kvp in BaseVos)
			{
				UserTaskVo vo=(UserTaskVo)kvp.Value;
				if(vo.task_id == task_id)
				{
					return true;
				}
			}
			return false;
		}


        /// <summary>
        /// Returns true only when a task has no record yet, its config row exists in the table for
        /// the flag, and the chosen counter has reached the target. The flag blocks are separate
        /// ifs, but one flag matches at most one of them, and any flag with no block leaves cell
        /// false.
        /// </summary>
        public bool checkFinish(E_NewFlag flag, int task_id)
        {
            bool cell = false;
            bool isFinishTaskResult = this.isFinishTask(task_id);
            if (isFinishTaskResult)
            {
                return false;
            }
            long aamount = 0;
            if (flag == E_NewFlag.dailyTask)
            {
                GameConfigTaskDaySetting vo = AppSettings.GameConfigTaskDaySettings.Get(task_id);
                if (vo == null)
                {
                    return false;
                }
                int acip2s = vo.achieve_condition_param2s;
                string acip1s = vo.achieve_condition_param1s;
                // A condition type with no case leaves cell false, so such a task never reports
                // ready here. Most cases pass when the counter is at least param2, so for example
                // 3 passes with param2 set to 3 and fails with param2 set to 4.
                switch (vo.achieve_condition_type)
                {
                    case 6:
                        aamount = Model<UserDayRecordModel>.Self.Vo.common_pass_c;
                        cell = aamount >= acip2s;
                        break;
                    // The amount is fixed at 1, so the task is ready whenever the target is 1 or
                    // less; a target of 2 never passes.
                    case 1:
                        cell = true;
                        aamount = 1;
                        cell = aamount >= acip2s;
                        break;
                    // Readiness comes only from today's share flag and ignores the target.
                    case 2:
                        cell = this._isShareFinish;
                        aamount = 1;
                        break;
                    case 4:
                        aamount = Model<UserDayRecordModel>.Self.Vo.strong_count;
                        cell = aamount >= acip2s;
                        break;
                    case 5:
                        aamount = Model<UserDayRecordModel>.Self.Vo.uplevel_count;
                        cell = aamount >= acip2s;
                        break;
                    case 7:
                        // The param1 string selects one of three kill counters. Any other value
                        // leaves aamount at 0, which passes only when the target is 0 or below.
                        switch (acip1s)
                        {
                            case "12001":
                                aamount = Model<UserDayRecordModel>.Self.Vo.kill_t1;
                                break;
                            case "12005":
                                aamount = Model<UserDayRecordModel>.Self.Vo.kill_t2;
                                break;
                            case "12006":
                                aamount = Model<UserDayRecordModel>.Self.Vo.kill_t3;
                                break;
                            default:
                                break;
                        }
                        cell = aamount >= acip2s;
                        break;
                    case 8:
                        //消灭小怪
                        aamount = Model<UserDayRecordModel>.Self.Vo.kill_amount;
                        cell = aamount >= acip2s;
                        break;
                    case 9: //玩家道具累积
                        aamount = Model<UserDayRecordModel>.Self.Vo.item_user_count;
                        cell = aamount >= acip2s;
                        break;
                    case 11:
                        //接金币盘的
                        aamount = Model<UserDayRecordModel>.Self.Vo.redbag_plate;
                        cell = aamount >= acip2s;
                        break;
                    case 12:
                        aamount = Model<UserDayRecordModel>.Self.Vo.buy_pet_count;
                        cell = aamount >= acip2s;
                        break;
                    case 15:
                        aamount = Model<UserDayRecordModel>.Self.Vo.win_gold_amount;
                        cell = aamount >= acip2s;
                        break;
                }
            }
            // Uses the same condition codes as taskHonor. Codes 9 and 8 read UserTaskRecordModel
            // here, not the day records that the daily branch reads.
            if (flag == E_NewFlag.achievement)
            {
                GameConfigTaskChengjiuSetting vo = AppSettings.GameConfigTaskChengjiuSettings.Get(task_id);
                if (vo == null)
                {
                    return false;
                }
                int acip2s = vo.achieve_condition_param2s;
                switch (vo.achieve_condition_type)
                {
                    case 21:
                        aamount = Model<HeroModel>.Self.getHeroCount();
                        cell = aamount >= acip2s;
                        break;
                    case 22:
                        aamount = Model<HeroModel>.Self.getHeroLevelAmount();
                        cell = aamount >= acip2s;
                        break;
                    case 23:
                        aamount = Model<UserModel>.Self.Vo.common_level;
                        cell = aamount >= acip2s;
                        break;
                    case 24:
                        aamount = Model<HeroModel>.Self.getHeroEquipLevelAmount();
                        cell = aamount >= acip2s;
                        break;
                    case 9:
                        aamount = Model<UserTaskRecordModel>.Self.Vo.item_user_count;
                        cell = aamount >= acip2s;
                        break;
                    case 8:
                        aamount = Model<UserTaskRecordModel>.Self.Vo.kill_monster_count;
                        cell = aamount >= acip2s;
                        break;
                }
            }
            // Checks PlayerModel's all_of_pay against the recharge value. taskRecharge instead
            // displays RechargeMonthAmountModel's moutnAmount against the same value.
            if (flag == E_NewFlag.redTaskCharge)
            {
                GameConfigTaskRechargeSetting vo = AppSettings.GameConfigTaskRechargeSettings.Get(task_id);
                if (vo == null)
                {
                    return false;
                }
                int total_gold = vo.recharge;
                aamount = Model<PlayerModel>.Self.Vo.all_of_pay;
                cell = aamount >= total_gold;
            }
            // The day flags below read UserDayRecordModel counters, and the month flags read
            // UserTaskMonthModel, in the same pairs as taskRed. For example, a total_gold of 5000
            // is met by a counter of 5000 but not by 4999.
            if (flag == E_NewFlag.redTaskDay)
            {
                GameConfigTaskRedpacketDaySetting vo = AppSettings.GameConfigTaskRedpacketDaySettings.Get(task_id);
                if (vo == null)
                {
                    return false;
                }
                long total_gold = vo.total_gold;
                aamount = Model<UserDayRecordModel>.Self.Vo.win_gold_amount;
                cell = aamount >= total_gold;
            }
            if (flag == E_NewFlag.redTaskMonth)
            {
                GameConfigTaskRedpacketSetting vo = AppSettings.GameConfigTaskRedpacketSettings.Get(task_id);
                if (vo == null)
                {
                    return false;
                }
                long total_gold = vo.total_gold;
                aamount = Model<UserTaskMonthModel>.Self.Vo.win_gold_amount;
                cell = aamount >= total_gold;
            }

            if (flag == E_NewFlag.luckTaskDay)
            {
                GameConfigTaskRedpacketDayLuckySetting vo = AppSettings.GameConfigTaskRedpacketDayLuckySettings.Get(task_id);
                if (vo == null)
                {
                    return false;
                }
                long total_gold = vo.total_gold;
                aamount = Model<UserDayRecordModel>.Self.Vo.win_gold_amount_from_lucky;
                cell = aamount >= total_gold;

            }
            if (flag == E_NewFlag.luckTaskMonth)
            {
                GameConfigTaskRedpacketLuckySetting vo = AppSettings.GameConfigTaskRedpacketLuckySettings.Get(task_id);
                if (vo == null)
                {
                    return false;
                }
                long total_gold = vo.total_gold;
                aamount = Model<UserTaskMonthModel>.Self.Vo.lucky_win_gold_amount;
                cell = aamount >= total_gold;

            }

            if (flag == E_NewFlag.honorTaskDay)
            {
                GameConfigTaskHonourDaySetting vo = AppSettings.GameConfigTaskHonourDaySettings.Get(task_id);
                if (vo == null)
                {
                    return false;
                }
                long total_gold = vo.total_gold;
                aamount = Model<UserDayRecordModel>.Self.Vo.win_gold_amount_from_honor;
                cell = aamount >= total_gold;

            }

            if (flag == E_NewFlag.honorTaskMonth)
            {
                GameConfigTaskHonourMonthSetting vo = AppSettings.GameConfigTaskHonourMonthSettings.Get(task_id);
                if (vo == null)
                {
                    return false;
                }
                long total_gold = vo.total_gold;
                aamount = Model<UserTaskMonthModel>.Self.Vo.honor_win_gold_amount;
                cell = aamount >= total_gold;

            }
            if (flag == E_NewFlag.redTaskDayShuangfang)
            {
                GameConfigTaskRedsuangfangDaySetting vo = AppSettings.GameConfigTaskRedsuangfangDaySettings.Get(task_id);
                if (vo == null)
                {
                    return false;
                }
                long total_gold = vo.total_gold;
                aamount = Model<UserDayRecordModel>.Self.Vo.shuangfang_spend;
                cell = aamount >= total_gold;

            }

            if (flag == E_NewFlag.redTaskMonthShuangfang)
            {
                GameConfigTaskRedsuangfangMonthSetting vo = AppSettings.GameConfigTaskRedsuangfangMonthSettings.Get(task_id);
                if (vo == null)
                {
                    return false;
                }
                long total_gold = vo.total_gold;
                aamount = Model<UserTaskMonthModel>.Self.Vo.shuangfang_spend;
                cell = aamount >= total_gold;

            }

            if (flag == E_NewFlag.superDay)
            {
                GameConfigTaskGoodluckDaySetting vo = AppSettings.GameConfigTaskGoodluckDaySettings.Get(task_id);
                if (vo == null)
                {
                    return false;
                }
                long total_gold = vo.total_gold;
                aamount = Model<UserDayRecordModel>.Self.Vo.spend_gold_from_super;
                cell = aamount >= total_gold;

            }

            if (flag == E_NewFlag.superMonth)
            {
                GameConfigTaskGoodluckMonthSetting vo = AppSettings.GameConfigTaskGoodluckMonthSettings.Get(task_id);
                if (vo == null)
                {
                    return false;
                }
                long total_gold = vo.total_gold;
                aamount = Model<UserTaskMonthModel>.Self.Vo.spend_gold_from_super;
                cell = aamount >= total_gold;

            }

            return cell;
        }



        /// <summary>
        /// Builds progress for common tasks from the new-task config, with param2 as the target. A
        /// recorded task returns early as claimed. Otherwise the condition type picks the counter,
        /// and a type with no case leaves isFinish false and currCount unset by this method.
        /// </summary>
        private UserTaskInfoVo taskCommon(int task_id)
        {
            GameConfigTaskNewSetting vo = AppSettings.GameConfigTaskNewSettings.Get(task_id);
            if (vo == null)
            {
                return null;
            }
            long needc = vo.achieve_condition_param2s;
            bool isFinish = this.isFinishTask(task_id);
            UserTaskInfoVo rVO = new UserTaskInfoVo();
            rVO.isFinish = isFinish;
            rVO.needCount = needc;
            // A record means the reward was taken. The VO reports finished and claimed, and
            // currCount is set equal to needCount so the progress shows full.
            if (isFinish)
            {
                rVO.isGetReward = true;
                rVO.currCount = needc;
                return rVO;
            }
            switch (vo.achieve_condition_type)
            {
                case 8:
                    //杀小怪+击杀boss level_amount
                    rVO.currCount = Model<UserTaskRecordModel>.Self.Vo.kill_monster_count;
                    rVO.isFinish = rVO.currCount >= rVO.needCount;
                    break;
                case 20: //英雄中最大合击等级
                    rVO.currCount = Model<HeroModel>.Self.getHeroMaxLevel();
                    rVO.isFinish = rVO.currCount >= rVO.needCount;
                    break;
                case 23://击杀小怪
                    rVO.currCount = Model<UserTaskRecordModel>.Self.Vo.kill_monster_common_c;
                    rVO.isFinish = rVO.currCount >= rVO.needCount;
                    break;
            }
            return rVO;

        }







        /// <summary>
        /// Each type string selects a config table and its matching counter; vo stays null for any
        /// other string, and the method then returns null. The table objects have different
        /// classes, so vo is held as object.
        /// </summary>
        private UserTaskInfoVo taskRed(int task_id, string type)
        {
            object vo = null;
            long total_gold = 0;
            if (type == TASK_TYPE_RED_MONTH)
            {
                vo = AppSettings.GameConfigTaskRedpacketSettings.Get(task_id);
                total_gold = Model<UserTaskMonthModel>.Self.Vo.win_gold_amount;
            }
            else if (type == TASK_TYPE_RED_DAY)
            {
                vo = AppSettings.GameConfigTaskRedpacketDaySettings.Get(task_id);
                total_gold = Model<UserDayRecordModel>.Self.Vo.win_gold_amount;
            }
            else if (type == TASK_TYPE_RED_MONTH_JOY)
            {
                vo = AppSettings.GameConfigTaskRedpacketLuckySettings.Get(task_id);
                total_gold = Model<UserTaskMonthModel>.Self.Vo.lucky_win_gold_amount;
            }
            else if (type == TASK_TYPE_RED_DAY_LUCKY)
            {
                vo = AppSettings.GameConfigTaskRedpacketDayLuckySettings.Get(task_id);
                total_gold = Model<UserDayRecordModel>.Self.Vo.win_gold_amount_from_lucky;
            }

            else if (type == TASK_TYPE_RED_MONTH_HONOR)
            {

                vo = AppSettings.GameConfigTaskHonourMonthSettings.Get(task_id);
                total_gold = Model<UserTaskMonthModel>.Self.Vo.honor_win_gold_amount;
            }
            else if (type == TASK_TYPE_RED_DAY_HONOR)
            {
                vo = AppSettings.GameConfigTaskHonourDaySettings.Get(task_id);
                total_gold = Model<UserDayRecordModel>.Self.Vo.win_gold_amount_from_honor;
            }
            else if (type == RED_DAY_SHUANGFANG)
            {


                vo = AppSettings.GameConfigTaskRedsuangfangDaySettings.Get(task_id);
                total_gold = Model<UserDayRecordModel>.Self.Vo.shuangfang_spend;
            }
            else if (type == RED_MONTH_SHUANGFANG)
            {
                vo = AppSettings.GameConfigTaskRedsuangfangMonthSettings.Get(task_id);
                total_gold = Model<UserTaskMonthModel>.Self.Vo.shuangfang_spend;
            }
            else if (type == TASK_TYPE_SUPER_DAY)
            {
                vo = AppSettings.GameConfigTaskGoodluckDaySettings.Get(task_id);
                total_gold = Model<UserDayRecordModel>.Self.Vo.spend_gold_from_super;
            }
            else if (type == TASK_TYPE_SUPER_MONTH)
            {

                vo = AppSettings.GameConfigTaskGoodluckMonthSettings.Get(task_id);
                total_gold = Model<UserTaskMonthModel>.Self.Vo.spend_gold_from_super;
            }

            if (vo == null)
            {
                return null;
            }
            // The target is read by the name total_gold because the table classes differ. The cast
            // to long succeeds only if the returned object is a boxed long, because unboxing
            // requires the exact type.
            long needc = (long)TypeUtils.GetPropertyValue(vo, "total_gold");
            bool isFinish = this.isFinishTask(task_id);
            UserTaskInfoVo rVo = new UserTaskInfoVo();
            rVo.isFinish = isFinish;
            rVo.needCount = needc;
            if (isFinish)
            {
                rVo.isGetReward = true;
                rVo.currCount = needc;
                return rVo;
            }
            // For example, a target of 3000 and a counter of 1200 give currCount 1200 and isFinish
            // false.
            rVo.currCount = total_gold;
            rVo.isFinish = rVo.currCount >= rVo.needCount;
            return rVo;
        }








        /// <summary>
        /// Builds progress for new_happy tasks from NewPlayerTaskModel counters, chosen by
        /// condition type, against param2 as the target. A type with no case leaves isFinish false.
        /// </summary>
        private UserTaskInfoVo taskNewHappy(int task_id)
        {
            GameConfigTaskNewhappySetting vo = AppSettings.GameConfigTaskNewhappySettings.Get(task_id);
            if (vo == null)
            {
                return null;
            }
            int needc = vo.achieve_condition_param2s;
            bool isFinish = this.isFinishTask(task_id);
            UserTaskInfoVo rVO = new UserTaskInfoVo();
            rVO.isFinish = isFinish;
            rVO.needCount = needc;
            if (isFinish)
            {
                rVO.isGetReward = true;
                rVO.currCount = needc;
                return rVO;
            }
            switch (vo.achieve_condition_type)
            {
                case 23:
                    rVO.currCount = Model<NewPlayerTaskModel>.Self.Vo.pass_common_level;
                    rVO.isFinish = rVO.currCount >= rVO.needCount;
                    break;
                case 17:
                    rVO.currCount = Model<NewPlayerTaskModel>.Self.Vo.forge_get_count;
                    rVO.isFinish = rVO.currCount >= rVO.needCount;
                    break;
                case 15:
                    rVO.currCount = Model<NewPlayerTaskModel>.Self.Vo.win_gold;
                    rVO.isFinish = rVO.currCount >= rVO.needCount;
                    break;
                case 30:
                    rVO.currCount = Model<NewPlayerTaskModel>.Self.Vo.invite_count;
                    rVO.isFinish = rVO.currCount >= rVO.needCount;
                    break;
                case 31:
                    rVO.currCount = Model<NewPlayerTaskModel>.Self.Vo.lucky_win_gold;
                    rVO.isFinish = rVO.currCount >= rVO.needCount;
                    break;
                case 32:
                    rVO.currCount = Model<NewPlayerTaskModel>.Self.Vo.swap_red_count;
                    rVO.isFinish = rVO.currCount >= rVO.needCount;
                    break;
            }
            return rVO;
        }


        /// <summary>
        /// Builds progress for recharge tasks: the recharge value is the target and
        /// RechargeMonthAmountModel's moutnAmount is the current count.
        /// </summary>
        private UserTaskInfoVo taskRecharge(int task_id)
        {
            GameConfigTaskRechargeSetting vo = AppSettings.GameConfigTaskRechargeSettings.Get(task_id);
            if (vo == null)
            {
                return null;
            }
            int needc = vo.recharge;
            bool isFinish = this.isFinishTask(task_id);
            UserTaskInfoVo rVO = new UserTaskInfoVo();
            rVO.isFinish = isFinish;
            rVO.needCount = needc;
            if (isFinish)
            {
                rVO.isGetReward = true;
                rVO.currCount = needc;
                return rVO;
            }
            rVO.currCount = Model<RechargeMonthAmountModel>.Self.Vo.moutnAmount;
            rVO.isFinish = rVO.currCount >= rVO.needCount;
            return rVO;
        }


        /// <summary>
        /// Builds progress for honor tasks from the achievement config, using the same condition
        /// codes and counters as the achievement branch of checkFinish.
        /// </summary>
        private UserTaskInfoVo taskHonor(int task_id)
        {
            GameConfigTaskChengjiuSetting vo = AppSettings.GameConfigTaskChengjiuSettings.Get(task_id);
            if (vo == null)
            {
                return null;
            }
            int needc = vo.achieve_condition_param2s;
            bool isFinish = this.isFinishTask(task_id);
            UserTaskInfoVo rVO = new UserTaskInfoVo();
            rVO.isFinish = isFinish;
            rVO.needCount = needc;
            if (isFinish)
            {
                rVO.isGetReward = true;
                rVO.currCount = needc;
                return rVO;
            }
            switch (vo.achieve_condition_type)
            {
                case 21:
                    rVO.currCount = Model<HeroModel>.Self.getHeroCount();
                    rVO.isFinish = rVO.currCount >= rVO.needCount;
                    break;
                case 22:
                    rVO.currCount = Model<HeroModel>.Self.getHeroLevelAmount();
                    rVO.isFinish = rVO.currCount >= rVO.needCount;
                    break;
                case 23:
                    rVO.currCount = Model<UserModel>.Self.Vo.common_level;
                    rVO.isFinish = rVO.currCount >= rVO.needCount;
                    break;
                case 24:
                    rVO.currCount = Model<HeroModel>.Self.getHeroEquipLevelAmount();
                    rVO.isFinish = rVO.currCount >= rVO.needCount;
                    break;
                case 9:
                    rVO.currCount = Model<UserTaskRecordModel>.Self.Vo.item_user_count;
                    rVO.isFinish = rVO.currCount >= rVO.needCount;
                    break;
                case 8:
                    rVO.currCount = Model<UserTaskRecordModel>.Self.Vo.kill_monster_count;
                    rVO.isFinish = rVO.currCount >= rVO.needCount;
                    break;
            }
            return rVO;
        }


        /// <summary>
        /// new_reward tasks have no counter: currCount and needCount are both 1, and finished and
        /// claimed both follow only the record check. A missing config row still returns null.
        /// </summary>
        private UserTaskInfoVo taskNewReward(int task_id)
        {
            bool isFinish = this.isFinishTask(task_id);
            GameConfigTaskNewrewardSetting vo = AppSettings.GameConfigTaskNewrewardSettings.Get(task_id);
            if (vo == null)
            {
                return null;
            }
            UserTaskInfoVo rVO = new UserTaskInfoVo();
            rVO.isFinish = isFinish;
            rVO.currCount = 1;
            rVO.needCount = 1;
            rVO.isGetReward = isFinish;
            return rVO;
        }


        /// <summary>
        /// Builds progress for daily tasks with the same condition codes and counters as the daily
        /// branch of checkFinish. Param1 picks the kill counter for type 7, and param2 is the
        /// target.
        /// </summary>
        private UserTaskInfoVo toTaskDay(int task_id)
        {
            GameConfigTaskDaySetting vo = AppSettings.GameConfigTaskDaySettings.Get(task_id);
            if (vo == null)
            {
                return null;
            }
            int needc = vo.achieve_condition_param2s;
            string type = vo.achieve_condition_param1s;
            bool isFinish = this.isFinishTask(task_id);
            UserTaskInfoVo rVO = new UserTaskInfoVo();
            rVO.isFinish = isFinish;
            rVO.needCount = needc;
            if (isFinish)
            {
                rVO.isGetReward = true;
                rVO.currCount = needc;
                return rVO;
            }
            switch (vo.achieve_condition_type)
            {
                case 6:
                    rVO.currCount = Model<UserDayRecordModel>.Self.Vo.common_pass_c;
                    rVO.isFinish = rVO.currCount >= needc;
                    break;
                // With currCount fixed at 1, the task is finished only when the target is 1 or
                // less.
                case 1:
                    rVO.isFinish = true;
                    rVO.currCount = 1;
                    rVO.isFinish = rVO.currCount >= needc;
                    break;
                // Recorded tasks have already returned above, so isFinish is false here and the
                // share flag alone decides. currCount becomes 1 only after a share.
                case 2:
                    rVO.isFinish = this._isShareFinish || isFinish;
                    if (rVO.isFinish)
                    {
                        rVO.currCount = 1;
                    }
                    break;
                case 4:
                    rVO.currCount = Model<UserDayRecordModel>.Self.Vo.strong_count;
                    rVO.isFinish = rVO.currCount >= needc;
                    break;
                case 5:
                    rVO.currCount = Model<UserDayRecordModel>.Self.Vo.uplevel_count;
                    rVO.isFinish = rVO.currCount >= needc;
                    break;
                case 7:
                    // An unmatched param1 leaves currCount unset by this method.
                    switch (type)
                    {
                        case "12001":
                            rVO.currCount = Model<UserDayRecordModel>.Self.Vo.kill_t1;
                            break;
                        case "12005":
                            rVO.currCount = Model<UserDayRecordModel>.Self.Vo.kill_t2;
                            break;
                        case "12006":
                            rVO.currCount = Model<UserDayRecordModel>.Self.Vo.kill_t3;
                            break;
                        default:
                            break;
                    }
                    rVO.isFinish = rVO.currCount >= needc;
                    break;
                case 8:
                    //消灭小怪
                    rVO.currCount = Model<UserDayRecordModel>.Self.Vo.kill_amount;
                    rVO.isFinish = rVO.currCount >= needc;
                    break;
                case 9: //玩家道具累积
                    rVO.currCount = Model<UserDayRecordModel>.Self.Vo.item_user_count;
                    rVO.isFinish = rVO.currCount >= needc;
                    break;
                case 11:
                    //接金币盘的
                    rVO.currCount = Model<UserDayRecordModel>.Self.Vo.redbag_plate;
                    rVO.isFinish = rVO.currCount >= needc;
                    break;
                case 12:
                    rVO.currCount = Model<UserDayRecordModel>.Self.Vo.buy_pet_count;
                    rVO.isFinish = rVO.currCount >= needc;
                    break;
                case 15:
                    rVO.currCount = Model<UserDayRecordModel>.Self.Vo.win_gold_amount;
                    rVO.isFinish = rVO.currCount >= needc;
                    break;
            }
            return rVO;
        }







        /// <summary>
        /// Records today's share under the same per-day key the constructor reads, and saves
        /// PlayerPrefs at once. It then sets the in-memory flag so daily type-2 tasks report
        /// finished without a restart, and asks the task UI to refresh.
        /// </summary>
        public void saveShare()
        {
            PlayerPrefs.SetInt(Utils.makeTodayKey("shareFriend"), 1);
            PlayerPrefs.Save();
            this._isShareFinish = true;
            sendEvent(E_Cmd.refreshTaskUI);
        }
	}
}
