/*
 * Shows a merge hint effect at this object's position while a touch is held, and removes it on
 * trigger exit, on REMOVE_MERGE_TIP or on destroy. The effect loads asynchronously, so _loadEffect
 * marks a pending load.
 */
using UnityEngine;
using System;
using FrameWork;
using FrameWork.Core;
using Monster;

public class RetriveColl : MonoBehaviour
{
    bool _loadEffect = false;
    GameObject _effectTip = null;
    /// <summary>
    /// Any REMOVE_MERGE_TIP event clears the hint; the listener is removed in OnDestroy.
    /// </summary>
    void Awake()
    {
        EventManager.addAction(GameEvent.REMOVE_MERGE_TIP, clearTip);
    }

    void OnDestroy()
    {
        clearTip();
        EventManager.removeAction(GameEvent.REMOVE_MERGE_TIP, clearTip);
    }
    public void createTip()
    {
        // Only while a touch is down.
        if(TouchField.isDown == false)
        {
            return;
        }

        // At most one hint or pending load at a time; extra calls return early.
        if (_effectTip != null)
        {
            return;
        }
        if (_loadEffect == true)
        {
            return;
        }
        _loadEffect = true;

        Singleton<GameResManager>.Self.createMergeTip((GameObject eff) => {
            // clearTip ran while loading, so the late effect is destroyed instead of shown.
            if (_loadEffect == false)
            {
                GameObject.Destroy(eff);
                clearTip();
            }
            else
            {
                eff.transform.position = transform.position;
                eff.transform.localScale = Vector3.one;
                _effectTip = eff;
                _loadEffect = false;
            }
        });
    }

    public void clearTip()
    {
        _loadEffect = false;
        if (_effectTip != null)
        {
            UnityEngine.Object.Destroy(_effectTip);
            _effectTip = null;
        }
    }

    void OnTriggerExit(Collider other)
    {
        clearTip();
    }
}
