/*
 * Drives the egg-breaking screen. It shows three eggs that rotate between left, center and right,
 * the reward preview for the selected egg type, hammer counts read from the bag, a shop list built
 * from prefabs, and a three-row ticker of user_name/egg_reward records. Start requests the ticker
 * data, grabs every ClickEvent child, registers the command handlers, shows the gold egg's rewards
 * and defers the shop load. Commands switch the egg type, break an egg or refresh the counts.
 */
using System.Collections;
using System.Collections.Generic;
using AppSettings;
using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;

namespace Monster
{
	public class BreakEggView : View
	{
		public float scrollCd = 3f;
		public float moveTime = 0.3f;
		public List<Transform> nameList;
		public Transform content;
		public List<GameObject> rewardItems;
		public List<SEggInfo> eggList;
		public Text hummerNum3;
		public Text hummerNum2;
		public Text hummerNum1;
		public GameObject eggTip;
		public Dictionary<E_EggPos, Vector3> posMap;
        
		/// <summary>
		/// Ticker row positions for top, middle and bottom, 40 units apart; moveName matches rows
		/// against these exact y values.
		/// </summary>
		private Vector3 t0 = new Vector3(0, 13.5f, 0);
		private Vector3 t1 = new Vector3(0, -26.5f, 0);
		private Vector3 t2= new Vector3(0, -66.5f, 0);
		private List<BreakEggItem> itemList;
		private float _cd;
		/// <summary>
		/// Index of the next BreakEggModel.nameList record to show; it wraps modulo the list size.
		/// </summary>
		private int nameIndex;
		private int count3;
		private int count2;
		private int count1;

		private E_EggType _curType;
		/// <summary>
		/// Every ClickEvent under the view; enableEv toggles all of them together to block input
		/// during animations.
		/// </summary>
		private ClickEvent[] _evs;

		private int loadTimeIndex;
        
		protected override void Awake()
		{
			base.Awake();
			BreakEggCtrl.Self.addView(this);
		}

		void Start()
		{
			posMap = new Dictionary<E_EggPos, Vector3>();
			itemList = new List<BreakEggItem>();

			// Requests the ticker records, which are read later from BreakEggModel.Self.nameList;
			// moveName does nothing while that list is null or empty.
			BreakEggModel.Self.getEggRewardNameList();
			_cd = scrollCd;
			nameIndex = 0;

			_evs = this.GetChildren<ClickEvent>();
			initEvent();

			initView();

			loadTimeIndex = Timer.create(() =>
			{
				StartCoroutine(loadItem());
			}, 0.3f,false,false,1);
		}

		// The ticker moves a row every scrollCd seconds.
		void Update()
		{
			_cd -= Time.deltaTime;
			if (_cd > 0) return;
			_cd = scrollCd;
			moveName();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			Timer.cancle(loadTimeIndex);
			StopCoroutine(loadItem());
			iTween.Stop(gameObject);
		}

		private void initView()
		{
			for (int i = 0; i < eggList.Count; i++)
			{
				eggList[i].init(i, this);
			}

			_curType = E_EggType.gold;
			// 7 is the ShopWheel config ID whose reward2 is shown for the starting gold type.
			refreshEggInfo(7);
		}

		private void initEvent()
		{
			onEvent(E_Cmd.changeEgg, showEggReward);
			onEvent(E_Cmd.breakEgg, breakEgg);
			onEvent(E_Cmd.refreshBag, showHummerCount);
		}

		private IEnumerator loadItem()
		{
			var ii = 0;
			while (ii < BreakEggCtrl.Self.Items.Count)
			{
				ResManager.Self.loadPrefab("Prefab/Items/BreakEggItem",
					createItem);
				ii++;
				yield return 1;
			}

			refreshItem();
		}

		private void refreshItem()
		{
			for (var i = 0; i < BreakEggCtrl.Self.Items.Count; i++)
			{
				// Row i is filled from config i, in the order the prefabs arrived; Sort then
				// orders the rows by price, ascending.
				var conf = GameConfigShopRechargeSettings.Get(BreakEggCtrl.Self.Items[i].ID);
				
				itemList[i].setUI(conf);
			}
			
			itemList.Sort();
			for (var i = 0; i < itemList.Count; i++)
			{
				itemList[i].transform.SetParent( content, false );
			}
			
			var anim = content.Get<AnimMono>();
			anim.setItems( itemList );
			var rt = content.Get<RectTransform>();
			// The height fits all rows plus 10; e.g. 5 items with a deltaY of magnitude 80 give
			// 410. The list is then reset to its top.
			rt.sizeDelta = new Vector2(316, itemList.Count * Mathf.Abs(anim.deltaY) + 10);
			rt.anchoredPosition = Vector2.zero;
		}
		
		private void showEggReward(object id, object index)
		{
			// index is the egg type; selecting the current type again returns early, so no
			// animation restarts.
			if (_curType == (E_EggType) index.ToInt32())
			{
				return;
			}

			_curType = (E_EggType) index.ToInt32();
			moveEgg(id.ToInt32());
		}

		private void showHummerCount()
		{
			// Hammer item IDs 703, 702 and 701 feed count3, count2 and count1; a missing bag entry
			// counts as 0.
			if (Model<BagModel>.Self.selectVo(703) != null)
			{
				count3 = Model<BagModel>.Self.selectVo(703).itemCount;
			}
			else
			{
				count3 = 0;
			}

			if (Model<BagModel>.Self.selectVo(702) != null)
			{
				count2 = Model<BagModel>.Self.selectVo(702).itemCount;
			}
			else
			{
				count2 = 0;
			}

			if (Model<BagModel>.Self.selectVo(701) != null)
			{
				count1 = Model<BagModel>.Self.selectVo(701).itemCount;
			}
			else
			{
				count1 = 0;
			}

			hummerNum3.text = string.Format("{0}", count3);
			hummerNum2.text = string.Format("{0}", count2);
			hummerNum1.text = string.Format("{0}", count1);
		}

		private void moveEgg(int eggId)
		{
			enableEv(false);
			// Input comes back, and the rewards for eggId are refreshed, only after moveTime, once
			// the slide has finished.
			Timer.create(delegate
			{
				enableEv(true);
				refreshEggInfo(eggId);
			}, moveTime);
			var curInfo = eggList[(int) _curType];
			// eggList is indexed by E_EggType. If the selected egg sits left, every egg steps one
			// place right (right wraps to left), so the selected egg ends up centered; if it sits
			// right, every egg steps left. If it is already centered, nothing moves, but the timer
			// still refreshes.
			if (curInfo.CurPos == E_EggPos.left)
			{
				// 显示为金
				foreach (var info in eggList)
				{
					if (info.CurPos == E_EggPos.left)
					{
						info.move2Final(E_EggPos.center);
					}
					else if(info.CurPos == E_EggPos.center)
					{
						info.move2Final(E_EggPos.right);
					}
					else if (info.CurPos == E_EggPos.right)
					{
						info.move2Final(E_EggPos.left);
					}
				}	
			}		
			else if (curInfo.CurPos == E_EggPos.right)
			{
				// 显示为铜
				foreach (var info in eggList)
				{
					if (info.CurPos == E_EggPos.left)
					{
						info.move2Final(E_EggPos.right);
					}
					else if(info.CurPos == E_EggPos.center)
					{
						info.move2Final(E_EggPos.left);
					}
					else if (info.CurPos == E_EggPos.right)
					{
						info.move2Final(E_EggPos.center);
					}
				}
			}
		}

		public void enableEv(bool isEnable)
		{
			for (int i = 0; i < _evs.Length; i++)
			{
				_evs[i].enabled = isEnable;
			}
		}
		
		private void refreshEggInfo(int id)
		{
			// All slots are hidden first, so slots beyond this config's reward count stay hidden.
			for (var i = 0; i < rewardItems.Count; i++)
			{
				rewardItems[i].SetActive(false);
			}
			// refresh eggs
			AppSettings.GameConfigShopWheelSetting conf = AppSettings.GameConfigShopWheelSettings.Get(id);
			List<long[]> items = Functions.itemStr2IntList(conf.reward2);
			for (int i = 0; i < items.Count; i++)
			{
				AppSettings.GameConfigItemBaseSetting configItemBaseSetting =
					AppSettings.GameConfigItemBaseSettings.Get((int) items[i][0]);
				
				GameResManager.Self.getItemFrameByIndex( rewardItems[i].GetComponent<Image>(), configItemBaseSetting.phase );
				
				GameResManager.Self.getItemByName(rewardItems[i].transform.Find("icon").Get<Image>(),
					configItemBaseSetting.icon, null, true, false);
				rewardItems[i].transform.Find("icon").Get<ClickItemInfo>().itemId = (int) items[i][0];
				rewardItems[i].transform.Find("num").GetComponent<Text>().text
					= Functions.convertLongNum2ShortStr(items[i][1], 4);
				
				rewardItems[i].SetActive(true);
			}

			showHummerCount();
		}

		private void breakEgg(int num = 1)
		{
			var tool = "2";
			int count = 0;
			// Each egg type picks its tool string and its hammer count; any other type keeps tool
			// "2" with a count of 0.
			switch (_curType)
			{
					
				case E_EggType.gold:
					tool = "4";
					count = count3;
					break;
				case E_EggType.silver:
					tool = "3";
					count = count2;
					break;
				case E_EggType.copper:
					tool = "2";
					count = count1;
					break;
				default:
					break;
			}
			
			// Any multi-break request becomes 10; e.g. num 3 is sent as 10, and then at least 10
			// hammers are needed.
			if (num > 1)
			{
				num = 10;
			}

			if (count < num)
			{
				UIManager.Self.popTip("所需的锤子数量不足");
				return;
			}
			
			BreakEggModel.Self.breakEgg(tool, num.ToString());
		}

		public void showResult(string effType)
		{
			// Input stays disabled while the selected egg plays its effect; effType "[2]" picks
			// the variant through the bool passed to showEffect.
			enableEv(false);	
			eggTip.SetActive(false);

			var info = eggList[(int) _curType];
			info.showEffect(effType == "[2]");
		}

		void createItem( GameObject o )
		{
			var item = o.Get<BreakEggItem>();
			itemList.Add(item);

			// When the last requested prefab has arrived, the rows are filled and laid out.
			if (itemList.Count == BreakEggCtrl.Self.Items.Count)
			{
				refreshItem();
			}
		}

		private void moveName()
		{
			if (BreakEggModel.Self.nameList != null && BreakEggModel.Self.nameList.Count > 0)
			{
				for (int i = 0; i < nameList.Count; i++)
				{
					var pos = nameList[i].localPosition;
					// Exact float matches rely on every tween ending exactly on t0, t1 or t2; a
					// row still mid-tween matches none of them and is skipped for this step.
					if (pos.y.Equals(13.5f))
					{
						// The top row snaps to the bottom in 0.01 s, ready to take the next
						// record.
						iTween.MoveTo(nameList[i].gameObject, iTween.Hash("position", t2,"time",0.01f, "islocal",true));
					}
					else if (nameList[i].localPosition.y.Equals(-26.5f))
					{
						iTween.MoveTo(nameList[i].gameObject, iTween.Hash("position", t0, "time", moveTime, "islocal", true));
					}
					else if (nameList[i].localPosition.y.Equals(-66.5f))
					{
						if (BreakEggModel.Self.nameList != null && BreakEggModel.Self.nameList.Count > 0)
						{
							// The bottom row takes the next record and then slides up to the
							// middle, so over three steps each row cycles bottom, middle, top.
							JsonData data = BreakEggModel.Self.nameList[nameIndex];
							nameIndex = (nameIndex + 1) % BreakEggModel.Self.nameList.Count;
							var userName = data["user_name"].ToString();
							var eggReward = data["egg_reward"].ToString();
							List<long[]> items = Functions.itemStr2IntList(eggReward);
							// Item ID 112 uses the red-packet formatter; any other ID uses the
							// short-number formatter.
							if (items[0][0] == 101)
							{
								nameList[i].Find("name").Get<Text>().text = "【" + userName + "】";
								nameList[i].Find("num").Get<Text>().text =
									"【" + Functions.convertLongNum2ShortStr(items[0][1], 4) + "】";
							}
							else if (items[0][0] == 112)
							{
								nameList[i].Find("name").Get<Text>().text = "【" + userName + "】";
								nameList[i].Find("num").Get<Text>().text =
									"【" + Functions.convertRedPacketNum2RmbNumStr(items[0][1]) + "】";
							}
							else
							{
								nameList[i].Find("name").Get<Text>().text = "【" + userName + "】";
								nameList[i].Find("num").Get<Text>().text =
									"【" + Functions.convertLongNum2ShortStr(items[0][1], 4) + "】";
							}
						}

						iTween.MoveTo(nameList[i].gameObject, iTween.Hash("position", t1, "time", moveTime, "islocal", true));
					}
				}
			}
		}
	}
}
