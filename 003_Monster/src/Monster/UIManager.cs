/*
 * Manages which UI windows are open, their drawing order and the side effects of opening and
 * closing them. Non-base windows form a stack in _openList with their instances in _openMap, while
 * _openingList holds an open that is still loading, which blocks further opens. Opening a base
 * window (MainCity or WarField) clears that bookkeeping and resets the sort order. Each newly
 * loaded window gets the next sortingOrder, and a non-dialog window closes the one beneath it only
 * after it has loaded. Closing pops the stack, restores CurWin from the new top or the base
 * window, and triggers per-module events and music changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using KEngine;
using KEngine.UI;
using UnityEngine;
using FrameWork;
using UnityEngine.UI;

using UIResult = SymphonyFrameWork.System.UIResult;

namespace Monster
{

    //----------------------------------------------------------------------------
    public class UIManager : Singleton<UIManager>
    {
        /// <summary>
        /// Starting sortingOrder. Each new non-base window is drawn one step above the last.
        /// </summary>
        const int BASE_ORDER = 10;
        /// <summary>
        /// One config per name in ModuleConfig.AllModules. Names missing from this map are ignored
        /// by openModule.
        /// </summary>
        public Dictionary< string, ModuleConfig > modules;
        /// <summary>
        /// Open tracked windows in opening order; the last entry is the top window that closeModule
        /// closes.
        /// </summary>
        List< string > _openList;
        /// <summary>
        /// Windows whose async open has started but not finished. While it is non-empty, openModule
        /// refuses any other request.
        /// </summary>
        List<string> _openingList;

        /// <summary>
        /// Instance for each name in _openList. addModule and removeModule keep the two in step.
        /// </summary>
        Dictionary< string, GameObject > _openMap;

        string _curWin;
        /// <summary>
        /// Last base window opened. CurWin falls back to it when the stack empties.
        /// </summary>
        string _baseWin;
        GameObject _mainUI; //主界面
        PopWindowView _popWin;   // 全局弹窗
        PopWindowView _popConfirm;
        GameObject _popTip;   // 全局弹窗
        string _msgStr;

        /// <summary>
        /// These snapshots are restored by the CurWin setter, so closed windows' layers are reused.
        /// </summary>
        private int _sortOrder = BASE_ORDER;    // 排序初始值
        private int _mainCityOrder = BASE_ORDER;    // 主城初始值
        private int _entranceOrder = BASE_ORDER+1;  // 其他界面 初始值

        /// <summary>
        /// True while a module-specific music track plays, so closing can switch back to the main
        /// track.
        /// </summary>
        private bool _playOther = false;

        public UIManager()
        {
        }
        /// <summary>
        /// Rebuilds all state and must run before any window is opened. Duplicate names in
        /// AllModules are skipped, because Dictionary.Add would throw.
        /// </summary>
        public override void reset()
        {
            modules = new Dictionary< string, ModuleConfig >();
            _openList = new List<string>();
            _openingList = new List<string>();
            _openMap = new Dictionary< string, GameObject >();
            // "Bag" is not a base window, so the setter leaves the sort order unchanged.
            _baseWin = CurWin = "Bag";
            foreach(string name in ModuleConfig.AllModules)
            {
                if(modules.ContainsKey(name))
                    continue;
                ModuleConfig mc = ModuleConfig.createConf( name );
                modules.Add(name, mc);
            }
            onEvent((int)E_Cmd.openModule, openModule);
            onEvent((int)E_Cmd.closeModule, closeModule);
        }

        public void openModule( string uiName)
        {
            // In the green build, "ResultInfo" is replaced by a confirmation popup. Confirming
            // sends a loadScene request for MainCity.
            if (GameContext.bootConfig.isGreen)//绿色版本不能返回城市
            {
                if(uiName == "ResultInfo")//返回城市的按钮
                {
                    popConfirm("返回主城", "确认要返回主城吗？",(
                        
                     )=> { sendEvent((int)E_Cmd.loadScene, (int)E_GameMode.MainCity); }
                     ,null);
                     return;
                }
            }
            bool isBase = isBaseWin(uiName);
            // clearModule only empties the bookkeeping; it does not close the windows. Reopening
            // the current base window sends only a refresh.
            if(isBase) {  // 打开主界面，先关闭其他界面
                clearModule();
                if( _baseWin == uiName ) {
                    sendEvent((int)E_Cmd.refreshEffect, uiName);
                    return;            // 相同模块直接退出
                }
                _baseWin = uiName;          // 记录上次的模块，除了PopWindow
            }

            // 如果不在配置模块内，直接返回
            if(!modules.ContainsKey(uiName)) {
                return;
            }

            // 如果这个模块之前打开过，不能再打开
            if(cannotOpen(uiName)) {
                return;
            }
            
            // 判断是否已经打开过UI，则不能再重复打开
            if(_openingList.Count > 0) {
                // Only one open may be in flight; a second request is logged and dropped.
                Debug.LogError("存在打开的UI列表" + _openingList.Count + ", 第一个为：" + _openingList[0] + "当前为:" + CurWin);
                return;
            }

            // Base windows are never added to _openingList.
            if(!isBase && !_openingList.Contains(uiName)) {
                _openingList.Add(uiName);   // 战斗界面在退出时不能清缓存，需要记录
            }
            
            // 从配置文件里得到模块
            ModuleConfig mc = modules[uiName];



            // 打开上一个界面的模块，以便将上一个界面隐藏
            string oldName = null;
            // 不是弹窗界面
            if(!mc.isDialog && _openList.Count > 0 && CurWin!="ResultFailed") {
                // The current top window is closed once the new one has loaded. Dialogs stack on
                // top instead, and nothing is replaced while CurWin is "ResultFailed".
                oldName = _openList[_openList.Count - 1];
            }

            openWin(mc.moduleName, oldName);      // 打开新模块
            // This writes the field directly and bypasses the setter, so the sort order is not
            // reset.
            _curWin = uiName;
        }

        public void closeAll()
        {
            // Windows are closed top-down with isAll set, which skips the per-module close events.
            for(int i = _openList.Count - 1; i >= 0; i--) {
                closeWin(_openList[i],true);
            }
            clearModule();
            CurWin = _baseWin;
        }

        /// <summary>
        /// Returns to the state after reset. It closes the given window, forgets the cached PopTip
        /// instance, resets the sort order and music flag, and closes the PopTip window.
        /// </summary>
        public void closeBase(string closeName){
            closeWin(closeName);
            _baseWin = _curWin = "Bag";
            clearModule();
            _popTip = null;
            _sortOrder = BASE_ORDER;
            _playOther = false; 
            KEngine.UI.UIModule.Instance.CloseWindow("PopTip");
        }

        public void popTip(string tip){
            // The text is kept so that openUISuccess can fill it in when PopTip is opened for the
            // first time.
            _msgStr = tip;
            if(_popTip != null){
                _popTip.SetActive(true);
                Text txt = _popTip.F<Text>("bg/tips");
                txt.text = tip;
                Canvas canvas = _popTip.Get<Canvas>();
                // Inside a small game the tip is raised by 200, matching the offset addExtraOrder
                // gives small-game canvases, so it stays on top.
                canvas.sortingOrder = increaseOrder();
                if(isInSmallGame()){
                    canvas.sortingOrder+=200;
                }
                var anim = _popTip.Get<Animator>();
                anim.Play("PopTip", 0, 0);
                return;
            }
            openWin("PopTip", null);
        }
        public void popSystemTip(){
            openWin("SystemTip", null);
        }

        public void popWin( string title, string content, int fontSize = 0){
            if(_popWin != null){
                _popWin.gameObject.SetActive(true);
                _popWin.popWin(title, content, fontSize);
                var canvas = _popWin.Get<Canvas>();
                canvas.sortingOrder = increaseOrder();
                if(isInSmallGame()) {
                    canvas.sortingOrder += 200;
                }
                addModule("PopWindow", _popWin.gameObject);
            }else{
                // The first time, a one-shot handler captures the view when the window opens. It
                // then sets OnOpenEvent to null, which removes every subscriber, not only itself.
                UIModule.OnOpenEvent += delegate(UIController ctrl) {
                    if(null != ctrl) {
                        _popWin = ctrl.Get<PopWindowView>();
                        if(_popWin != null) {
                            _popWin.popWin(title, content, fontSize);
                            UIModule.OnOpenEvent = null;
                        }
                    }
                };
                openWin("PopWindow", null);
            }
            CurWin = "PopWindow";
            NewGameEventManager.DispatchEvent("PAUSE_BATTLE",null);

        }

        public void popConfirm( string title, string content, Action cb, Action closeCb = null, bool hideClose = false){
            if(_popConfirm != null){
                _popConfirm.gameObject.SetActive(true);
                _popConfirm.popWin(title, content, cb, closeCb,hideClose);
                var canvas = _popConfirm.Get<Canvas>();
                // increaseOrder(false) places the confirmation one above the current order without
                // advancing the counter. The small-game +200 is not applied here.
                canvas.sortingOrder = increaseOrder(false);
                addModule("PopCancle", _popConfirm.gameObject);
            }else{
                UIModule.OnOpenEvent += delegate (UIController ctrl)
                {
                    if (null != ctrl)
                    {
                        _popConfirm = ctrl.Get<PopWindowView>();
                        if (_popConfirm != null)
                        {
                            _popConfirm.popWin(title, content, cb, closeCb,hideClose);
                            UIModule.OnOpenEvent = null;
                        }
                    }
                };
                openWin("PopCancle", null);
            }
            CurWin = "PopCancle";
            NewGameEventManager.DispatchEvent("PAUSE_BATTLE", null);

        }
        
        /// <summary>
        /// Example: with _sortOrder at 12, increaseOrder() returns 13 and leaves 13 stored, while
        /// increaseOrder(false) returns 13 and leaves 12.
        /// </summary>
        public int increaseOrder(bool addOrder = true){
            if( addOrder ) {
                ++_sortOrder;
                return _sortOrder;
            }
            return _sortOrder + 1;
        }

        public GameObject getUIObj(string moduleName)
        {
            // Base windows are not kept in _openMap; only the current base window resolves, to
            // _mainUI.
            if(isBaseWin(moduleName)) {        // 主界面
                if(moduleName == _baseWin) {
                    return _mainUI;
                }
                return null;
            }
            if(!_openMap.ContainsKey(moduleName)) {
                return null;
            }
            
            GameObject go = _openMap[moduleName];
            // A destroyed Unity object compares equal to null, so stale entries are purged here
            // and null is returned.
            if( go == null ) {              // 如果设置为空，从模块里移除这个对象
                removeModule(moduleName);
            }
            return go;
        }

        private void addModule(string uiName, GameObject go) {
            // A second registration under the same name is logged and ignored, so _openList holds
            // no duplicates.
            if(_openMap.ContainsKey(uiName)) {
                Debug.LogError("同时打开两次相同的UI " + uiName);
                return;
            }
            _openList.Add(uiName);
            _openMap.Add(uiName, go);
        }

        /// <summary>
        /// All three collections are updated only if the name is in _openMap. A name that is only
        /// in _openingList stays there.
        /// </summary>
        private void removeModule(string uiName) {
            if( _openMap.ContainsKey(uiName) ){
                _openMap.Remove(uiName);
                _openList.Remove(uiName);
                _openingList.Remove(uiName);
            }
        }
        private void clearModule() {
            _openList.Clear();
            _openMap.Clear();
            _openingList.Clear();
        }

        /// <summary>
        /// Returns true when the request is forbidden. A jumpModule request is allowed only from
        /// the listed windows, and commands other than openModule and jumpModule are never blocked.
        /// </summary>
        public bool isForbit(E_Cmd cmd, string uiName) {
            // 跳转模块时，除了指定的模块能直接跳转其他模块
            if(cmd == E_Cmd.jumpModule) {
                if(CurWin == "MainCity" || CurWin == "WarField" || CurWin == "Joy" || CurWin == "Honor" || CurWin=="Lucky" || CurWin == "PatternSelect" || CurWin == "ResultFailed") {
                    return false;
                }
                return true;
            }

            if(cmd != E_Cmd.openModule) {
                return false;
            }

            // 打开主界面不限制
            if(isBaseWin(CurWin)) {
                return false;
            }
            //是否可以打开
            if(CurWin == "Joy") {
                if(uiName == "Fruit1Green" || uiName == "God1Green" || uiName == "YaochiShengyan") {
                    return false;
                }
            }

            if(CurWin == "Honor"){
                if(uiName == "HonorFruit" || uiName == "HonorGod" || uiName == "MagicTree"){
                   return false;
                }
            }

            // 弹窗模块能覆盖
            if(ModuleConfig.canOverLay(uiName, CurWin)) {
                return false;
            }

            // 游戏内模块不能覆盖
            if(ModuleConfig.notOpen(uiName)) {
                // The "not open" popup is shown, but the request is still reported as forbidden.
                popWin("暂未开放", "此功能暂未开放");
                Debug.LogError(uiName + "模块未开放，在开发过程，在ModuleConfig中notOpen函数去除该模块");
            }

            return true;
        }

       public void closeModule(){
            // The top window is checked with LoginPopMgr before it closes. CurWin then becomes the
            // new top, or the base window if the stack is empty, and playMusic(null) may restore
            // the main track.
            int i = _openList.Count;
            if(i > 0) {
                string name = _openList[i - 1];
                Singleton<LoginPopMgr>.Self.checkNext(name);

                closeWin(name);
            }
            i = _openList.Count;

            CurWin = (i == 0 ?_baseWin : _openList[i - 1]);
            playMusic();
        }

        /// <summary>
        /// Same pop as closeModule, without the LoginPopMgr check or music. A non-null uiName does
        /// nothing.
        /// </summary>
        public void closeModule1(string uiName = null){
            if(uiName == null) {
                int i = _openList.Count;
                if(i > 0) {
                    closeWin(_openList[i - 1]);
                }
                i = _openList.Count;
                CurWin = (i == 0 ? _baseWin : _openList[i - 1]);
            }
        }
        public bool isUIOpen( string uiName){
			bool isOpen=(getUIObj(uiName) != null);
			
			return isOpen;
        }

        public string getCurrentModule(){
            // In WarField or during a battle, the game mode's name is reported instead of the
            // window name.
            if(CurWin == "WarField" || GameContext.inBattle()){
                return GameContext.mode.ToString();
            }
            return CurWin;
        }

        public bool isInSmallGame() {
            foreach(var win in _openList) {
                // True if any tracked window is a small game. Callers use this to add 200 to
                // sortingOrder.
                if(win == "Fruit1Green" || win == "God1Green" || win == "YaochiShengyan" ||
                    win == "Fruit3Green" || win == "HonorFruit" || win == "HonorGod"  || win == "MagicTree" ||
                    win == "Fruit4Green" || win == "Fruit5Green") {
                    return true;
                }
            }
            return false;
        }

        public bool isAllClose() {
            if(isBaseWin(CurWin)) {
                return true;
            }
            if(_openList.Count <= 0) {
                return true;
            }

            // getUIObj is called for its side effect of purging destroyed windows. The remaining
            // count then shows whether any are still open.
            for(int i = _openList.Count - 1; i >= 0; i--) {
                string winName = _openList[i];
                getUIObj(winName);
            }

            return _openList.Count <= 0;
        }

        #region 逻辑
        private void openWin(string uiName, string oldName) {
            
            // While a base window is current, rewards are cleared unless ResultReward is opening,
            // and the current order is saved for the CurWin setter to restore.
            if(isBaseWin(CurWin)) {    // 第一个窗口为主界面时，将奖励清理掉
                if(uiName != "ResultReward") {  // 检查玩家是否点击了返回城市按钮，如果点击了返回城市按钮，不清除掉奖励缓存
                    Model<BagModel>.Self.clearRewards();
                }
                _mainCityOrder = _sortOrder;
            }
            if(CurWin == "Joy" || CurWin=="Lucky") {
                _entranceOrder = _sortOrder;
            }
		

            if( uiName == "HeroAltar" ){
                sendEvent((int)E_Cmd.openRedDot, 2);
            }else if(uiName == "WarRedPacket") {        // 打开福利的时候，关闭红点
                if(Singleton<GuideMgr>.Self.satisfyRed) {
                    sendEvent((int)E_Cmd.openRedDot, BASE_ORDER);
                }else{
                    sendEvent((int)E_Cmd.openRedDot, 9);   // 9为打开红点
                }
            }

            // An already loaded window is not reopened; only its in-flight flag is cleared. If the
            // async load yields null, the flag is also cleared, so later opens are not blocked.
            GameObject go = getUIObj(uiName);

            if(go == null) {    // 异步读取UI            
                UIModule.Instance.OpenWindow(uiName, delegate(GameObject obj) {
                    if(obj == null) {
                        _openingList.Remove(uiName);
                        return;
                    }
                    openUISuccess(uiName, obj, oldName);
                });
            }else {
                _openingList.Remove(uiName);
            }
        }

        // 指定的界面在不同情况下不能出现
        private bool cannotOpen(string uiName)
        {
            // Returns true for a window already open, for "shangjiashangpin" without the VIP level
            // or items, for JoyD and JoyC when CurWin is not WarField, and for any request while
            // JoyD is current.
            GameObject win = getUIObj(uiName);

            if(win != null) {   // 如果已经打开了此窗口了，直接退出
                return true;
            }
            
            if(uiName == "shangjiashangpin") {    // vip低于指定等级
                if(!Model<PlayerModel>.Self.isVipEnough((int)E_vip.vip7)) {
                    return true;
                }
                if(!Model<BagModel>.Self.isItemEnough()) {
                    return true;
                }
            }
            if(uiName == "JoyD" || uiName == "JoyC"){
                if(CurWin != "WarField") {
                    return true;
                }
            }else if(CurWin == "JoyD" || uiName == "JoyC") {
                return true;
            }
			return false;
     }
        private void closeWin( string uiName, bool isAll = false) {
                // The window is closed and removed from all bookkeeping before any per-module
                // events fire.
                KEngine.UI.UIModule.Instance.CloseWindow(uiName);
            removeModule(uiName);

            // Bulk closes from closeAll stop here and skip the flag, notice, hero and volume
            // updates.
            if(isAll) {
                return;
            }
            // 非一起关闭的界面需要打开新手引导
            if(uiName == "HeroAltar" ){       // 国风祭坛    // 新手引导中需要关闭红点
                sendEvent((int)E_Cmd.openRedDot, 5);
            } else if(uiName == "HappyJoy") {          // 三国乐
                sendEvent((int)E_Cmd.setNewFlag, E_NewFlag.happyJoy, false);
            } else if(uiName == "BreakEgg") {
                sendEvent((int)E_Cmd.setNewFlag, E_NewFlag.breakEgg, false);
            } else if(uiName == "TurnTable") {
                sendEvent((int)E_Cmd.setNewFlag, E_NewFlag.turntable, false);
            } else if(uiName == "GirlGift") {
                sendEvent((int)E_Cmd.setNewFlag, E_NewFlag.girlGift, false);
            } else if(uiName == "HolidaySale") {       // 节日礼包
                sendEvent((int)E_Cmd.setNewFlag, E_NewFlag.holidaySale, false);
            } else if(uiName == "Achievement") {        // 成就
                Boot.I.checkNew(E_NewFlag.achievement);
            } else if(uiName == "RedPacketTask") {          // 任务
                Boot.I.checkNew(E_NewFlag.redTask);
            } else if(uiName == "RedPacketTaskHappy") {     // 三国乐任务
                Boot.I.checkNew(E_NewFlag.redTaskSF);
            } else if(uiName == "DailyTask") {          // 突破时节
                Boot.I.checkNew(E_NewFlag.dailyTask);
            }


            // Closing one of these windows resumes world notices.
            if(uiName == "Fruit1Green" || uiName == "God1Green" || uiName == "YaochiShengyan" ||
                uiName == "PatternSelect" || uiName == "Joy" || uiName == "Fruit3Green" ||
                uiName == "MagicTree" || uiName == "HonorFruit" || uiName == "HonorGod" || uiName == "Honor") {
                Controller<WorldNoticeCtrl>.Self.pauseNotice(false);
            }
            Controller<HeroAltarCtrl>.Self.popChargeHero(uiName);

            Singleton<AudioManager>.Self.ctrlVolume(uiName, true);
        }
        private void openUISuccess( string uiName, GameObject obj, string oldName) {
            Transform bg = obj.transform.Find("bg");
            if(bg){
                // The "bg" child scales from zero to full size over 0.3 s with easeInOutQuad.
                bg.localScale = Vector3.zero;
                obj.SetActive(true);

                Hashtable table = new Hashtable();
                table.Add("x", 1);
                table.Add("y", 1);
                table.Add("z", 1);
                //指定完成该动画所需时间
                table.Add("time", 0.3f);
                table.Add("delay", 0f);
                table.Add("easeType", iTween.EaseType.easeInOutQuad);
                iTween.ScaleTo(bg.gameObject, table);
            }
            Canvas canvas = obj.Get<Canvas>();
            // Base windows always sit at order 0; each other window takes the next order.
            if(isBaseWin(uiName)) {    // 主城层级一定是最底层
                canvas.sortingOrder = 0;
            } else {
                canvas.sortingOrder = increaseOrder();
            }
            if(uiName == "WarField") {// 竞技场打开时，虽然排在主城后面，其他界面打开时还是不能覆盖此界面
                // The counter advances once more without assigning, so the next window skips one
                // order value.
                ++_sortOrder;
            }
            addExtraOrder(canvas);
            _openingList.Remove(uiName);

            // 以下模块不在缓存列表中
            if(uiName != "PopTip" && uiName != "SystemTip" && !isBaseWin(uiName)) {
                // Tips and base windows are not tracked, so closeModule never pops them.
                addModule(uiName, obj);    // 提示UI
            }


            // The previous top window is closed only after the new one has loaded, so the screen
            // is never left empty in between.
            if(oldName != null) {     // 这里oldName就是当前界面
                closeWin(oldName);
            }
            if(uiName == "PopTip") {
                _popTip = obj;
                Text txt = obj.F<Text>("bg/tips");
                txt.text = _msgStr;
                var anim = _popTip.Get<Animator>();
                anim.Play("PopTip", 0, 0);
            }
            if(uiName == "SystemTip") {
                // SystemTip is raised by 1000 to sit above every other window.
                canvas.sortingOrder += 1000;
                Model<SmsModel>.Self.showSystemTip(obj);
            }
            createMask(uiName, obj);
            if(isBaseWin(uiName)) {
                _mainUI = obj;       // 主城UI全局化
                // The base UI survives scene loads and is reused through _mainUI.
                GameObject.DontDestroyOnLoad(obj);      // 切换场景时不销毁掉
            }


            sendEvent((int)E_Cmd.refreshEffect, uiName);
            playMusic(uiName);
        }
        

        // 除了主界面和弹窗界面，为其他界面加背景黑
        private void createMask( string uiName, GameObject obj) {
            // No dimming mask is added to base windows, ItemInfo or the two tip windows.
            if(isBaseWin(uiName) || uiName == "ItemInfo" || uiName == "PopTip" || uiName == "SystemTip") {
                return;
            }
            string path = "Images/Public/bb.png";
            int alpha = 180;            // 背景初始黑透明值
            Singleton<ResManager>.Self.loadSprite(path, delegate (Sprite sp)
            {
                Image img = obj.addCmpt<Image>();
                Color color = img.color;
                // Alpha 180/255 is about 0.71.
                color = new Color(color.r, color.g, color.b, alpha / 255f);
                img.color = color;
                img.sprite = sp;

                int width = Screen.width;
                int height = Screen.height;
                int stWidth = 1280;
                int stHeight = 720;
                // The mask is scaled to cover the screen from a 1280x720 reference. At 2400x1080
                // the aspect is 2.222, so the width becomes floor(720 × 2.222) = 1600 and the mask
                // is 1600x720. At 1024x768 the aspect is 1.333, so the height becomes floor(1280 /
                // 1.333) = 960. A 16:9 screen keeps 1280x720.
                float stAspect = (float)stWidth / (float)stHeight;
                float aspect = (float)width / (float)height;
                if(stAspect < aspect) {
                    stWidth = Mathf.FloorToInt(stHeight * aspect);
                } else if(stAspect > aspect) {
                    stHeight = Mathf.FloorToInt(stWidth / aspect);
                }
                RectTransform rect = img.transform as RectTransform;
                if(rect != null) {
                    rect.sizeDelta = new Vector2(stWidth, stHeight);
                }
            });
        }

        private void addExtraOrder(Canvas canvas) {
            //当打开的是骰子 酿酒 画皮取勺时
            if( isInSmallGame() ) {
                canvas.sortingOrder += 200;
            }
        }

        private bool isBaseWin(string uiName) {
            return (uiName == "MainCity" || uiName == "WarField");
        }

        /// <summary>
        /// Entering a base window, Joy or Lucky resets _sortOrder to the order saved when that
        /// window was current. Windows opened afterwards then reuse the layers of those that
        /// closed.
        /// </summary>
        public string CurWin {
            get { return _curWin; }
            set {
                _curWin = value;
                if(isBaseWin(CurWin)) {
                    _sortOrder = _mainCityOrder;
                }else if(CurWin == "Joy" || CurWin == "Lucky") {
                    _sortOrder = _entranceOrder;
                }
            }
        }
        #endregion


        #region 声音
        /// <summary>
        /// A null uiName restores the main track only when MainCity is current and other music was
        /// playing. Joy, Honor and Fruit3Green switch tracks. Every other case, including null
        /// without other music playing, only adjusts volume for that name.
        /// </summary>
        private void playMusic(string uiName = null) {
            if(uiName == null && _playOther) {    // 关闭
                if(CurWin == "MainCity") {
                    Singleton<AudioManager>.Self.playMusic(E_SoundId.sc_main, true);
                    _playOther = false;
                }
            }else if(uiName == "Joy") {
                Singleton<AudioManager>.Self.playMusic(E_SoundId.sc_youlechang, true);
                _playOther = true;
            }else if(uiName == "Honor") {
                Singleton<AudioManager>.Self.playMusic(E_SoundId.sc_bingong, true);
                _playOther = true;
            }else if(uiName == "Fruit3Green") {
                Singleton<AudioManager>.Self.playMusic(E_SoundId.sc_zhihui, true);
                _playOther = true;
            }else {
                Singleton<AudioManager>.Self.ctrlVolume(uiName, false);
            }
        }
        #endregion


    }
}
