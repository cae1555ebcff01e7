/*
 * Shows the daily task panel: a row list of DailyTaskItem, a points bar, and treasure boxes that
 * unlock at point thresholds. Start registers events and draws the points state. After 0.15 s, a
 * coroutine requests one row prefab per DailyTaskCtrl.Items entry, and refresh then binds, sorts
 * and lays out the rows. Touch-down records which box is under the finger, a long press shows that
 * box's reward popup, and touch-up hides it. A successful share reported by the share SDK is saved
 * through UserTaskModel. The global touch and share handlers are removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using AppSettings;
using FrameWork;

namespace Monster
{
	public class DailyTaskView : View {

		public Text currentRewardNum;
		public Image processBar;
		public List<GameObject> treasureBox;//0:30;1:60;2:90;3:120;
		public Transform content;
		public GameObject infoPage;
		public List<GameObject> infoItems;

		private List<DailyTaskItem> itemList;
		private List<GameObject> itemObjList;
		/// <summary>
		/// Index of the treasure box under the current touch, or -1; it is set on touch-down and
		/// read on long press.
		/// </summary>
		private int touchIndex;
		private int loadTimeIndex;

		protected override void Awake ()
		{
			base.Awake ();
			Controller<DailyTaskCtrl>.Self.addView (this);
			// sharesdk can be null, so the handler is attached only when it exists; OnDestroy
			// makes the same check before detaching it.
			if(GameConfig.sharesdk!=null){
				GameConfig.sharesdk.shareHandler += this.shareHanlder;
			}
		}
		void Start(){
			itemList = new List<DailyTaskItem>();
			itemObjList = new List<GameObject>();

			initEvent();
			initView();
			loadTimeIndex = Timer.create(()=>{
				StartCoroutine(loadItem());
			},0.15f);

		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			Timer.cancle(loadTimeIndex);
			StopCoroutine("loadItem");
			FrameWork.Core.EventManager.removeAction(EventID.FTOUCH_TOUCH_UP, OnFingerUp);
			FrameWork.Core.EventManager.removeAction(EventID.FTOUCH_LONG_PRESS, OnLongPress);
			FrameWork.Core.EventManager.removeAction(EventID.FTOUCH_TOUCH_DOWN, OnTouch);
			if(GameConfig.sharesdk!=null){
				GameConfig.sharesdk.shareHandler -= this.shareHanlder;
			}
		}



		private void initView(){
			infoPage.SetActive(false);
			initProcess();

		}

		private void initEvent(){
			onEvent(E_Cmd.refreshTaskUI,refreshAllItem);
			onEvent(E_Cmd.refreshDayTaskUI,initProcess);
			// These are added on a global manager, which is why OnDestroy removes each one.
			FrameWork.Core.EventManager.addAction(EventID.FTOUCH_TOUCH_UP, OnFingerUp);
			FrameWork.Core.EventManager.addAction(EventID.FTOUCH_LONG_PRESS, OnLongPress);
			FrameWork.Core.EventManager.addAction(EventID.FTOUCH_TOUCH_DOWN, OnTouch);
		}

		IEnumerator loadItem(){
			int index = 0;
			// One prefab request is made per frame; createItem appends each result to itemList,
			// which refresh then indexes by position.
			while (index < Controller<DailyTaskCtrl>.Self.Items.Count) {
				Singleton<ResManager>.Self.loadPrefab("Prefab/Items/DailyTaskItem",createItem);
				index++;
				yield return 1;
			}
			refresh();
		}


		private void refresh(){
			for (int i = 0; i < Controller<DailyTaskCtrl>.Self.Items.Count; i++) {
				GameConfigTaskDaySetting conf=GameConfigTaskDaySettings.Get(Controller<DailyTaskCtrl>.Self.Items[i].ID);
				itemList[i].setUI(conf);
			}
			itemList.Sort();
			for(int i=0;i<itemList.Count;i++){
				itemList[i].transform.SetParent(content,false);
			}

			AnimMono animMono=content.Get<AnimMono>();
			animMono.setItems(itemList);
			// The width is fixed at 930 and the height is one row per item plus 10; e.g. 8 rows at
			// deltaY 110 give 890.
			content.Get<RectTransform>().sizeDelta=new Vector2(930,itemList.Count*Mathf.Abs(animMono.deltaY)+10);
			content.Get<RectTransform>().anchoredPosition=Vector2.zero;
		}

		private void initProcess(){
			// Points come only from tasks whose reward was claimed, summing their rewards2.
			int totalReward=0;
			for (int i = 0; i < Controller<DailyTaskCtrl>.Self.Items.Count; i++) {
				UserTaskInfoVo taskConf= Model<UserTaskModel>.Self.getTaskInfo(Controller<DailyTaskCtrl>.Self.Items[i].ID,"day");
				if(taskConf.isGetReward){
					GameConfigTaskDaySetting conf= GameConfigTaskDaySettings.Get(Controller<DailyTaskCtrl>.Self.Items[i].ID);
					totalReward+=conf.rewards2;
				}
			}

			currentRewardNum.text=totalReward.ToString();
			// Up to 120 points the fill is points over 150, so 60 points gives 0.4; above 120 the
			// bar is full.
			if(totalReward<=120){
				processBar.fillAmount=totalReward/150f;
			}else{
				processBar.fillAmount=1f;
			}

			// Copied to a list so the boxes can be matched by position; each entry's ID is
			// compared as a point threshold, in GetAll order.
			List<GameConfigTaskDayRewardSetting> rewardList=new List<GameConfigTaskDayRewardSetting>();
			foreach(var item in GameConfigTaskDayRewardSettings.GetAll()){
				rewardList.Add(item);
			}
			for(int i=0;i<treasureBox.Count;i++){
				// Each box has three states. Below its threshold it is greyed and unclickable.
				// Reached and claimed, it shows open. Reached but unclaimed, it shows closed with
				// an effect, yellow text and an enabled click.
				if(rewardList[i].ID>totalReward){
					treasureBox[i].transform.Find("close").gameObject.SetActive(false);
					treasureBox[i].transform.Find("open").gameObject.SetActive(false);
					treasureBox[i].transform.Find("disable").gameObject.SetActive(true);
					treasureBox[i].transform.Find("FX_xianshoukuanghuan").gameObject.SetActive(false);
					treasureBox[i].transform.Find("Text").Get<Text>().color=Color.white;
					treasureBox[i].GetComponent<ClickEvent>().enabled=false;
				}else if(Model<UserTaskModel>.Self.isFinishDayActivityReward(rewardList[i].ID)){
					treasureBox[i].transform.Find("close").gameObject.SetActive(false);
					treasureBox[i].transform.Find("open").gameObject.SetActive(true);
					treasureBox[i].transform.Find("disable").gameObject.SetActive(false);
					treasureBox[i].transform.Find("FX_xianshoukuanghuan").gameObject.SetActive(false);
					treasureBox[i].transform.Find("Text").Get<Text>().color=Color.white;
					treasureBox[i].GetComponent<ClickEvent>().enabled=false;
				}else{
					treasureBox[i].transform.Find("close").gameObject.SetActive(true);
					treasureBox[i].transform.Find("open").gameObject.SetActive(false);
					treasureBox[i].transform.Find("disable").gameObject.SetActive(false);
					treasureBox[i].transform.Find("FX_xianshoukuanghuan").gameObject.SetActive(true);
					treasureBox[i].transform.Find("Text").Get<Text>().color=Color.yellow;
					treasureBox[i].GetComponent<ClickEvent>().enabled=true;
				}

			}
		}

		/// <summary>
		/// Progress changes can move rows, so after each row is refreshed the list is re-sorted and
		/// handed to AnimMono again.
		/// </summary>
		private void refreshAllItem(){
			for (int i = 0; i < itemList.Count; i++) {
				itemList[i].refreshUI();
			}
			itemList.Sort();
			AnimMono animMono=content.Get<AnimMono>();
			animMono.setItems(itemList);
		}

		private void createItem(GameObject o){
			DailyTaskItem dailyTaskItem=o.Get<DailyTaskItem>();
			itemList.Add(dailyTaskItem);
			itemObjList.Add(o);
		}

		private void showRewardInfo(int index){
			// Maps the box index to its threshold key (30, 60, 90, 120), falling back to 30.
			int reward=30;
			switch (index) {
			case 0:
				reward=30;
				break;
			case 1:
				reward=60;
				break;
			case 2:
				reward=90;
				break;
			case 3:
				reward=120;
				break;
			default:
				reward=30;
				break;
			}
			GameConfigTaskDayRewardSetting confReward=GameConfigTaskDayRewardSettings.Get(reward);
			List<long[]> rewardList= Functions.itemStr2IntList(confReward.reward);

			for(int i=0;i<infoItems.Count;i++){
				infoItems[i].SetActive(false);
			}
			int num2Show=0;
			// Rewards beyond the number of info slots are not shown; num2Show counts the visible
			// ones for sizing.
			for(int i=0;i<rewardList.Count;i++){
				if(i<infoItems.Count){
					num2Show++;
					infoItems[i].SetActive(true);
					GameConfigItemBaseSetting item1Conf=GameConfigItemBaseSettings.Get((int)rewardList[i][0]);
					Singleton<GameResManager>.Self.getItemByName(infoItems[i].transform.Find("icon").Get<Image>(),item1Conf.icon);
					Singleton<GameResManager>.Self.getItemFrameByIndex(infoItems[i].Get<Image>(),item1Conf.phase);
					infoItems[i].transform.Find("name").Get<Text>().text=item1Conf.name;
					infoItems[i].transform.Find("num").Get<Text>().text=Functions.convertLongNum2ShortStr(rewardList[i][1],4);
				}
			}
			float deltaX= infoItems[0].Get<RectTransform>().sizeDelta.x;
			// The width fits the visible slots with 40 padding and 12.5 between slots; e.g. 3
			// slots 100 wide give 300+40+25 = 365.
			infoPage.Get<RectTransform>().sizeDelta=new Vector2(deltaX*num2Show+40+(num2Show-1)*12.5f,150);
			// The popup is placed beside the touched box and shifted 20 further right for each
			// slot shown.
			infoPage.transform.localPosition=new Vector3(treasureBox[touchIndex].transform.localPosition.x+170+num2Show*20,treasureBox[touchIndex].transform.localPosition.y+110,treasureBox[touchIndex].transform.localPosition.z);
			infoPage.SetActive(true);
		}

		//点击开始
		private void OnTouch(object obj){
			FingerDownEvent e = obj as FingerDownEvent;

			checkIsTouch(e.Position);
		}
		//长按
		private void OnLongPress(object obj){
			LongPressGesture g = obj as LongPressGesture;
			// The popup is shown only when the preceding touch-down landed on a box.
			if(touchIndex>-1){
				showRewardInfo(touchIndex);

			}
		}

		//触摸结束
		private void OnFingerUp(object obj){
			touchIndex=-1;
			infoPage.SetActive(false);
		}

		//检查触碰点是否在物体上
		private void checkIsTouch(Vector3 pos){
			touchIndex=-1;
			for(int i = 0; i < treasureBox.Count; i++){
				float screenX = 0;
				float screenY = 0;
				float screenX1 = 0;
				float screenY1 = 0;
				// The hit test works in screen space: the box centre is projected with the UI
				// camera and its sizeDelta is used as the rectangle around it. The loop does not
				// stop early, so the last matching box wins.
				Vector3 viewport = Boot.I.uiCamera.WorldToScreenPoint(treasureBox[i].transform.position);
				screenX = viewport.x-treasureBox[i].GetComponent<RectTransform>().sizeDelta.x/2;
				screenX1 = viewport.x+treasureBox[i].GetComponent<RectTransform>().sizeDelta.x/2;
				screenY = viewport.y-treasureBox[i].GetComponent<RectTransform>().sizeDelta.y/2;
				screenY1 = viewport.y+treasureBox[i].GetComponent<RectTransform>().sizeDelta.y/2;
				if(screenX < pos.x && 
					screenX1 > pos.x && screenY < pos.y &&
					screenY1 > pos.y){
					touchIndex=i;
				}
			}

		}

		private void shareHanlder(int reqID, cn.sharesdk.unity3d.ResponseState state, cn.sharesdk.unity3d.PlatformType type, Hashtable result){
			Debug.Log("每日任务分享回调，状态码:"+state+"，类型："+type);


			// Only a successful share is saved; other states are just logged.
			if(state==cn.sharesdk.unity3d.ResponseState.Success){
				Model<UserTaskModel>.Self.saveShare();
			}
		}

	}
}
