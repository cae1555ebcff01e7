/*
 * Times a skill effect object: it may stay hidden for a delay, then shows, and once a finish timer
 * runs out it hides, optionally dispatches a named event and destroys its game object. Start works
 * out the finish time and registers update() with GameSysUpdate under a fresh uuid, so ticking
 * comes from that scheduler, not Unity's Update. Both timers count down in the same tick, which is
 * why the delay is folded into the finish time. hide() unregisters the action, and stopUpdate
 * blocks any later tick.
 */
using UnityEngine;
using FrameWork;
using FrameWork.Core;
namespace Monster.Component
{
    //用于技能的动画到第几秒的时候发送回调
    public class FightSkillEffectComponent : MonoBehaviour
    {
        /// <summary>
        /// Seconds left until finish; -1 means unset, so Start derives it from the delay.
        /// </summary>
        public float triggerFinishAniTime = -1;

        public const float showSeconf = 1f;
        bool stopUpdate = false;

        string uuid = null;

        /// <summary>
        /// Starts true and is not changed in this class, so hide() destroys the game object.
        /// </summary>
        bool isDestroy = true;

        string finishEvent = string.Empty;

        public ParticleSystem ps = null;

        public float delaySecond = showSeconf;
        bool isShow = false;
        bool isNeedCallback = false;
        void Start()
        {
            if (ps != null)
            {
                triggerFinishAniTime = showSeconf;
            }
            else if (triggerFinishAniTime == -1)//没有特效有延时
            {
                // No particle system and no preset time: a 0.5 s delay gives 1 + 0.5 = 1.5 s, so
                // the effect stays visible for 1 s after it appears.
                triggerFinishAniTime = showSeconf + delaySecond;
            }
            else
            {
                triggerFinishAniTime += delaySecond;
            }
            if (delaySecond > 0)
            {
                gameObject.SetActive(false);
            }

            uuid = Functions.createUUid();
            GameSysUpdate.Self.addUpdateAction(uuid, () =>
            {
                update();
            });
        }

        /// <summary>
        /// Setting a positive delay hides the object at once; before Start runs, Start hides it instead.
        /// </summary>
        public float DelaySecond
        {
            set
            {
                delaySecond = value;
                if (delaySecond > 0 && uuid != null)
                {
                    gameObject.SetActive(false);
                }
            }
            get
            {
                return delaySecond;
            }
        }
        void OnDestroy()
        {
            GameSysUpdate.Self.removeUpdateAction(uuid);
        }
        /// <summary>
        /// Resets the finish time to 1 s. If this is called before Start, Start then adds the
        /// delay, e.g. 1 + 0.5 = 1.5 s. An empty event name means nothing is dispatched.
        /// </summary>
        public void setFinishCallback(string _finishEvent = "")
        {
            finishEvent = _finishEvent;
            isNeedCallback = true;
            triggerFinishAniTime = showSeconf;

        }

        public void showNonAniView(string _finishEvent)
        {
            isNeedCallback = true;
            gameObject.SetActive(true);
            finishEvent = _finishEvent;
            triggerFinishAniTime = showSeconf;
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
            GameSysUpdate.Self.removeUpdateAction(uuid);
            if (isDestroy)
            {
                Destroy(this.gameObject);
            }



            stopUpdate = true;
        }

        void update()
        {
            if (stopUpdate)
            {
                return;
            }
            // A delay of 0 goes below zero on the first tick, so the object appears then.
            if (delaySecond >= 0 && !isShow)
            {
                delaySecond -= Time.deltaTime;
                if (delaySecond < 0)
                {
                    isShow = true;
                    gameObject.SetActive(true);
                    Debug.Log("set@@@@@@@@@@@@@@@@");
                }
            }
            triggerFinishAniTime -= Time.deltaTime;
            if (triggerFinishAniTime <= 0)
            {
                if (finishEvent != string.Empty)
                {

                    isNeedCallback = false;
                    gameObject.SetActive(false);
                    EventManager.dispatchMsg(finishEvent);

                    // Cleared before hide() so the event is dispatched once.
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
    }
}
