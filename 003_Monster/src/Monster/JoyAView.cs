/*
 * Mission picker. Each JoyAItem cell shows a mission number and disables its click when that
 * number is above the player's common_level. JoyAView fills one page of cells and changes pages on
 * selectMissionPage events. It stores the chosen mission in JoyACtrl through selectMission or the
 * typed field. On enterMission it saves that mission as the common level and requests the scene
 * for the current mode.
 */
using UnityEngine;
using FrameWork;
using System.Collections.Generic;
using Monster;
using UnityEngine.UI;

namespace Monster{
    public class JoyAItem : MonoBehaviour {
        public Text indexText;
        private int _index;
        public int Index {
            get {
                return _index;
            }
            set {
                _index = value;
                indexText.text = _index.ToString();
                // The click carries the mission number, which is what selectMission receives.
                this.Get<ClickEvent>().intParam = _index;
                if (_index > Model<PlayerModel>.Self.Vo.common_level)
                {
                    this.Get<ClickEvent>().Isdisable = true;
                    this.Get<ClickEvent>().enabled = false;
                }
                else
                {
                    this.Get<ClickEvent>().enabled = true;
                    this.Get<ClickEvent>().Isdisable = false;
                }
            }
        }

        public void setUI(int index) {
            Index = index;
            refreshUI();
        }

        public void refreshUI() {
        }
    }

    public class JoyAView : View {
		public Text title;
		public List<GameObject> ItemList;
		public InputField missionField;
        int patternIndex = 5;
        public JoyAView() {
        }

        override protected void Awake() {
            base.Awake();
            Controller<JoyACtrl>.Self.addView(this);
            initEvent();
            initView();
            initList();
        }

        void OnEnable()
        {
            // Re-announces the stored mission each time the panel is shown.
            sendEvent(GameEvent.ACTIVE_TAB, E_Cmd.selectMission, Controller<JoyACtrl>.Self.MissionIndex);
        }

        private void initView(){
			// The mode sets the title and scene number. Any other mode keeps scene 5 and leaves
			// the title unchanged.
			if(Model<MonsterCommonModel>.Self.CurrCommonType == "MONSTER_TYPE_HIGHT"){
				title.text = "爽翻模式";
                patternIndex = 6;
            }else if(Model<MonsterCommonModel>.Self.CurrCommonType == "MONSTER_TYPE_RED"){
				title.text = "奖券模式";
                patternIndex = 5;
            }
			Controller<JoyACtrl>.Self.MissionIndex = Model<PlayerModel>.Self.Vo.common_level;
			// The page is computed with 50 missions per page; for example, level 120 gives
			// 120/50+1 = 3.
			Controller<JoyACtrl>.Self.currentPageIndex = Controller<JoyACtrl>.Self.MissionIndex/50+1;
        }

		private void initList(){
			for(int i = 0;i < ItemList.Count;i++){
                // Cell i on page p with n cells gets (p-1)*n+i+1; for example, page 3 with 50
                // cells shows 101 to 150.
                ItemList[i].Get<JoyAItem>().setUI((Controller<JoyACtrl>.Self.currentPageIndex-1)*ItemList.Count+i+1);
			}
		}

        void initEvent(){
			onEvent((object)E_Cmd.selectMissionPage,changePage);
			onEvent((object)E_Cmd.selectMission,selectMission);
			onEvent((object)E_Cmd.enterMission,enterMission);
        }

        private void enterMission(){
            // The mission is read through getCurrentMissionIndex, so a typed number overrides the
            // selected cell.
            Model<MonsterCommonModel>.Self.saveCommonLevel(Model<MonsterCommonModel>.Self.CurrCommonType, getCurrentMissionIndex());

			sendEvent((object)E_Cmd.loadScene,new object[]{patternIndex});
        }

		public int getCurrentMissionIndex(){
			if(!string.IsNullOrEmpty(missionField.text)){
				// Typed text must be an integer string; the setter then clamps it to
				// 1..common_level.
				Controller<JoyACtrl>.Self.MissionIndex = int.Parse(missionField.text);
            }
			return Controller<JoyACtrl>.Self.MissionIndex;
        }

        void selectMission(int index){
			Controller<JoyACtrl>.Self.MissionIndex = index;
        }

		void changePage(int page){
			// Page 1 means back and any other value means forward. Pages stay within 1..400, and
			// the list is rebuilt even when the page did not change.
			if(page == 1){
				if(Controller<JoyACtrl>.Self.currentPageIndex>1)
				    Controller<JoyACtrl>.Self.currentPageIndex--;
				initList();
			}else{
				if(Controller<JoyACtrl>.Self.currentPageIndex<400)
				    Controller<JoyACtrl>.Self.currentPageIndex++;
				initList();
            }
			// Re-announces the stored mission after every page change.
			sendEvent(GameEvent.ACTIVE_TAB,E_Cmd.selectMission,Controller<JoyACtrl>.Self.MissionIndex);
        }
	}
}
