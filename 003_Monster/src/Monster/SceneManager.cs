/*
 * Switches game scenes. reset subscribes to scene-change and return-to-login commands, which
 * forward to LoadingMgr. loadScene maps a game mode to a scene path, records battle type for
 * battle modes, starts preloading and begins an async load with activation held back. loadFinish
 * raises loadSceneSuccess, after which activeScene shows the loaded scene.
 */
using KEngine;
using FrameWork;

namespace Monster
{
    public class SceneManager : Singleton<SceneManager> 
    {
        public bool loadSceneSuccess = false;
        SceneLoader _loader;

        public SceneManager(){}

        /// <summary>
        /// The handlers exist only after reset has run.
        /// </summary>
        public override void reset()
        {
            onEvent((int)E_Cmd.loadScene,switchScene);
            // The relogin confirm (LOGIN_STATE) and the logout (InitGame) go back to the login scene.
            onEvent((int)E_Cmd.LOGIN_STATE, back2Login);
            onEvent((int)E_Cmd.InitGame, back2Login);
        }

        public void loadScene(E_GameMode mode)
        {
            //先隐藏当前激活场景，然后再加载这个场景
            loadSceneSuccess = false;
            // Example: BattleRed gives "Scene/Battle_ry02.unity". A mode with no case leaves the
            // path as "Scene/".
            string path = "Scene/";
            GameContext.mode = mode;
            switch (mode){
                case E_GameMode.MainCity:
                    path += "MainCity";
                    break;

                //这里判断 不同种类的关卡
                case E_GameMode.Battle:
                    // The chained assignment writes the same type string to both
                    // Battle.COMMON_TYPE and the model's CurrCommonType.
                    Model<MonsterCommonModel>.Self.CurrCommonType=Battle.COMMON_TYPE="MONSTER_TYPE_NORMAL";
                    path += "Battle_cd01";
                    break;
                case E_GameMode.BattleHight:
                    Model<MonsterCommonModel>.Self.CurrCommonType=Battle.COMMON_TYPE="MONSTER_TYPE_HIGHT";
                    path += "Battle_xd03";
                    break;
                case E_GameMode.BattleRed:
                    Model<MonsterCommonModel>.Self.CurrCommonType=Battle.COMMON_TYPE="MONSTER_TYPE_RED";
                    path += "Battle_ry02";
                    break;
                        
                case E_GameMode.Loading:
                    path += "LoginScene";
                    break;
            }
            Controller<PreLoadCtrl>.Self.preloadBattle(mode);
            // activeWhenFinish is set to false right after this call, so the scene stays hidden
            // until activeScene is called.
            _loader = KEngine.SceneLoader.Load(path + ".unity", loadFinish,LoaderMode.Async);
            //LoaderMode.Sync同步加载，为true按loadMode异步加载
            _loader.activeWhenFinish = false;
        }
        public void activeScene()
        {
            // _loader is null until the first loadScene call, so activeScene does nothing before
            // then.
            if(_loader != null) {
                _loader.activeScene();
            }
        }
        private void switchScene(int intParam)
        {
            // The event carries the mode as an int, and it is cast back here.
            E_GameMode mode = ((E_GameMode)intParam);
            
            Singleton<LoadingMgr>.Self.startLoad(mode);
        }

        private void back2Login(int state)
        {
            // The state argument is ignored; every such event restarts from Boot.
            Singleton<LoadingMgr>.Self.startLoad(E_GameMode.Boot);
        }

        private void loadFinish(bool isFinish){
            // isFinish is not checked; any completion callback marks the load as successful.
            loadSceneSuccess = true;
        }

    }
}
