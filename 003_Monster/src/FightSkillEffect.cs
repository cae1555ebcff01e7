/*
 * Shows a skill effect after an optional delay, counts down a finish timer on the shared per-frame
 * update list, and then can dispatch a finish event before hiding or destroying its game object.
 * Start works out the timer and registers update() under a new uuid. OnDestroy and hide() remove
 * that registration. setFinishCallback and showNonAniView reset the timer to showSeconf and set
 * the event name that is sent when the timer runs out.
 */
using Monster.Core.Event;
using UnityEngine;

public class FightSkillEffect : MonoBehaviour
{

    /// <summary>
    ///  delaySecond值大于0时，gameobject会隐藏，等到计时结束后才会显示
    /// </summary>
    public float delaySecond = 0;
    public const float showSeconf = 1f;
    /// <summary>
    /// 计时结束后会触发结束处理
    /// </summary>
    public float triggerFinishAniTime = -1f;
    /// <summary>
    /// 粒子系统
    /// </summary>
    public ParticleSystem ps;
    private bool isDestroy = true;
    private string finishEvent = string.Empty;
    private bool isNeedCallback;
    private bool stopUpdate;
    private string uuid;

    // Use this for initialization
    private void Start()
    {
        // With a particle system the timer is fixed at showSeconf and the delay is not added.
        // Otherwise -1 means unset, so a delay of 2 gives 1 + 2 = 3 seconds before finishing, and
        // an explicit timer of 4 with a delay of 2 gives 6.
        if (ps != null)
        {
            triggerFinishAniTime = showSeconf;
        }
        else if (triggerFinishAniTime == -1)
        {
            triggerFinishAniTime = showSeconf + delaySecond;
        }
        else
        {
            triggerFinishAniTime = triggerFinishAniTime + delaySecond;
        }
        // The object stays hidden until update counts delaySecond below zero.
        if (delaySecond > 0)
        {
            this.gameObject.SetActive(false);
        }
        uuid = Monster.Functions.createUUid();
        // The uuid keys this registration, so OnDestroy and hide remove exactly this entry from
        // GameSysUpdate.
        GameSysUpdate.Self.addUpdateAction(uuid, () =>
        {
            update();
        }
        );
    }

    private void OnDestroy()
    {
        if (!string.IsNullOrEmpty(uuid))
        {
            GameSysUpdate.Self.removeUpdateAction(uuid);
        }
    }

    //设置回调事件
    public void setFinishCallback(string _finishEvent = "")
    {
        finishEvent = _finishEvent;
        isNeedCallback = true;
        triggerFinishAniTime = showSeconf;

    }
    
    //处理不需要动画
    public void showNonAniView(string _finishEvent)
    {
        isNeedCallback = true;
        this.gameObject.SetActive(true);
        finishEvent = _finishEvent;
        triggerFinishAniTime = showSeconf;
    }
    //立刻结束
    public void hide()
    {
        if (isNeedCallback)
        {
            isNeedCallback = false;
            this.gameObject.SetActive(false);
        }
        else
        {
            isNeedCallback = false;
            this.gameObject.SetActive(false);
        }
        // The update action is removed before the object is destroyed, so the shared loop stops
        // calling update on this component.
        if (isDestroy)
        {
            GameSysUpdate.Self.removeUpdateAction(uuid);
            GameObject.Destroy(this.gameObject);
        }
        // Keeps update from running again if the object was not destroyed.
        stopUpdate = true;

    }

    private void update()
    {
        if (stopUpdate)
        {
            return;

        }
        // Once delaySecond is negative this branch stops running, so the object is reactivated on
        // one frame only. A delay of 0 still enters once and activates it.
        if (delaySecond >= 0)
        {
            delaySecond -= Time.deltaTime;
            //判断是否显示，暂时这样处理
            if (delaySecond < 0)
            {
                this.gameObject.SetActive(true);
            }
        }
        triggerFinishAniTime -= Time.deltaTime;
        if (triggerFinishAniTime <= 0)
        {
            if (finishEvent != string.Empty)
            {
                isNeedCallback = false;
                this.gameObject.SetActive(false);
                FrameWork.Core.EventManager.dispatchMsg(finishEvent, null);
                // The event name is cleared before hide, so the message is dispatched only once.
                finishEvent = string.Empty;
                hide();
            }
            else
            {
                isNeedCallback = false;
                this.gameObject.SetActive(false);
                hide();
            }
        }
    }

   


}
