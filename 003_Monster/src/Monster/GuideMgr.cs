/*
 * Runs the first-play tutorial in two tracks: an E_Guide step sequence shown in battle modes and
 * an E_CityGuide sequence shown on the main city screen. initGuide must run first: it restores
 * both steps from GamePlayerPrefs, registers the hide and skip events, and returns whether a modal
 * guide should start. Each step loads a guide prefab by number, attaches it under the GameObject
 * named by the step's config path, then plays its hand animation. Hide events for the current step
 * count repeats; once the configured count is reached, the step advances, is saved locally and is
 * reported to the server.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

namespace Monster
{
    public class GuideMgr : FrameWork.Singleton<GuideMgr>
    {
        public bool satisfyRed;
        /// <summary>
        /// Set when the skip dialog is requested; nothing here clears it.
        /// </summary>
        public bool popWin;
        /// <summary>
        /// End means no step is active: reset returns to it, and IsFinishGuide treats any value at
        /// or past End as finished.
        /// </summary>
        private E_Guide _curGuide = E_Guide.End;
        private bool _displayEnd;

        private E_Guide _lastGuide;    //上一个张开的引导
        private E_Guide _saveGuide;    //服务器存储最后的引导
        /// <summary>
        /// Loaded from the per-step saved count in loadGuide and compared with the config repeatNum
        /// in closeGuide.
        /// </summary>
        private int _repeatNum;     //重复达成次数
        private GameObject _guide;  //_config.path对应的具体的GameObject
        private AppSettings.GameConfigGuideSetting _curSetting;
        private GameObject _maskAll;   //点击生效时候，先把这个收掉
        private bool _modalBattle;      //battle界面需要强制点击

        //战斗界面红点相关
        private Dictionary<E_Guide, int> _guideDict = null;

        /// <summary>
        /// Main-city step. nextCityGuide advances it and saves it under the CityGuide key, while
        /// initGuide and reset may set it directly.
        /// </summary>
        private E_CityGuide _cityGuide;
        /// <summary>
        /// Treasure prefab loaded for the ClickTreasure step, destroyed when the city step
        /// advances.
        /// </summary>
        private GameObject _treasure;
        /// <summary>
        /// 初始化，设置开始节点
        /// </summary>
        public bool initGuide()
        {
            // A saved value equal to the MergePet default is treated as nothing saved, and
            // _saveGuide is left unset.
            int index = GamePlayerPrefs.GetInt("guide", (int)E_Guide.MergePet);
            _cityGuide = (E_CityGuide)GamePlayerPrefs.GetInt("CityGuide", (int)E_CityGuide.ClickTreasure);
            if (index != (int)E_Guide.MergePet)
            {
                _saveGuide = (E_Guide)index;
            }

            // Maps the saved step onto the step to resume.
            getCurrentGuide();

            // The city track runs only while the battle track is still at MergePet. A player with
            // player_reward above 0 skips ClickTreasure and goes straight to GuideRed.
            if (_curGuide != E_Guide.MergePet)
            {
                _cityGuide = E_CityGuide.End;
            }
            else if (FrameWork.Model<PlayerModel>.Self.Vo.player_reward > 0)
            {
                if (_cityGuide == E_CityGuide.ClickTreasure)
                {
                    _cityGuide = E_CityGuide.GuideRed;
                }
            }

            // A finished guide returns before any events are registered, so closeGuide and popSkip
            // never run for that player.
            if (IsFinishGuide)
            {
                return false;
            }

            // Saved repeat counts for each step, keyed by the enum name. loadGuide reads from this
            // dictionary, so every step from MergePet up to End needs an entry.
            _guideDict = new Dictionary<E_Guide, int>();
            for (E_Guide g = E_Guide.MergePet; g < E_Guide.End; g++)
            {
                int num = GamePlayerPrefs.GetInt(g.ToString(), 0);
                _guideDict.Add(g, num);
            }

            _lastGuide = _curGuide;
            onEvent((int)E_Cmd.Guide_Event_Hide, closeGuide);
            onEvent((int)E_FuncType.SKIP, popSkip);

            // The result is true only for a step before BeforeUp while the city track is already
            // at WatchGuide or later; _displayEnd keeps the BeforeModalGuide value for showEnd.
            _displayEnd = BeforeModalGuide;
            if (BeforeModalGuide && _cityGuide < E_CityGuide.WatchGuide)
            {
                return false;
            }

            return BeforeModalGuide;
        }

        //主界面板和街机中的指引
        public void playCityGuide(bool isBattle, Transform parent, bool fromMain = false)
        {
            if (IsFinishGuide)
            {
                return;
            }
            if (_cityGuide == E_CityGuide.End)
            {
                return;
            }

            // GuideBattle is the only city step shown on the battle side. Every other step is
            // shown only outside battle, under MainCity when no parent is given.
            if (_cityGuide == E_CityGuide.GuideBattle)
            {
                //主界面引导
                if (isBattle)
                {
                    loadCityGuide(parent, false);
                }
            }
            else
            {
                if (!isBattle)
                {
                    if (parent == null)
                    {
                        GameObject oCity = UIManager.Self.getUIObj("MainCity");
                        parent = oCity.transform;
                    }
                    loadCityGuide(parent, fromMain);
                }
            }
        }

        //并非所有模块的Uishow都会调这里，目前是battle和全局猫
        public void playGuide(bool isStart)
        {
            // Only the Battle and BattleRed modes show battle-track steps.
            if (GameContext.mode != E_GameMode.Battle && GameContext.mode != E_GameMode.BattleRed)
            {
                return;
            }

            _curSetting = AppSettings.GameConfigGuideSettings.Get((int)_curGuide);

            // With isStart the step loads at once; otherwise it loads after its configured delay,
            // and the listed steps that have a delay are marked modal so IsModal reports true.
            if (isStart)
            {
                loadGuide();
            }
            else
            {
                if (_curGuide == E_Guide.RewardRed)
                {
                    // RewardRed closes all open UIs before it loads.
                    UIManager.Self.closeAll();
                }

                if (_curSetting.delay > 0)
                {
                    if (_curGuide == E_Guide.BuyPet || _curGuide == E_Guide.RetrivePet || _curGuide == E_Guide.UseSkill || _curGuide == E_Guide.OpenRed || _curGuide == E_Guide.RewardRed)
                    {
                        _modalBattle = true;
                    }
                }
                Timer.create(loadGuide, _curSetting.delay);
            }
        }

        //显示文字
        public void showEnd()
        {
            // Shows the end tip at most once after each initGuide.
            if (_displayEnd)
            {
                UIManager.Self.popTip("教学结束，所有按钮都开放点击");
                _displayEnd = false;
            }
        }

        //Battle页创建之前reset掉
        public override void reset()
        {
            // Only in-memory state changes; the saved prefs are kept, so the next initGuide
            // restores progress.
            _curGuide = E_Guide.End;
            _cityGuide = E_CityGuide.ClickTreasure;
            satisfyRed = false;
        }

        //按键插队
        public void skipGuide()
        {
            if (_guide != null)
            {
                GameObject.Destroy(_guide);
            }
            // Setting GetRed and then saving moves to the step after GetRed, or further up to
            // _saveGuide, stores it and tells the server.
            _curGuide = E_Guide.GetRed;
            saveGuide();
            if (UIManager.Self.isAllClose())
            {
                // ALL_CLOSED is broadcast only when no UI is open.
                FrameWork.Core.EventManager.dispatchEvent((int)E_Cmd.ALL_CLOSED);
            }
        }

        //主界面引导下一步，效率改为指针直接取出
        public void nextCityGuide(E_CityGuide guide)
        {
            // A step at or below the current one is ignored, as is any call once the track is at
            // End; otherwise the treasure and guide objects are destroyed and the new step is
            // saved.
            if (guide <= _cityGuide)
            {
                return;
            }

            if (_cityGuide == E_CityGuide.End || _cityGuide == guide)
            {
                return;
            }

            if (_treasure != null)
            {
                GameObject.Destroy(_treasure);
            }

            if (_guide != null)
            {
                GameObject.Destroy(_guide);
            }

            _cityGuide = guide;
            GamePlayerPrefs.SetInt("CityGuide", (int)_cityGuide);
            GamePlayerPrefs.Save();
        }

        private void closeGuide(int closeId)
        {
            E_Guide id = (E_Guide)closeId;
            if (IsFinishGuide)
            {
                return;
            }

            // Hide events for any step other than the current one are ignored.
            if (id == _curGuide)
            {
                _repeatNum++;
                int num = _curSetting.repeatNum;
                // Values above 100 pack a timeout: the hundreds give seconds (see loadGuide) and
                // the remainder gives the repeat count. For example, 305 closes after 3 seconds or
                // after 5 hides.
                if (num > 100)
                {
                    num = num % 100;
                }

                // Until the count is reached, progress is saved for this step and the guide stays.
                if (_repeatNum < num)
                {
                    GamePlayerPrefs.SetInt(_curGuide.ToString(), _repeatNum);
                    return;
                }

                if (_curGuide == E_Guide.OpenHero)
                {
                    GameObject.Destroy(_guide);
                }
                nextGuide();
                // Past End, OpenRed and RewardRed remove the guide object. Otherwise, if the step
                // moved forward, the old guide's children are hidden and ALL_CLOSED is broadcast
                // so the next window can open.
                if (_curGuide >= E_Guide.End || _curGuide == E_Guide.OpenRed || _curGuide == E_Guide.RewardRed)
                {
                    GameObject.Destroy(_guide);
                    if (_curGuide == E_Guide.OpenRed)
                    {
                        FrameWork.Core.EventManager.dispatchEvent((int)E_Cmd.ALL_CLOSED);
                    }
                }
                else if (_curGuide > _lastGuide)
                {
                    //隐藏本身
                    for (int i = 0; i < _guide.transform.childCount; i++)
                    {
                        Transform child = _guide.transform.GetChild(i);
                        child.gameObject.SetActive(false);
                    }

                    //先不开点击区域
                    if (_curGuide != E_Guide.UseSkill && _maskAll != null)
                    {
                        _maskAll.SetActive(true);
                    }
                    //广播下一次弹出
                    FrameWork.Core.EventManager.dispatchEvent((int)E_Cmd.ALL_CLOSED);
                }
            }
        }

        private void saveGuide()
        {
            // Advances one step, then jumps to the server-saved step if that is further ahead; for
            // example, current 2 and saved 5 gives 5.
            _curGuide++;
            //新用户有时进来就没有指引
            while (_curGuide < _saveGuide)
            {
                _curGuide++;
            }

            GamePlayerPrefs.SetInt("guide", (int)_curGuide);
            GamePlayerPrefs.Save();
            // The server receives the index minus 1, and GuideIndex adds the 1 back when it sets
            // _saveGuide.
            FrameWork.HttpClient.request("Index/User/changeGuide", "guide_index", (int)_curGuide - 1);
        }

        private void nextGuide()
        {
            saveGuide();
            if (IsFinishGuide)
            {
                return;
            }

            // RewardRed is not played from here.
            if (_curGuide == E_Guide.RewardRed)
            {
                return;
            }

            playGuide(false);
        }
        

        private void loadGuide()
        {
            // Records the shown step, so closeGuide can tell whether the step advanced.
            _lastGuide = _curGuide;
            // _guideDict is filled by initGuide, so initGuide must have run for an unfinished
            // guide.
            _repeatNum = _guideDict[_curGuide];
            _modalBattle = false;
            // The prefab name uses the step's enum number; value 3 loads guide3.
            string path = "Prefab/Guide/guide" + (int)_curGuide;
            ResManager.Self.loadPrefab(path, showPrefab);
            if (_curSetting.isModal > 0)
            {
                FrameWork.Core.EventManager.dispatchEvent((int)E_Cmd.Guide_Event_NoTouch);
            }

            // For packed values, a timer closes the guide after the hundreds part in seconds. It
            // sends FirstReward, so it only acts when that is the current step.
            if (_curSetting.repeatNum > 100)
            {
                int sec = _curSetting.repeatNum / 100;
                Timer.create(() => {
                    closeGuide((int)E_Guide.FirstReward);
                }, sec);
            }
        }

        //主界面和抓娃娃界面统一接口
        private void loadCityGuide(Transform parent, bool fromMain)
        {
            E_CityGuide guide = _cityGuide;
            if (_cityGuide == E_CityGuide.GuideFruit && fromMain)
            {
                guide = E_CityGuide.GuideRed; //如果不符合，先显示红点
            }

            _curSetting = AppSettings.GameConfigGuideSettings.Get((int)guide);
            // ClickTreasure first loads the treasure prefab into parent, then loads the step's own
            // guide prefab.
            if (guide == E_CityGuide.ClickTreasure)
            {
                string path = "Prefab/Guide/treasure";
                ResManager.Self.loadPrefab(path, (GameObject obj) =>{
                    _treasure = obj;
                    obj.transform.SetParent(parent, false);
                    obj.transform.name = "treasure";
                    obj.Get<RectTransform>().anchoredPosition = new Vector2(0, 0);
                    obj.transform.localScale = Vector3.one;

                    path = "Prefab/Guide/guide" + (int)guide;
                    ResManager.Self.loadPrefab(path, showPrefab);
                });
            }
            else
            {
                string path = "Prefab/Guide/guide" + (int)guide;
                ResManager.Self.loadPrefab(path, showPrefab);
            }
        }

        //位置确定后再显示hand
        private void showPrefab(GameObject guide)
        {
            // A null setting or a failed load does nothing.
            if (_curSetting == null || guide == null)
            {
                return;
            }

            // Only one guide object lives at a time, so the previous one is destroyed.
            if (_guide != null)
            {
                GameObject.Destroy(_guide);
            }
            _guide = guide;
            // Kept hidden until playHand, once its position is final.
            guide.SetActive(false);

            // With no config path the guide is unparented and shown at once. Otherwise waitParent
            // positions it, waiting for the target if it is not yet in the scene.
            if (string.IsNullOrEmpty(_curSetting.path))
            {
                guide.setParent(null, true);
                playHand(guide);
            }
            else
            {
                GameObject parent = GameObject.Find(_curSetting.path);
                if (parent != null)
                {
                    guide.setParent(parent.transform, true);
                }
                Boot.I.StartCoroutine(waitParent(guide, parent));
            }
            guide.Get<RectTransform>().anchoredPosition = new Vector2(0, 0);
            guide.transform.localScale = Vector3.one;

            Text txt = guide.F<Text>("dialog/Text");
            txt.text = _curSetting.tip;

            _maskAll = guide.F("maskAll");
            if (_maskAll != null)
            {
                _maskAll.SetActive(false);
            }

            int posX = _curSetting.skipPosX;
            int posY = _curSetting.skipPosY;
            // A skip button is added only when both offsets are non-zero. If the guide was
            // destroyed before the button loads, the button is destroyed too.
            if (posX != 0 && posY != 0)
            {
                string path = "Prefab/Guide/skipBtn";
                ResManager.Self.loadPrefab(path, (GameObject btn) => {
                    if (guide == null)
                    {
                        GameObject.Destroy(btn);
                    }
                    else
                    {
                        btn.setParent(guide.transform, true);
                        btn.Get<RectTransform>().anchoredPosition = new Vector2(posX, posY);
                    }
                });
            }
        }

        private IEnumerator waitParent(GameObject guide, GameObject parent)
        {
            if (parent != null)
            {
                // Waits one frame for layout. Then, for steps other than MergePet and RetrivePet,
                // moves the guide to the target's parent, keeping the world position it took under
                // the target.
                yield return null;
                if (_curGuide != E_Guide.MergePet && _curGuide != E_Guide.RetrivePet)
                {
                    if (guide == null)
                    {
                        yield break;
                    }
                    guide.transform.SetParent(parent.transform.parent);
                }
                playHand(guide);
                yield break;
            }

            //GameObject找下需要的path
            GameObject go = GameObject.Find(_curSetting.path);
            int index = 0;
            // Polls once per frame for about 100 frames; if the target never appears, the hand
            // still plays wherever the guide is.
            while (go == null)
            {
                yield return null;
                go = GameObject.Find(_curSetting.path);
                if (index++ > 100)
                {
                    break;
                }
            }
            
            if (guide == null)
            {
                yield break;
            }

            if (go != null)
            {
                guide.setParent(go.transform, true);
                guide.Get<RectTransform>().anchoredPosition = new Vector2(0, 0);
                guide.transform.localScale = Vector3.one;
                yield return null;
                if (_curGuide != E_Guide.MergePet && _curGuide != E_Guide.RetrivePet)
                {
                    guide.transform.SetParent(go.transform.parent);
                }
                playHand(guide);
            }
            else
            {
                playHand(guide);
            }
        }

        private void playHand(GameObject guide)
        {
            guide.SetActive(true);
            Animator ac = guide.F<Animator>("hand");
            // Restarts the configured animation state from its beginning on layer 0.
            ac.Play(_curSetting.anim, 0, 0);
        }

        private void getCurrentGuide()
        {
            _curGuide = _saveGuide;
            // Some saved steps resume at a different step: UpHero and SummonHero resume at
            // OpenHero, CloseHero at BuyPet, and GetRed at RewardRed.
            if (_saveGuide == E_Guide.UpHero || _saveGuide == E_Guide.SummonHero)
            {
                _curGuide = E_Guide.OpenHero;
            }
            else if (_saveGuide == E_Guide.CloseHero)
            {
                _curGuide = E_Guide.BuyPet;
            }
            else if (_saveGuide == E_Guide.GetRed)
            {
                _curGuide = E_Guide.RewardRed;
            }
        }

        private void popSkip()
        {
            popWin = true;
            string path = "Prefab/Guide/skipDialog";
            ResManager.Self.loadPrefab(path, (GameObject btn) => {
            });
        }

        public bool EndCityGuide
        {
            get
            {
                return _cityGuide >= E_CityGuide.WatchGuide;
            }
        }

        public bool IsFinishGuide
        {
            get
            {
                // ignoreGuide in the boot config also counts as finished.
                return GameContext.bootConfig.ignoreGuide || !(_curGuide < E_Guide.End);
            }
        }

        public bool BeforeModalGuide
        {
            get
            {
                return !GameContext.bootConfig.ignoreGuide && _curGuide < E_Guide.BeforeUp;
            }
        }

        public bool BeforeSkillGuide
        {
            get
            {
                return !GameContext.bootConfig.ignoreGuide && _curGuide <= E_Guide.OpenRed;
            }
        }

        public bool IsModal
        {
            get
            {
                // RetrivePet is always modal; other steps are modal only when playGuide or the
                // setter marked them.
                return _curGuide == E_Guide.RetrivePet || _modalBattle;
            }
        }

        public int GuideIndex
        {
            set
            {
                // Applies only while no step is active, and stores value plus 1 to undo the minus
                // 1 sent to the server.
                if (_curGuide == E_Guide.End)
                {
                    _saveGuide = (E_Guide)(value + 1);
                }
            }
        }

        public E_Guide CurGuide
        {
            get
            {
                return _curGuide;
            }
        }

        public bool ModalBattle
        {
            set
            {
                _modalBattle = value;
            }
        }

        public bool ClearPopWin
        {
            get
            {
                // True on the early city steps; LoginPopMgr then drops its login pop-ups.
                return _cityGuide == E_CityGuide.GuideRed || _cityGuide == E_CityGuide.GuideFruit || _cityGuide == E_CityGuide.ClickTreasure;
            }
        }
    }
}
