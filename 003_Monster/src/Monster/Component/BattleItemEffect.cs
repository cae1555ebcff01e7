/*
 * Shows timed buff icons for battle items used mid-fight and keeps the matching GameConfig rate
 * fields set while each icon is up. A USE_BATTLE_EFFECT_ITEM action carries an item id string;
 * items 301 to 305 with a skill look up that skill's first effect, whose data_1 and data_2 give
 * the lifetime in milliseconds and a percentage. The matching icon gains that time and takes the
 * first free of four screen slots; FixedUpdate counts it down while the war is not paused and on
 * expiry hides the icon, zeroes its rate and frees its slot. USE_BATTLE_EFFECT_ITEM_FINISh reports
 * the effect id, or 0 when no skill applied.
 */
using System;
using FrameWork;
using FrameWork.Core;
using System.Collections.Generic;
using System.Linq;
using FrameWork.ResKit;
using Monster;
using Monster.FightItemEffect;
using UnityEngine;
using Monster.Component;




namespace Monster.Component{
public class BattleItemEffect  : View {

    public BattleTmpEffIcon effectAtk;
    public BattleTmpEffIcon effectHurt;
    public BattleTmpEffIcon effectHightHurt;
    public BattleTmpEffIcon effectSoul;
    private bool ispause;
    private Dictionary<BattleTmpEffIcon, bool> effDic = new Dictionary<BattleTmpEffIcon, bool> ();
    private List<Vector2> effectSeatList = new List<Vector2> ();
    private Dictionary<int,BattleTmpEffIcon>  feeSeat = new Dictionary<int, BattleTmpEffIcon>();
    private Dictionary<int,float> extItemEffTime = new Dictionary<int, float>();
    /// <summary>
    /// The four slot positions run left to right and are indexed by the keys of feeSeat; each
    /// icon's eff_id ties it to the effect id cases in removeToSeat.
    /// </summary>
    void Awake() {
        extItemEffTime.Clear ();
        effectSeatList.Add (new Vector2 (376f, -195f));
        effectSeatList.Add (new Vector2 (432f, -195f));
        effectSeatList.Add (new Vector2 (487f, -195f));
        effectSeatList.Add (new Vector2 (543f, -195f));
        effectAtk.eff_id = 3010011;
        effectHurt.eff_id = 3020011;
        effectHightHurt.eff_id = 3030011;
        effectSoul.eff_id = 3050011;
        initEvent ();
    }

    void initEvent(){
        EventManager.addAction ("USE_BATTLE_EFFECT_ITEM", useBattleEffectItemAtFight);
        EventManager.addObjectEvent ("TRIGGER_TO_PAUSE_WAR_FUNC", TRIGGER_TO_PAUSE_WAR_FUNC);
        EventManager.addObjectEvent ("TRIGGER_TO_CONTINUE_WAR_FUNC", TRIGGER_TO_CONTINUE_WAR_FUNC);
    }

    /// <summary>
    /// Unregisters the three handlers added in initEvent, so a destroyed view gets no more events.
    /// </summary>
    protected override void OnDestroy(){
        base.OnDestroy ();
        EventManager.removeAction ("USE_BATTLE_EFFECT_ITEM", useBattleEffectItemAtFight);
        EventManager.removeObjectEvent ("TRIGGER_TO_PAUSE_WAR_FUNC", TRIGGER_TO_PAUSE_WAR_FUNC);
        EventManager.removeObjectEvent ("TRIGGER_TO_CONTINUE_WAR_FUNC", TRIGGER_TO_CONTINUE_WAR_FUNC);
    }

    private void TRIGGER_TO_CONTINUE_WAR_FUNC(object ob){
        ispause = false;
    }

    private void TRIGGER_TO_PAUSE_WAR_FUNC(object ob){
        ispause = true;
    }

    void updateEffectStatus() {
        foreach( KeyValuePair<BattleTmpEffIcon,bool> th in effDic)
        {
        }
    }

    void useBattleEffectItemAtFight(object obj){
        // The payload must be a numeric string; a null or non-numeric payload makes int.Parse
        // throw.
        AppSettings.GameConfigItemBaseSetting gameConfigtItemSetting = AppSettings.GameConfigItemBaseSettings.Get( int.Parse((obj as string)));
        int skillId = 0;
        if (gameConfigtItemSetting != null && gameConfigtItemSetting.skill != 0) {
            int	 gameConfigtItemSettingId = gameConfigtItemSetting.ID;
            // Only item ids 301 to 305 map to a skill; any other item, or one whose skill is 0,
            // leaves skillId 0 and reports 0.
            switch (gameConfigtItemSettingId) {
            case 301:
            case 302:
            case 303:
            case 304:
            case 305:
                skillId =AppSettings.GameConfigItemBaseSettings.Get (gameConfigtItemSetting.ID).skill;
                break;
            default:
                skillId = 0;
                break;
            }
        }

        if (skillId > 0) {
            var skillConfigSetting = AppSettings.GameConfigSkillBaseSettings.Get (skillId);
            int effect_str = skillConfigSetting.effect_1;
            AppSettings.GameConfigSkillEffectSetting skillEffect =AppSettings.GameConfigSkillEffectSettings.Get (effect_str);
            float life_time = 0;
            float effect_rate = 0;
            // An empty data_1 leaves both values at zero, so the icon gets no extra time;
            // otherwise data_1 5000 gives 5 s and data_2 20 gives 0.2.
            if (skillEffect.data_1 == string.Empty) {

            } else {
                life_time = float.Parse (skillEffect.data_1)/1000f;
                effect_rate = float.Parse (skillEffect.data_2)/100f;
            }
            switch (effect_str) {
            case 3010011:
                showIcon (effectAtk,life_time);
                // Rates are written as data_2 over 100, e.g. 20 gives 0.2, and last until
                // removeToSeat zeroes them on expiry.
                GameConfig.ExtTempItem_ATTACK_RATE=float.Parse (skillEffect.data_2)/100f;
                break;
            case 3020011:
                showIcon (effectHurt,life_time);
                GameConfig.ExtTempItem_HIGHT_ATTACK_RATE=float.Parse (skillEffect.data_2)/100f;
                break;
            case 3030011:
                showIcon (effectHightHurt,life_time);
                GameConfig.ExtTempItem_HIGHT_ATTACK_HURT_RATE=float.Parse (skillEffect.data_2)/100f;
                break;
            case 3040011:

                break;
            case 3050011:
                GameConfig.ExtTempItem_GET_SOUL_RATE=0f;
                showIcon (effectSoul,life_time);
                break;
            }

            NewGameEventManager.DispatchEvent("USE_BATTLE_EFFECT_ITEM_FINISh", effect_str);
        } else {
            NewGameEventManager.DispatchEvent ("USE_BATTLE_EFFECT_ITEM_FINISh", 0);
        }
    }

    /// <summary>
    /// Repeated use adds time to an icon already shown, so two 5 s uses give 10 s; effDic and the
    /// seat register the icon only once.
    /// </summary>
    void showIcon(BattleTmpEffIcon gob,float time){
        gob.showTime+=time;
        if (!effDic.ContainsKey(gob)) {
            effDic [gob] = true;
        }

        gob.gameObject.SetActive (true);

        addToSeat (gob);
    }

    /// <summary>
    /// Zeroes the GameConfig rate tied to the icon's eff_id, then removes every seat entry holding
    /// this icon so its slot can be reused.
    /// </summary>
    void removeToSeat(BattleTmpEffIcon tmpEffect){
        switch( tmpEffect.eff_id)
        {
        case 3010011:
            GameConfig.ExtTempItem_ATTACK_RATE=0f;
            break;
        case 3020011:
            GameConfig.ExtTempItem_HIGHT_ATTACK_RATE=0f;
            break;
        case 3030011:
            GameConfig.ExtTempItem_HIGHT_ATTACK_HURT_RATE=0f;
            break;
        case 3040011:

            break;
        case 3050011:
            GameConfig.ExtTempItem_GET_SOUL_RATE=0f;
            break;
        }

        int iseatIndex=-1;
        var seatIndexList = new List<int> ();
        foreach (KeyValuePair<int,BattleTmpEffIcon> v in feeSeat) {
            if (v.Value == tmpEffect) {
                iseatIndex = v.Key;
                seatIndexList.Add (v.Key);
            }
        }

        while (seatIndexList.Count() > 0) {
            feeSeat.Remove (seatIndexList[0]);
            seatIndexList.RemoveAt (0);
        }
        return;
    }

    /// <summary>
    /// An icon that already has a seat keeps its slot and position; a new one takes the lowest free
    /// index from 0 to 3 and moves there, and with all four taken it gets no slot and stays where
    /// it is.
    /// </summary>
    void addToSeat(BattleTmpEffIcon tmpEffect){
        int iseatIndex = -1;
        bool isSame = false;
        foreach (KeyValuePair<int,BattleTmpEffIcon> v in feeSeat) {
            if ( feeSeat [v.Key] == tmpEffect) {
                isSame = true;
            }
        }
        if (!isSame) {
            for (int seatIndex = 0; seatIndex < 4; seatIndex ++) {
                if (!feeSeat.ContainsKey (seatIndex)) {
                    iseatIndex = seatIndex;
                    feeSeat.Add (seatIndex, tmpEffect);
                    break;
                } else {
                    continue;
                }
            }
        }
        if (iseatIndex >= 0) {
            tmpEffect.transform.localPosition = new Vector3 (effectSeatList [iseatIndex].x, effectSeatList[iseatIndex].y, 0f);
        }
    }
    /// <summary>
    /// No countdown runs while ispause is set; Time.deltaTime read in FixedUpdate gives the fixed
    /// step. Only one expired icon is handled per tick, because removing from effDic during
    /// enumeration forces leaving the loop at once, so others wait for later ticks.
    /// </summary>
    void FixedUpdate() {
        if (ispause) {
            return;
        }
        foreach (KeyValuePair<BattleTmpEffIcon, bool> Item in effDic) {
            if (Item.Key.showTime > 0) {
                // An icon expires on the first tick after its showTime reaches zero or below.
                Item.Key.showTime -= Time.deltaTime;
            } else {
                Item.Key.gameObject.SetActive (false);
                effDic.Remove (Item.Key);
                removeToSeat (Item.Key);
                break;
            }
        }
    }
}
}
