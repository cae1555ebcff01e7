/*
 * Counts a Text up to a final amount after a short delay; flyGold sets it up and each Update
 * advances it until the time is spent.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 金额飞涨
/// </summary>
public class FlyNumber : MonoBehaviour
{
    private float _delay;
    private float _duration = -1;
    private float _flyTime;
    private long _finalNum;
    private Text _target;

    public void flyGold(long final,float duration,Text text, GameObject go, float delay = 0.3f)
    {
        _finalNum = final;
        _delay = delay;
        // The total includes the delay: 1.5 s plus 0.3 s gives 1.8 s, and it is never below twice
        // the delay.
        _duration = duration + delay;
        if (duration <= 0)
        {
            Animator anim = go.GetChild<Animator>();
            _duration = anim.getAnimatorLen() - delay;
        }

        if (_duration < 2 * delay)
        {
            _duration = 2 * delay;
        }

        _target = text;
        _flyTime = 0;
    }

    void Update()
    {
        if (_duration > 0 && _target != null)
        {
            if (_flyTime >= _delay)
            {
                // The value is the elapsed share of the whole total: 1000 at 0.9 of 1.8 s shows
                // 500. The last frame caps it to exactly the final amount.
                long gold = (long) (_flyTime / _duration * _finalNum);
                if (gold > _finalNum)
                {
                    gold = _finalNum;
                }

                _target.text = (gold).ToString();
            }

            if (_flyTime >= _duration)
            {
                _duration = -1;
            }
            _flyTime += Time.deltaTime;
        }
    }
}
