/*
 * A reward card that flips over to show a configured icon. startTurnAnimator stores a key and
 * loads exactly one of two config rows, a boss-icon row when isSuperGod is true and an honour-icon
 * row otherwise. It then turns the card to y 50 with iTween. When that turn ends,
 * oncompleteAnimator turns it back and changeImage swaps in the icon and frame for whichever row
 * was loaded. resetCard puts the card face down again. The light effects are loaded asynchronously
 * through GameResManager callbacks and attached only when the load returns.
 */
using UnityEngine;
using System.Collections;
using Monster;
using TableConfig;
using UnityEngine.UI;
using AppSettings;
using FrameWork;

public class GodCardItem : BaseGameItem
{
    public GameObject mask;
    public Image icon;
    public bool isReward2;
    protected GameObject effect2;
    /// <summary>
    /// Parents the loaded effect under this card and zeroes its local position at unit scale so it
    /// sits on the card. It stays hidden until showEffect2 runs.
    /// </summary>
    protected void setEffectObj2(GameObject eobj)
    {
        effect2 = eobj;
        JoyUIDepth script = effect2.AddComponent<JoyUIDepth>();
        effect2.transform.SetParent(this.transform);
        effect2.transform.localPosition = Vector3.zero;
        effect2.transform.localScale = Vector3.one;
        script.needIncrease = false;
        effect2.SetActive(false);
    }

    protected void showEffect2()
    {
        if (effect2 != null)
        {
            effect2.SetActive(true);
        }
    }

    /// <summary>
    /// Destroys the effect and clears the reference, so the next showLightEffect2 loads a fresh
    /// object. When nothing is loaded, this does nothing.
    /// </summary>
    protected void hideEffect2()
    {
        if (effect2 != null)
        {
            effect2.SetActive(false);
            GameObject.Destroy(effect2.gameObject);
            effect2 = null;
        }
    }

    public void showLightEffect2()
    {
        GameResManager.getGodChouZhongBao(
            (GameObject obj) =>
            {
                setEffectObj2(obj);
                showEffect2();
            }
        );
    }

    public void showLightEffect()
    {
        GameResManager.getGodItemLightTurn(
            (GameObject obj) =>
            {
                setEffectObj(obj);
                showEffect();
            }
        );
        // Runs right after the first request without waiting for its callback, so the two effects
        // load and appear independently.
        showLightEffect2();
    }

    public void hideLishtEffect()
    {
        hideEffect();
    }

    public void hideLishtEffect2()
    {
        hideEffect2();
    }
    /// <summary>
    /// Exactly one of conf and superConf is non-null after a turn starts, and changeImage branches
    /// on superConf.
    /// </summary>
    GameConfigHonourCallIconSetting conf;
    GameConfigCallBossIconSetting superConf;
    bool isTriggerChange = false;
    int godItemID;
    public int GodItemId
    {
        get
        {
            return godItemID;
        }
    }
    /// <summary>
    /// _time is kept so that the return turn in oncompleteAnimator can run at 80% of the first
    /// turn's duration.
    /// </summary>
    float _delayTIme, _time;

    GameObject flyEffectObj;
    /// <summary>
    /// Sets the same state and starts the same rotation as startTurnAnimator.
    /// </summary>
    public void startTurnAnimatorGod(float time, int spKey, bool isSuperGod = false, float delayTime = 0)
    {
        this.godItemID = spKey;
        this._time = time;
        this._delayTIme = delayTime;
        isTriggerChange = false;
        if (isSuperGod)
        {
            conf = null;
            superConf = GameConfigCallBossIconSettings.Get(spKey);
        }
        else
        {
            superConf = null;
            conf = GameConfigHonourCallIconSettings.Get(spKey);
        }
        // iTween calls oncompleteAnimator by name on this object once the delay and time have
        // passed. For example, with time 0.2 and no delay, the card reaches y 50 after 0.2s and
        // then returns over 0.16s.
        Hashtable rotateA = iTween.Hash("y", 50, "time", time, "delay", delayTime, "oncompletetarget", this.gameObject, "oncomplete", "oncompleteAnimator");
        iTween.RotateTo(this.gameObject, rotateA);
    }

    public void startTurnAnimator(float time, int spKey, bool isSuperGod = false, float delayTime = 0)
    {
        this.godItemID = spKey;
        this._time = time;
        this._delayTIme = delayTime;
        isTriggerChange = false;
        if (isSuperGod)
        {
            conf = null;
            superConf = GameConfigCallBossIconSettings.Get(spKey);
        }
        else
        {
            superConf = null;
            conf = GameConfigHonourCallIconSettings.Get(spKey);
        }
        Hashtable rotateA = iTween.Hash("y", 50, "time", time, "delay", delayTime, "oncompletetarget", this.gameObject, "oncomplete", "oncompleteAnimator");
        iTween.RotateTo(this.gameObject, rotateA);
    }

    /// <summary>
    /// The picture is swapped while the card is edge-on, between the two turns. Boss-icon rows pick
    /// a frame index by ID: 1→5, 2→4, 3→1, 4→2, 5→3, 6→5. Any other ID leaves the current frame
    /// unchanged.
    /// </summary>
    void changeImage()
    {
        if (superConf != null)
        {
            icon.gameObject.SetActive(true);
            GameResManager.Self.getGodCardSprite(icon, superConf.icon);
            if (superConf.ID == 1)
            {
                GameResManager.Self.getItemFrameByIndex(this.GetComponent<Image>(), 5);
            }

            if (superConf.ID == 2)
            {
                GameResManager.Self.getItemFrameByIndex(this.GetComponent<Image>(), 4);
            }

            if (superConf.ID == 3)
            {
                GameResManager.Self.getItemFrameByIndex(this.GetComponent<Image>(), 1);
            }

            if (superConf.ID == 4)
            {
                GameResManager.Self.getItemFrameByIndex(this.GetComponent<Image>(), 2);
            }

            if (superConf.ID == 5)
            {
                GameResManager.Self.getItemFrameByIndex(this.GetComponent<Image>(), 3);
            }
            if (superConf.ID == 6)
            {
                GameResManager.Self.getItemFrameByIndex(this.GetComponent<Image>(), 5);
            }

        }
        else
        {
            icon.gameObject.SetActive(true);
            GameResManager.Self.getGodCardSprite(icon, conf.icon);
            // For honour-icon rows, IDs up to 5 get their own named frame, and every higher ID
            // shares "f_1".
            if (conf.ID <= 5)
            {
                // This default covers ID 1 and any ID of 0 or below.
                string str = "f_4";
                if (conf.ID == 2)
                {
                    str = "f_2";
                }
                if (conf.ID == 3)
                {
                    str = "f_5";
                }
                if (conf.ID == 4)
                {
                    str = "f_6";
                }
                if (conf.ID == 5)
                {
                    str = "f_3";
                }
                GameResManager.Self.getGodCardFrame(this.GetComponent<Image>(), str);
            }
            else
            {
                GameResManager.Self.getGodCardFrame(this.GetComponent<Image>(), "f_1");
            }
        }
        if (mask != null)
        {
            mask.SetActive(false);
        }
    }



    /// <summary>
    /// This is public because iTween invokes it by name.
    /// </summary>
    public void oncompleteAnimator()
    {
        Hashtable rotateA = iTween.Hash("y", 0, "time", _time * 0.8);
        iTween.RotateTo(this.gameObject, rotateA);
        changeImage();
    }

    /// <summary>
    /// The mask is re-enabled and the icon hidden only when mask is assigned. The card background
    /// then differs by isReward2: those cards get frame index 5, as boss IDs 1 and 6 do in
    /// changeImage.
    /// </summary>
    public void resetCard()
    {
        this.transform.rotation = Quaternion.Euler(0, 0, 0);
        if (mask != null)
        {
            mask.SetActive(true);
            if (icon != null)
            {
                icon.gameObject.SetActive(false);
            }
        }
        if (!isReward2)
        {
            GameResManager.Self.getGodCardSprite(this.GetComponent<Image>(), string.Empty);
        }
        else
        {
            GameResManager.Self.getItemFrameByIndex(this.GetComponent<Image>(), 5);
        }


    }
}
