/*
 * Runs a reward popup. It counts the reward number up through FlyNumber and plays a vibration
 * pattern chosen by reward type. It then either closes itself when its timer runs out or, with
 * IsAutoClose off, enables a close button after a delay. Both ways of closing send StepIndex with
 * their event before the object is destroyed.
 */
using UnityEngine;
using System.Collections;
using Monster;
using FrameWork;
using UnityEngine.UI;

public class GameEffectComponent : MonoEntity
{
    public Text numText;
    public Button closeBtn;
    public float flyGoldTime = 1.5f;
    private float closeDelayTime = 1;
    private float delayTime = 1.8f;

    private float allEffectTime = 0;

    private E_RewardNextType _stepIndex;
    private bool _isAutoClose = true;

    public bool IsAutoClose
    {
        get { return _isAutoClose; }
        set { _isAutoClose = value; }
    }

    public E_RewardNextType StepIndex
    {
        get { return _stepIndex; }
        set { _stepIndex = value; }
    }

    void Start()
    {
        closeBtn.enabled = false;
        closeBtn.onClick.AddListener(closeSelf);
        setFinishTime();
    }

    void Update()
    {
        allEffectTime = allEffectTime - Time.deltaTime;
        if (_isAutoClose)
        {
            if (allEffectTime <= 0)
            {
                sendEvent(E_Cmd.AUTO_CLOSE_REWARD_EFFECT,StepIndex);
                Destroy(this.gameObject);
            }
        }
        else
        {
            // The timer starts at flyGoldTime + delayTime, 3.3 s by default. The button turns on
            // once the timer reaches delayTime - closeDelayTime (0.8 s), which is 2.5 s after
            // Start.
            if (allEffectTime <= delayTime - closeDelayTime)
            {
                closeBtn.enabled = true;
            }
        }
    }

    public void closeSelf()
    {
        sendEvent(E_Cmd.CLOSE_REWARD_EFFECT, StepIndex);
        Destroy(this.gameObject);
    }

    public void setLayer(int layer)
    {
        Canvas canvas = this.Get<Canvas>();
        canvas.overrideSorting = true;
        canvas.sortingOrder = layer;
        // The close button sorts one below the popup, and the number's Canvas moves to the "Top"
        // sorting layer.
        closeBtn.Get<Canvas>().sortingOrder = layer - 1;
        if (numText)
        {
            numText.Get<Canvas>().sortingLayerName = "Top";
        }
    }

    private void setFinishTime()
    {
        allEffectTime = flyGoldTime + delayTime;
    }

    public void flyGold(long final, E_RewardEffectType type)
    {
        if (type == E_RewardEffectType.none)
        {
            return;
        }
        if (numText != null)
        {
            numText.text = 0.ToString();
            FlyNumber run = numText.addCmpt<FlyNumber>();

            run.flyGold(final, flyGoldTime, numText, gameObject);
        }


        // Turning vibration off still leaves the count-up running, since FlyNumber was attached
        // above.
        if (Controller<SettingCtrl>.Self.offShake || Controller<SettingCtrl>.Self.offBattery)
        {
            return;
        }
        // The coroutines run on Boot.I, so they are not stopped when this popup destroys itself.
        // Normal gives two pulses. zhuanfanle gives two pulses and a long Vibrate(700). Any other
        // type gives three pulses and a long one.
        if (type == E_RewardEffectType.normal)
        {
            Vibration.VibratePattern();
            Boot.I.StartCoroutine(vibrationNext(0.3f,false));

        }
        else if (type == E_RewardEffectType.zhuanfanle)
        {
            Vibration.VibratePattern();
            Boot.I.StartCoroutine(vibrationNext(0.3f, false));
            Boot.I.StartCoroutine(vibrationNext(0.6f, true));

        }
        else
        {
            Vibration.VibratePattern();
            Boot.I.StartCoroutine(vibrationNext(0.3f, false));
            Boot.I.StartCoroutine(vibrationNext(0.6f, false));            
            Boot.I.StartCoroutine(vibrationNext(0.9f, true));
        }
    }

    private IEnumerator vibrationNext(float time,bool isLong)
    {
        yield return new WaitForSeconds(time);
        if (isLong)
        {
            Vibration.Vibrate(700);
        }
        else
        {
            Vibration.VibratePattern();
        }
    }
}
