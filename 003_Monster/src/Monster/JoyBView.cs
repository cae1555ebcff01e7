/*
 * Boss picker with a rate slider. A 0.15 s timer after Start begins a coroutine that loads one
 * JoyBItem prefab for each config in JoyBCtrl.AllBoss. Once all have arrived, refreshView binds
 * them, sorts them by config id, parents them under content and passes them to AnimMono; scrolling
 * stays off until the animation ends. Item buttons add or remove monster ids in JoyBCtrl.bossList,
 * the slider writes JoyBCtrl.tempRate, and keepSelect saves both.
 */
using UnityEngine;
using System.Collections;
using FrameWork;
using UnityEngine.UI;
using Monster;
using System.Collections.Generic;
using AppSettings;
using System;

namespace Monster{
    public class JoyBItem : MonoBehaviour,IComparable {
        public GameObject actBtn;
        public GameObject closeBtn;
        public Image icon;
        public Text nameText;
        public Text descText;
        private int _id;
        private int _monsterId;
        private int _index;

        public JoyBItem() {
        }

        /// <summary>
        /// _index, the sort key, is the config ID, so items end up in config-id order whatever
        /// order their prefabs loaded in.
        /// </summary>
        public void setUI(GameConfigShuangfanHeadSetting conf) {
            _id = conf.ID;
            _index = conf.ID;
            nameText.text = conf.name;
            descText.text = conf.des;
            _monsterId = conf.monster_id;
            var mosterConf = GameConfigMonsterHeadSettings.Get(conf.monster_id);
            Singleton<GameResManager>.Self.getMonsterIconByName(icon, mosterConf.mode_id);
            // The buttons' intParam (1 pick, 0 drop) reaches actBoss.
            actBtn.Get<ClickEvent>().clickAct2 = closeBtn.Get<ClickEvent>().clickAct2 = actBoss;
            // Button state mirrors the shared selection, so a boss picked earlier appears as
            // picked.
            if (Controller<JoyBCtrl>.Self.bossList.Contains(_monsterId)) {
                actBtn.SetActive(false);
                closeBtn.SetActive(true);
            } else {
                actBtn.SetActive(true);
                closeBtn.SetActive(false);
            }
        }

        public void actBoss(int act) {
            if (act == 1) {
                actBtn.SetActive(false);
                closeBtn.SetActive(true);
                // The Contains checks keep bossList free of duplicates and make repeated clicks
                // harmless.
                if (!Controller<JoyBCtrl>.Self.bossList.Contains(_monsterId))
                    Controller<JoyBCtrl>.Self.bossList.Add(_monsterId);
            } else {
                actBtn.SetActive(true);
                closeBtn.SetActive(false);
                if (Controller<JoyBCtrl>.Self.bossList.Contains(_monsterId))
                    Controller<JoyBCtrl>.Self.bossList.Remove(_monsterId);
            }
        }

        /// <summary>
        /// Orders items by _index ascending; obj must be another JoyBItem.
        /// </summary>
        public int CompareTo(object obj) {
            var item = obj as JoyBItem;
            if (_index > item._index) {
                return 1;
            } else if (_index == item._index) {
                return 0;
            } else {
                return -1;
            }
        }
    }

    public class JoyBView : View {
        public Slider rateSlider;
        public Text processText;
        public Text bossRateText;
        public Text normalRateText;
		public ScrollRect scrollRect;
        public Transform content;

        private List<JoyBItem> itemList;
        private int loadTimeIndex;
        private bool isTouch;

        private int _rate;

        public JoyBView() {
        }
		override protected void Awake(){
            base.Awake();
			Controller<JoyBCtrl>.Self.addView(this);
        }
        void Start () {
            itemList = new List<JoyBItem>();
			// The pending rate restarts from the saved rate, so a slider change left unsaved on an
			// earlier visit is dropped.
			Controller<JoyBCtrl>.Self.tempRate = Controller<JoyBCtrl>.Self.Rate;
			// The rate is shown as a whole percent rounded up; for example, 0.333 shows 34.
			processText.text = Mathf.CeilToInt((Controller<JoyBCtrl>.Self.tempRate)*100).ToString();
			rateSlider.value = Controller<JoyBCtrl>.Self.tempRate;

			// The timer id is kept so OnDestroy can cancel a load that has not started yet.
			loadTimeIndex = Timer.create(()=>{StartCoroutine(loadItem());},0.15f);
            initEvent ();
		}

		override protected void OnDestroy(){
            base.OnDestroy();
			Timer.cancle(loadTimeIndex);
			StopCoroutine(loadItem());
		}

		void initEvent(){
			rateSlider.onValueChanged.AddListener(changeRate);
        }

        void changeRate(float val){
			// Only the pending value changes here; it reaches the model when keepSelect runs.
			Controller<JoyBCtrl>.Self.tempRate = val;

			// For example, a slider value of 0.25 shows 25, 25% and 75%.
			int rate = Mathf.CeilToInt(val*100);
			processText.text = rate.ToString();
			bossRateText.text = rate+"%";
			normalRateText.text = (100-rate)+"%";
        }

        private void refreshView() {
            // itemList holds one item per config here because loadItem waits for all of them. Item
            // i is bound to config i, and the sort afterwards reorders the items by id.
            for (int i = 0; i < Controller<JoyBCtrl>.Self.AllBoss.Count; i++) {
				itemList[i].setUI(Controller<JoyBCtrl>.Self.AllBoss[i]);
            }
            itemList.Sort();
			for (int j = 0; j < itemList.Count; j++) {
				// Reparenting in sorted order makes sibling order match the sort. Passing false
				// keeps the prefab's local layout values.
				itemList[j].transform.SetParent(content,false);
            }
			// Scrolling stays off while AnimMono animates; animCallback turns it back on.
			scrollRect.enabled=false;
			var animMono = content.Get<AnimMono>();
			animMono.setItems(itemList);
			animMono.finishCallback = animCallback;
            // Content height is one row step per item plus 10. For example, 12 items with deltaY
            // -100 give 1210, at a width of 940.
            content.Get<RectTransform>().sizeDelta = new Vector2(940, itemList.Count * Mathf.Abs(animMono.deltaY) + 10);
            content.Get<RectTransform>().anchoredPosition = Vector2.zero;
        }

        /// <summary>
        /// Requests one prefab per boss, one per frame, then builds the view once each load has
        /// reached createItem, because refreshView indexes itemList.
        /// </summary>
        IEnumerator loadItem() {
            int index = 0;
            while (index < Controller<JoyBCtrl>.Self.AllBoss.Count) {
				// createItem runs when each load completes and appends items in arrival order.
				Singleton<ResManager>.Self.loadPrefab("Prefab/Items/JoyBItem",createItem);
                index++;
                // Any value that is not a yield instruction waits one frame, so one request goes
                // out per frame.
                yield return 1;
            }
            while (itemList.Count < index) yield return null;
            refreshView();
        }
		void animCallback(){
			scrollRect.enabled = true;
		}

		void createItem(GameObject o){
			JoyBItem item = o.Get<JoyBItem>();
			itemList.Add(item);
		}
	}
}
