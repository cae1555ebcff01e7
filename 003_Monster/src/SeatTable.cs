/*
 * Drives one seat slot: a level label made of a child Image and Text, a seat index, and the same
 * merge hint logic as RetriveColl, shown at this seat while a touch is held. The hint loads
 * asynchronously and _loadEffect marks a pending load; clearTip, run on trigger exit, on
 * REMOVE_MERGE_TIP and on destroy, cancels it.
 */
using UnityEngine;
using System;
using FrameWork;
using FrameWork.Core;
using Monster;
using UnityEngine.UI;

public class SeatTable : MonoBehaviour
{
    GameObject _lvObj;
    Text _lvTxt;
    int index;
    GameObject _effectTip = null;
    bool _loadEffect = false;
    void Awake()
    {
        _lvObj = this.GetChild<Image>().gameObject;
        _lvTxt = this.GetChild<Text>();

        EventManager.addAction(GameEvent.REMOVE_MERGE_TIP, clearTip);
    }
    void OnDestroy()
    {
        clearTip();
        EventManager.removeAction(GameEvent.REMOVE_MERGE_TIP, clearTip);
    }
    public void showLv(bool isShow)
    {
        // Fetched again here in case this is called before Awake has run.
        if (_lvObj == null)
        {
            _lvObj = this.GetChild<Image>().gameObject;
        }
        _lvObj.SetActive(isShow);
    }

    public void setLv(int lv)
    {
        if (_lvTxt == null)
        {
            _lvTxt = this.GetChild<Text>();
        }
        // Setting a level also makes the label visible.
        showLv(true);
        _lvTxt.text = lv.ToString();
    }

    public int Seat
    {
        set
        {
            index = value;
        }
        get
        {
            return index;
        }
    }

    public void createTip()
    {
        if (TouchField.isDown == false)
        {
            return;
        }

        // One hint or pending load at a time.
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
            // Cleared during the load, so the arriving effect is destroyed rather than kept.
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
