/*
 * Times a battle effect: it stays hidden for delaySecond, then shows itself, and after
 * triggerFinishAniTime it hides, optionally raises a finish event and destroys itself. Start folds
 * in the timings of FightEffectComponents below it so the parent outlasts them. It then registers
 * a per-frame update with GameSysUpdate instead of using Unity's Update. Global pause and resume
 * events freeze the countdown and pause or play the particle systems.
 */
using UnityEngine;
using System;
using System.Linq;
using FrameWork;
using FrameWork.Core;
using UnityEngine.Events;

namespace Monster
{
    public class FightEffectComponent : MonoBehaviour
    {
        private bool isDestroy = true;
        public float delaySecond = 0;
        public const float showSeconf = 1f;
        /// <summary>
        /// Seconds until the effect finishes; -1 means unset, and Start replaces it with a default.
        /// </summary>
        public float triggerFinishAniTime = -1;//触发完成动画时间

        public float TriggerFinishAniTime
        {
            get
            {
                return triggerFinishAniTime;
            }
            set
            {
                triggerFinishAniTime = value;
            }
        }
        private void callPauseGame(object ob)
        {
            isPuse = true;
            foreach (var p in ps)
            {
                if (p != null)
                {
                    p.Pause();
                }
            }
        }

        private void callResumeGame(object ob)
        {
            isPuse = false;
            foreach (var p in ps)
            {
                if (p != null)
                {
                    p.Play();
                }
            }
        }

        void initEvent()
        {
            EventManager.addObjectEvent("TRIGGER_TO_PAUSE_WAR_FUNC", callPauseGame);
            EventManager.addObjectEvent("TRIGGER_TO_CONTINUE_WAR_FUNC", callResumeGame);
        }

        public bool isAutoDestroy = true;

        void Start()
        {
            var childFightEffects = new FightEffectComponent[0];
            childFightEffects = GetComponentsInChildren<FightEffectComponent>();
            // GetComponentsInChildren includes this component, so its own delay plus finish time
            // always gains a second. Example: finish 2 and delay 0.5 give 3.5, and Start adds the
            // delay again for 4.0. A child with finish 4 and delay 0 raises this to 5, or 5.5
            // after the delay.
            float selfCloseTime = triggerFinishAniTime + delaySecond;
            for (int i = 0; i < childFightEffects.Length; i++)
            {
                childFightEffects[i].isAutoDestroy = true;
                if (selfCloseTime <= childFightEffects[i].triggerFinishAniTime + childFightEffects[i].delaySecond)
                {
                    selfCloseTime = childFightEffects[i].triggerFinishAniTime + childFightEffects[i].delaySecond + 1; //延迟一秒出掉
                }
            }
            // With finish -1, delay 0 and no child effects, the sum is 0, and the -1 is kept for
            // the defaults below.
            if (selfCloseTime > 0)
            {
                triggerFinishAniTime = selfCloseTime;
            }

            ps = new ParticleSystem[0];
            ps = GetComponentsInChildren<ParticleSystem>();
            initEvent();
            // The defaults are 1 s with particle systems, otherwise 1 s plus the delay. A set
            // value gets the delay added so it counts from when the effect shows.
            if (ps != null && ps.Count() > 0 && triggerFinishAniTime == -1)
            {
                triggerFinishAniTime = 1;
            }
            else if (triggerFinishAniTime == -1)
            {
                triggerFinishAniTime = 1 + delaySecond;
            }
            else
            {
                triggerFinishAniTime += delaySecond;
            }

            if (delaySecond > 0)
            {
                // update, run by GameSysUpdate rather than this object's Update, activates the
                // object once the delay passes.
                gameObject.SetActive(false);
            }

            uuid = Functions.createUUid();
            GameSysUpdate.Self.addUpdateAction(uuid, () =>
            {
                update();
            });
        }

        public float DelaySecond
        {
            get
            {
                return delaySecond;
            }
            set
            {
                delaySecond = value;
            }
        }

        void OnDestroy()
        {
            GameSysUpdate.Self.removeUpdateAction(uuid);
            EventManager.removeObjectEvent("TRIGGER_TO_PAUSE_WAR_FUNC", callPauseGame);
            EventManager.removeObjectEvent("TRIGGER_TO_CONTINUE_WAR_FUNC", callResumeGame);
        }

        public void setFinishCallback(string _finishEvent = "")
        {
            finishEvent = _finishEvent;
            isNeedCallback = true;
            triggerFinishAniTime = 1f;
        }

        public void showNonAniView(string _finishEvent)
        {
            isNeedCallback = true;
            gameObject.SetActive(true);
            finishEvent = _finishEvent;
            triggerFinishAniTime = 1;
        }

        public void hide()
        {
            if (isNeedCallback)
            {
                isNeedCallback = false;
                gameObject.SetActive(false);
            }
            else
            {
                isNeedCallback = false;
                gameObject.SetActive(false);
            }
            // With the update action removed and stopUpdate set, no further countdown runs. The
            // object is destroyed only when isDestroy and isAutoDestroy are both true.
            GameSysUpdate.Self.removeUpdateAction(uuid);

            if (isDestroy && isAutoDestroy)
            {
                UnityEngine.GameObject.Destroy(gameObject);
            }
            stopUpdate = true;
        }

        bool stopUpdate = false;
        string uuid;
        public ParticleSystem[] ps;
        void update()
        {
            // While paused, neither timer advances.
            if (isPuse)
            {
                return;
            }
            if (stopUpdate)
            {
                return;
            }
            float delta = UnityEngine.Time.deltaTime;
            delaySecond = delaySecond - delta;
            triggerFinishAniTime = triggerFinishAniTime - delta;
            if (delaySecond <= 0 && !isShow)
            {
                // Showing needs delaySecond strictly below zero, and isShow makes it happen once.
                if (delaySecond < 0)
                {
                    isShow = true;
                    gameObject.SetActive(true);
                }

            }
            if (triggerFinishAniTime <= 0)
            {
                // The event goes to both EventManager and NewGameEventManager and is cleared
                // before hide, so it is sent once.
                if (finishEvent != string.Empty)
                {
                    isNeedCallback = false;
                    gameObject.SetActive(false);
                    EventManager.dispatchMsg(finishEvent);

                    NewGameEventManager.DispatchEvent(finishEvent, null);
                    finishEvent = string.Empty;

                    hide();
                }
                else
                {
                    isNeedCallback = false;
                    gameObject.SetActive(false);
                    hide();
                }
            }
        }
        private bool isShow = false;
        private bool isPuse = false;
        private bool isNeedCallback = false;
        private string finishEvent = string.Empty;
    }
}
