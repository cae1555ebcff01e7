/*
 * Maps game content to resource paths and hands every load to ResManager.Self, which receives the
 * caller's callback; this class never keeps the loaded objects. Most methods join a fixed folder
 * with a name, an index or a config-table field, then call loadPrefab, or call loadSprite and
 * assign the result to the given Image. Character loaders all go through loadPeopleFab, which
 * parents a shadow under each loaded model and caches the shadow prefab in one static field shared
 * by every caller. Reward and special-card methods first reduce their inputs to an enum value,
 * then map that value to an effect prefab and set up its component once it arrives.
 */
using FrameWork;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
    /// <summary>
    /// Most members are instance methods, but a group near the end is static and calls ResManager
    /// directly, so those work without an instance of this class.
    /// </summary>
    public class GameResManager : Singleton<GameResManager>
    {
        /// <summary>
        /// Static cache of the shadow prefab that loadPeopleFab puts under every character. It
        /// stays null until the first shadow load calls back, and nothing shown clears it.
        /// </summary>
        private static GameObject peopleShadow = null;

        #region  技能 相关
        /// <summary>
        /// These paths are shared by the instance loaders and the static loaders further down, so
        /// both versions of a god effect load the same prefab.
        /// </summary>
        public const string GOD_ITEM_SHARK_LIGHT = "Art/Effect/FX_UI/shenxianzhaohuan/FX_chouzhongbao";
        public const string GOD_ITEM_HIGHT_LIGHT = "Art/Effect/FX_UI/shenxianzhaohuan/FX_zhaohuan";
        public const string GOD_ITEM_FLY_LIGHT = "Art/Effect/FX_UI/shenxianzhaohuan/FX_zhzidan";
        public const string GOD_ITEM_SUPER_TARGET_EFFECT = "Art/Effect/FX_UI/shenxianzhaohuan/FX_zhongjiangbao";
        public const string GOD_ITEM_SUPER_TARGET_TRUN_EFFECT = "Art/Effect/fx_wb/Fx_mrfz_ui_anniu2";

        //攻击自身特效
        public void loadHeroAttackSelfEffect(string self_eff_path, Action<GameObject> act)
        {
            // This loader and the two below it pass the caller's path on unchanged; the caller
            // must supply the full resource path.
            ResManager.Self.loadPrefab(self_eff_path, act);
        }

        //英雄技能特效
        public void loadMonsterSKillSelfEffect(string skill_path, Action<GameObject> act)
        {
            ResManager.Self.loadPrefab(skill_path, act);
        }

        //孵育技能
        public void loadHeroSkill(string skill_path, Action<GameObject> act)
        {
            ResManager.Self.loadPrefab(skill_path, act);
        }

        //怪物死亡时爆炸特效
        public void loadBattleSoulBoom(Action<GameObject> act)
        {
            // The death-effect loaders below each use one fixed path, so every call loads the same
            // prefab and only the callback differs.
            const string boomPath = "Art/Effect/fx_wb/effect/fx_guaiwu_hit_01";
            ResManager.Self.loadPrefab(boomPath, act);
        }

        //怪物死亡时 灵魂 飞向头顶 待机 特效
        public void loadBattleSoulFlyToHead(Action<GameObject> act)
        {
            const string boomPath = "Art/Effect/fx_wb/effect/fx_guaiwu_soul_drop";
            ResManager.Self.loadPrefab(boomPath, act);
        }

        //怪物死亡时 金币 闪光
        public void loadBattleGoldLight(Action<GameObject> cb)
        {
            const string eff = "Art/Effect/FX_UI/Fx_jinbi_shan";
            ResManager.Self.loadPrefab(eff, cb);
        }

        //怪物死亡时 精魄 闪光
        public void loadBattleSOulLight(Action<GameObject> cb)
        {
            const string eff = "Art/Effect/FX_UI/Fx_jingpo_shan";
            ResManager.Self.loadPrefab(eff, cb);
        }

        //怪物死亡时 金币 飞向 金币符号
        public void loadBattleGoldFlyToHead(Action<GameObject> act)
        {
            const string boomPath = "Art/Effect/FX_UI/FX_jinbi_ui";
            ResManager.Self.loadPrefab(boomPath, act);
        }
         
        //特效 咆哮
        public void loadHeroSkillRoar(Action<GameObject> act)
        {
            const string path = "Art/Effect/fx_wb/Fx_jnz_ui";
            ResManager.Self.loadPrefab(path, act);
        }
 

        //怪物死亡  时 特效
        public void loadMonsterDieEff(string path, Action<GameObject> act)
        {
            ResManager.Self.loadPrefab(path, act);
        }

        //技能命中目标
        public void loadSkillTargetEff1(Action<GameObject> act) //眩晕
        {
            const string eff = "Art/Effect/fx_wb/effect/buff/fx_buff_xuanyun";
            ResManager.Self.loadPrefab(eff, act);
        }
        public void loadSkillTargetEff2(Action<GameObject> act)//减速度
        {
            const string eff = "Art/Effect/fx_wb/effect/buff/fx_buff_jiansu";
            ResManager.Self.loadPrefab(eff, act);
        }

        //加载材质球
        public void loadMaterial(string path, Action<Material> act)
        {
            // Same forwarding pattern as the prefab loaders, but the callback receives a Material.
            ResManager.Self.loadMaterial(path, act);
        }
        #endregion

        #region 人物 实体 相关

      
        public void loadHeroFab(int hero_id,Action<GameObject> act)
        {
           
            // Takes the hero's config entry by id and appends its mode field to the hero folder.
            // For example, a mode of "h01" gives "Art/Prefab/Unit_Prefab/Hero_new/h01". Going
            // through loadPeopleFab gives the model a shadow before act sees it.
            var curr = AppSettings.GameConfigHeroSettings.Get(hero_id);
            string path = "Art/Prefab/Unit_Prefab/Hero_new/" + curr.mode;
            loadPeopleFab(path, act);
        }

		//这里用来创建人物 载体 游戏物
	    public void loadPeopleFab(string absPath,Action<GameObject> ac){

            // The shadow is handled inside the model's callback because it needs the loaded object
            // as its parent.
            ResManager.Self.loadPrefab(absPath, (ob) =>
            {
                //人物的影子 为公共
                if (peopleShadow == null)
                {
                    string shedowPath = "Art/Prefab/yinying";
           

                    ResManager.Self.loadPrefab(shedowPath, (shadowObj) =>
                    {
                        // Keeps the prefab itself (not a clone) so later calls can instantiate
                        // from it without reloading.
                        peopleShadow = shadowObj;
                        GameObject shedows = GameObject.Instantiate(peopleShadow);
                        // Assigning transform.parent keeps the world position, so the next two
                        // lines reset local position and scale to pin the shadow to the model's
                        // origin at unit scale.
                        shedows.transform.parent = ob.transform;

                        shedows.transform.localPosition =Vector3.zero;
                        shedows.transform.localScale = Vector3.one;

                    });
                }
                else
                {
                    // Cached path: a new instance from the stored prefab, placed the same way as
                    // in the first-load branch.
                    GameObject shedows = GameObject.Instantiate(peopleShadow);
                    shedows.transform.parent = ob.transform;

                    shedows.transform.localPosition =Vector3.zero;
                    shedows.transform.localScale = Vector3.one;
                }
                // ac is called right after the if-block. On the first-load branch it therefore
                // runs as soon as the shadow has been requested, and the shadow is attached only
                // when that nested callback runs.
                ac(ob);
            });
	    }

        public void loadPeopleShodowFab(Action<GameObject> act)
        {
            // Loads the same shadow prefab that loadPeopleFab uses, but it neither caches nor
            // parents it; the caller gets the prefab directly.
            string shedowPath = "Art/Prefab/yinying";
            
            ResManager.Self.loadPrefab(shedowPath, act);

        }

        //人物 npc

        public void loadNpcFab(int hero_id, Action<GameObject> act)
        {
            // Uses the same hero config table as loadHeroFab but the NPC folder, so one id can
            // resolve to different models in the two folders.
            var curr = AppSettings.GameConfigHeroSettings.Get(hero_id);
            string path = "Art/Prefab/Unit_Prefab/NPC/" + curr.mode;
           loadPeopleFab(path, act);
        }

        //宠物 id
        public void loadPetFab(int pet_id, Action<GameObject> act)
        {
            // Pets read the pet config table and the pet folder, then get the shared shadow
            // through loadPeopleFab.
            var confPet = AppSettings.GameConfigPetSettings.Get(pet_id);
            string path = "Art/Prefab/Unit_Prefab/chongwu/" + confPet.mode;
            loadPeopleFab(path, act);
        }

        //怪物 id
        public void loadMonsterFab(int monster_id, Action<GameObject> act)
        {

            // Monster config exposes the model as mode_id rather than mode; the path is the
            // monster folder plus that value.
            AppSettings.GameConfigMonsterSetting monsterConf = AppSettings.GameConfigMonsterSettings.Get(monster_id);
            string path = "Art/Prefab/Unit_Prefab/yaoguai/" + monsterConf.mode_id;
            loadPeopleFab(path, act);
        }

        #endregion
        #region 水果机 相关

        //水果机中奖 有光效 的 物品条
        public void loadLightItemBOrder(Action<GameObject> cb)
        {
            ResManager.Self.loadPrefab("Art/Effect/FX_UI/shuiguoji/FX_zhongjiangwupin", cb);
        }

        #region 小游戏 滚动关闭的特效 和 数字滚动
        public void loadBattleMiniGameEffectResult(Action<GameObject> cb)
        {
			// Fixed effect for closing the mini-game result; every call loads the same prefab.
			const string eff = "Art/Effect/FX_UI/zhongjianghuode/FX_dazhuantezhuan";
			ResManager.Self.loadPrefab(eff, cb);
        }


        #endregion

        #endregion

        #region 闪现效果
        public void loadFlashEffect(Transform parent,Vector3 pos, Vector3 scale,E_SortDepth sortDepth)
        {
            // Placement happens in the callback, so the effect appears under parent only once the
            // load completes.
            ResManager.Self.loadPrefab("Art/Effect/FX_UI/FX_xianshoukuanghuan", (go) => {
                go.setParent(parent, true);
                go.transform.localPosition = pos;
                go.transform.localScale = scale;

                // Adds a JoyUIDepth and sets its sortDepth so the effect follows the caller's
                // chosen depth rather than any depth the prefab carries.
                go.AddComponent<JoyUIDepth>();
                go.Get<JoyUIDepth>().sortDepth = sortDepth;
                go.name = "effect";
            });
        }
        #endregion

        #region 神明卡 相关

        //神明的 卡片
        public void getGodCardSprite(Image img, string name = "")
        {
            // A null or empty name falls back to "default", so the path is always
            // "Images/GodIcon/default.png" in that case.
            if (string.IsNullOrEmpty(name))
            {
                name = "default";
            }
            string path = "Images/GodIcon/" + name + ".png";
            ResManager.Self.loadSprite(path, (sp) =>
            {
                img.sprite = sp;
            });
        }

        //神明的框框
        public void getGodCardFrame(Image img, string name)
        {

            // Shares the ItemFrame folder with getItemFrameByIndex; this one takes a full file
            // name and the other builds "f_" plus an index.
            string path = "Images/ItemFrame/" + name + ".png";
            ResManager.Self.loadSprite(path, (sp) =>
            {
                img.sprite = sp;
            });
        }
        #endregion

        #region  玩家图标
        public void getPlayerFrameByName(Image img, string name)
        {

            // The sprite is assigned inside the callback, so the Image keeps its old sprite until
            // the load calls back.
            string path = "Images/PlayerFrame/" + name + ".png";
            ResManager.Self.loadSprite(path, (sp) =>
            {
                img.sprite = sp;
            });
        }

        public void getItemFrameByIndex(Image render, int index)
        {
            // The index is not padded. For example, 3 gives "Images/ItemFrame/f_3.png", unlike the
            // zero-padded fruit ids.
            string path = "Images/ItemFrame/f_" + index + ".png";
            ResManager.Self.loadSprite(path, (sp) =>
            {
                render.sprite = sp;
            });
        }
        #endregion

        #region 邀请有礼物品框
        public void getItemByName(Image img, string name, Action callBack = null, bool isFang = false,
            bool isYuan = false)
        {
            string rs = string.Empty;
            // The suffixes are appended in a fixed order: "_yuan" first, then "_fang". With both
            // flags set, name "a" becomes "Images/Items/a_yuan_fang.png"; with neither set, it is
            // "a.png".
            rs = isYuan ? "_yuan" : string.Empty;
            rs += isFang ? "_fang" : string.Empty;
            string path = "Images/Items/" + name + rs + ".png";
            ResManager.Self.loadSprite(path, (sp) =>
            {
                img.sprite = sp;

                // callBack runs only after the sprite is assigned, so callers can rely on
                // img.sprite being set when it fires.
                if (callBack != null)
                {
                    callBack();
                }
            });
        }
        #endregion

        #region 水果机水果物品
        //水果机
        public void getFruitItemById(Image img, int id, Action callBack = null)
        {
            // Pads ids below 10 with one zero. For example, 7 gives "07" and so "friut_07.png",
            // while 10 and 12 stay "10" and "12".
            string rs = (id > 9) ? id + string.Empty : "0" + id;
            string path = "Images/FruitItem/friut_" + rs + ".png";
            ResManager.Self.loadSprite(path, (sp) =>
            {
                img.sprite = sp;

                if (callBack != null)
                {
                    callBack();
                }
            });
        }
        #endregion

        #region VIP图标
        public void getVipIconById(Image img, string name, Action callBack = null)
        {
            // The name is prefixed with "v". For example, "3" gives "Images/vip/v3.png".
            string path = "Images/vip/v" + name + ".png";
            ResManager.Self.loadSprite(path, (sp) =>
            {
                img.sprite = sp;

                if (callBack != null)
                {
                    callBack();
                }
            });
        }
        #endregion

        #region 图标 相关
        //英雄
        public void getHeroIconByName(Image img, string hero)
        {

            // Takes the icon file name directly; getHeroIconByID below reaches the same folder
            // through the hero config instead.
            string path = "Images/HeroIcon/" + hero + ".png";
            ResManager.Self.loadSprite(path, (sp) =>
            {
                img.sprite = sp;
            });
        }

        public void getHeroIconByID(Image img, int hero_id)
        {
            // Reads the icon field of the hero config, so the file name comes from the table, not
            // from the id.
            var tmp_name = AppSettings.GameConfigHeroSettings.Get(hero_id).icon;
            string path = "Images/HeroIcon/" + tmp_name + ".png";
            ResManager.Self.loadSprite(path, (sp) =>
            {
                img.sprite = sp;
            });
        }

        public void getHeroImgById(Image img, int hero_id)
        {
            var tmp_name = AppSettings.GameConfigHeroSettings.Get(hero_id).icon;
            // Uses the same icon field as getHeroIconByID, but a different folder and an "_img"
            // suffix. For example, icon "h01" gives "Images/HeroImg/h01_img.png".
            string path = "Images/HeroImg/" + tmp_name + "_img.png";
            ResManager.Self.loadSprite(path, (sp) =>
            {
                img.sprite = sp;
            });
        }

        //装备
        public void getEquipIconByName(Image img, string name)
        {

            string path = "Images/EquipIcon/" + name + ".png";
            ResManager.Self.loadSprite(path, (sp) =>
            {
                img.sprite = sp;
            });
        }

        //技能
        public void getSkillIconByName(Image img, string name)
        {

            string path = "Images/SkillIcon/" + name + ".png";
            ResManager.Self.loadSprite(path, (sp) =>
            {
                img.sprite = sp;
            });
        }

        //宠物
        public void getPetIconByName(Image img, string name)
        {

            string path = "Images/PetIcon/" + name + ".png";
            ResManager.Self.loadSprite(path, (sp) =>
            {
                img.sprite = sp;
            });
        }

        //怪物
        public void getMonsterIconByName(Image img, string name)
        {

            string path = "Images/MonsterIcon/" + name + ".png";
            ResManager.Self.loadSprite(path, (sp) =>
            {
                img.sprite = sp;
            });
        }

        //玩家
        public void getPlayerIconByName(Image img, string name)
        {

            string path = "Images/PlayerIcon/" + name + ".png";
            ResManager.Self.loadSprite(path, (sp) =>
            {
                img.sprite = sp;
            });
        }

        //排名
        public void getRankByIndex(Image img, int index)
        {
            // Path is "rank_" plus the raw index. For example, 1 gives "Images/rank/rank_1.png".
            string path = "Images/rank/rank_" + index + ".png";
            ResManager.Self.loadSprite(path, (sp) =>
            {
                img.sprite = sp;
            });
        }

        public void getGoldRankByIndex(Image img, int index)
        {
            // No separator before the index here. For example, 2 gives
            // "Images/Public/redRank2.png".
            string path = "Images/Public/redRank" + index + ".png";
            ResManager.Self.loadSprite(path, (sp) =>
            {
                img.sprite = sp;
            });
        }
        #endregion

        #region 人参果 相关
        public void getMagicTreeEggByName(Image img, string name)
        {
            // The egg and item loaders differ only in their folder; both use the name as the file
            // name.
            string path = "Images/MagicTreeEgg/" + name + ".png";
            ResManager.Self.loadSprite(path, (sp) =>
            {
                img.sprite = sp;
            });
        }

        public void getMagicTreeItemByName(Image img, string name)
        {
            string path = "Images/MagicTreeItem/" + name + ".png";
            ResManager.Self.loadSprite(path, (sp) =>
            {
                img.sprite = sp;
            });
        }
        #endregion

        #region 瑶池小游戏
        public void getYaochiItemByIndex(Image img, string Index)
        {
            // Index is a string and is used as the whole file name, with no padding.
            string path = "Images/YaochiItem/" + Index + ".png";
            ResManager.Self.loadSprite(path, (sp) =>
            {
                img.sprite = sp;
            });
        }

        public void loadYaochiEffect(Action<GameObject> act)
        {
            const string path = "Art/Effect/fx_wb/effect/Fx_ui_bt_bao";
            ResManager.Self.loadPrefab(path, act);
        }
        //瑶池图块显示
        public void loadYaochiPrefab(int id, Action<GameObject> act)
        {
            // The id is appended with no separator. For example, 4 gives
            // "Art/Prefab/xiaoxiaole/gd4".
            string path = "Art/Prefab/xiaoxiaole/gd" + id;
            ResManager.Self.loadPrefab(path, act);
        }


        #endregion

        #region 新人-红包图片显示
        public void getRedBox(Image img, string name)
        {

            // Loads a sprite from the Lucky folder and assigns it when the callback runs.
            string path = "Images/Lucky/" + name + ".png";
            ResManager.Self.loadSprite(path, (sp) =>
            {
                img.sprite = sp;
            });
        }
        #endregion

        #region 水果机水果物品
        public void loadFruitItemByName(string name, Transform parent, Action<GameObject> act)
        {
			// Path is this folder plus name, so name must be the prefab's file name without
			// extension.
			string parentPath = "Art/Prefab/Fruit1Green/";

            string path = parentPath + name;
            ResManager.Self.loadPrefab(path, act);
        }

        public void scaleFruitItem(GameObject go, float endScale)
        {
            // Starting from zero makes the tween grow the item from nothing up to endScale on all
            // three axes.
            go.transform.localScale = Vector3.zero;
            Hashtable ht = new Hashtable();
            ht.Add("x", endScale);
            ht.Add("y", endScale);
            ht.Add("z", endScale);
            // The tween takes 0.16 seconds with no delay. easeInOutBack overshoots endScale
            // slightly before settling on it.
            ht.Add("time", 0.16f);
            ht.Add("delay", 0f);
            ht.Add("easeType", iTween.EaseType.easeInOutBack);

            iTween.ScaleTo(go, ht);
        }


        public List<int> randomEmptyPos(int min, int max, int maxPosIndex)
        {
            List<int> posList = new List<int>();
            // The int overload of Random.Range excludes max, so count is min to max-1; when min
            // equals max, Unity returns min.
            int count = UnityEngine.Random.Range(min, max);
            int curr;
            for (int i = 0; i < count; i++)
            {
                // Draws a position from 0 to maxPosIndex-1.
                curr = UnityEngine.Random.Range(0, maxPosIndex);

                // A duplicate draw is skipped, not retried, so the list can hold fewer than count
                // entries. For example, count 3 with draws 2, 5, 2 gives [2, 5].
                if (!posList.Contains(curr))
                {
                    posList.Add(curr);
                }
            }
            return posList;
        }
        #endregion

        #region 特殊卡片刷新 以及 小火箭

        public void showRewardEffect(Transform parent,int effectLayer, bool isRewardGold, bool isRewardFree, bool isRewardBet, long rewardGold, int rewardFree, float rewardRate,bool isAutoClose)
        {
            // Gold takes priority: when isRewardGold is set, the free-spin result is handled
            // inside the gold effect rather than by showFreeEffect.
            if (isRewardGold)
            {
                //中奖信息显示


                E_RewardEffectType eType = E_RewardEffectType.zhongjiangle;
                // The checks run in order. isRewardBet wins whatever the rate; otherwise below 1
                // is zhongjiangle, 1 up to below 6 is zhuanfanle, and 6 or more is dazhuantezhuan.
                // For example, 2.5 gives zhuanfanle and 6.0 gives dazhuantezhuan. A NaN rate
                // matches no branch and keeps the initial zhongjiangle.
                if (isRewardBet)
                {
                    eType = E_RewardEffectType.jiangchiyingjia;
                }
                else if (rewardRate < 1f)
                {
                    eType = E_RewardEffectType.zhongjiangle;
                }
                else if (rewardRate >= 1f && rewardRate < 6f)
                {
                    eType = E_RewardEffectType.zhuanfanle;
                }
                else if (rewardRate >= 6f)
                {
                    eType = E_RewardEffectType.dazhuantezhuan;
                }

                loadRewardEffect(eType, (go) =>
                {
                    // Parenting, flags and layer are all set in the callback before flyGold, so
                    // the component is configured before its animation starts.
                    go.setParent(parent, true);
                    var com = go.Get<GameEffectComponent>();
                    com.IsAutoClose = isAutoClose;
                    // StepIndex records that a free-spin step follows the gold; how that step
                    // plays out is up to GameEffectComponent.
                    if (isRewardFree)
                    {
                        //先 奖励金币 后 飞奖杯 
                        com.StepIndex = E_RewardNextType.showFree;
                    }
                    else
                    {
                        com.StepIndex = E_RewardNextType.none;
                    }
                    com.setLayer(effectLayer);
                    //中奖动画
                    //直接飞出金币
                    com.flyGold(rewardGold, eType);
                });
            }
            else
            {
                // This branch is reached only when no gold was won, so isRewardFree alone decides
                // between the free effect and the empty effect.
                if (!isRewardGold && isRewardFree)
                {
                    showFreeEffect(parent, effectLayer, rewardFree, isAutoClose);
                    //直接播放 免费动画 
                }
                else
                {
                    showNoneEffect(parent, effectLayer);
                    //直接显示自动消失动画
                }
            }
        }

        public void showNoneEffect(Transform parent, int effectLayer)
        {
            loadRewardEffect(E_RewardEffectType.none, (go) =>
            {
                go.setParent(parent, true);
                var com = go.Get<GameEffectComponent>();
                // Always auto-closes, whatever the caller's setting, and it flies an amount of 0
                // with the none type.
                com.IsAutoClose = true;
                com.StepIndex = E_RewardNextType.none;
                com.setLayer(effectLayer);
                //中奖动画
                //直接飞出金币
                com.flyGold(0, E_RewardEffectType.none);
            });
        }


        public void showFreeEffect(Transform parent, int effectLayer, int freeCount, bool isAutoClose)
        {
            loadRewardEffect(E_RewardEffectType.mianfeiyaojiang, (go) =>
            {

                go.setParent(parent, true);
                var com = go.Get<GameEffectComponent>();
                // Unlike showNoneEffect, this honours the caller's isAutoClose.
                com.IsAutoClose = isAutoClose;
                com.StepIndex = E_RewardNextType.none;
                com.setLayer(effectLayer);
                //中奖动画
                //直接飞出金币
                com.flyGold(freeCount, E_RewardEffectType.mianfeiyaojiang);
            });
        }

        private void loadRewardEffect(E_RewardEffectType type, Action<GameObject> act)
        {
            // Starts from the zhongjiangle prefab, and the default case uses it too, so any enum
            // value without its own case still loads a valid effect.
            string name = "Fx_ui_sg_jiangli_zjl";
            switch (type)
            {
                case E_RewardEffectType.zhongjiangle:
                     name = "Fx_ui_sg_jiangli_zjl";
                    break;
                case E_RewardEffectType.zhuanfanle:
                     name = "Fx_ui_sg_jiangli_zfl";
                    break;
                case E_RewardEffectType.dazhuantezhuan:
                    name = "Fx_ui_sg_jiangli_dztz";
                    break;
                case E_RewardEffectType.jiangchiyingjia:
                    name = "Fx_ui_sg_jiangli_jcyj";
                    break;
                case E_RewardEffectType.mianfeiyaojiang:
                    name = "Fx_ui_sg_jiangli_mfyj";
                    break;
                case E_RewardEffectType.none:
                    name = "Fx_ui_sg_jiangli_none";
                    break;
                default:
                    name = "Fx_ui_sg_jiangli_zjl";
                    break;
            }
            // Every reward effect lives directly under fx_wb; only the file name changes with the
            // type.
            string path = "Art/Effect/fx_wb/" + name;
            ResManager.Self.loadPrefab(path, act);
        }

        public void loadBoomEffect(Action<GameObject> act)
        {
			// The fixed-effect loaders in this region all build folder plus name and forward the
			// caller's callback.
			string name = "Fx_ui_ry_daxiangzi";
			string path = "Art/Effect/fx_wb/effect/" + name;
            ResManager.Self.loadPrefab(path, act);
        }
        public void loadUFOTrail(Action<GameObject> act)
        {
            string name = "Fx_ui_tanggrongy_ufo_trail";
            string path = "Art/Effect/fx_wb/" + name;
            ResManager.Self.loadPrefab(path, act);
        }
        public void loadBoomFire(Transform parent, Action<GameObject> act)
        {
            string name = "Fx_ui_tanggrongy_zd_hxing";
			// parent is not applied here; the caller gets the raw object in act and must place it.
			string path = "Art/Effect/fx_wb/" + name;
            ResManager.Self.loadPrefab(path, act);
          }
        public void loadChuizi(Action<GameObject> act)
        {
            string name = "FX_chuizi";
            string path = "Art/Effect/fx_wb/" + name;
            ResManager.Self.loadPrefab(path, act);
        }

        public void loadSmokeEffect(Action<GameObject> act)
        {
            string name = "Fx_ui_ry_dadishu";
			string path = "Art/Effect/fx_wb/" + name;
			ResManager.Self.loadPrefab(path, act);
        }

        public void loadFlyLight(Action<GameObject> act)
        {
			const string eff = "Art/Effect/fx_wb/Fx_ui_bt_tuowei";
			ResManager.Self.loadPrefab(eff, act);
        }

        #endregion


        #region 神明之力 物品光效
        //神明卡片图片 根据 卡片序列
        public void getGodItemByName(Image img, string name)
        {

            string path = "Images/GodIcon/" + name + ".png";
            ResManager.Self.loadSprite(path, (sp) =>
            {
                img.sprite = sp;
            });
        }

        //神明之力 飞向  英雄  的 闪光
        public void loadGodFlyLight(Action<GameObject> act)
        {
            // Same constant as the static getGodFlyLight, so both load the same prefab.
            const string eff = GOD_ITEM_FLY_LIGHT;
            ResManager.Self.loadPrefab(eff, act);
        }

        //神话物品 外边 光效
        public void loadGodItemLight(Action<GameObject> act)
        {
            const string eff = GOD_ITEM_HIGHT_LIGHT;
            ResManager.Self.loadPrefab(eff, act);
        }

        //特殊卡片变回 动画
        public void showGodCardResult(int confId, int sortLayer, Transform parent)
        {
            // yibei is the starting value, so a power with no case (4, for example) shows the x1
            // result. A power of 99999 selects the jiangchi variant.
            E_SpecialCallType eType = E_SpecialCallType.yibei;

            var conf = AppSettings.GameConfigCallBossIconSettings.Get(confId);
            switch (conf.power)
            {
                case 0:
                    eType = E_SpecialCallType.qingling;
                    break;
                case 1:
                    eType = E_SpecialCallType.yibei;
                    break;
                case 2:
                    eType = E_SpecialCallType.liangbei;
                    break;
                case 3:
                    eType = E_SpecialCallType.sanbei;
                    break;
                case 5:
                    eType = E_SpecialCallType.wubei;
                    break;
                case 99999:
                    eType = E_SpecialCallType.jiangchi;
                    break;
            }
            loadSpecialCallResult(eType, (go) =>
            {
                // Local position and scale are reset after parenting, so the result sits at the
                // parent's origin at unit scale.
                go.setParent(parent,true);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                var com = go.Get<SpecialCallResultComponent>();
                com.setLayer(sortLayer);

                // The mask child is optional; when it exists, its Canvas is set to sort one below
                // the effect (sortLayer 10 gives the mask 9), so it draws behind.
                Transform maskTra = go.transform.Find("mask");

                if (maskTra)
                {
                    maskTra.Get<Canvas>().sortingOrder = sortLayer - 1;
                }
            });
        }

        //特殊卡片转换动画
        private void loadSpecialCallResult(E_SpecialCallType type, Action<GameObject> act)
        {
            // Any enum value without a case keeps the x1 prefab name.
            string name = "Fx_ui_bt_tszh_x1";
            switch (type)
            {
                case E_SpecialCallType.yibei:
                    name = "Fx_ui_bt_tszh_x1";
                    break;
                case E_SpecialCallType.liangbei:
                    name = "Fx_ui_bt_tszh_x2";
                    break;
                case E_SpecialCallType.sanbei:
                    name = "Fx_ui_bt_tszh_x3";
                    break;
                case E_SpecialCallType.wubei:
                    name = "Fx_ui_bt_tszh_x5";
                    break;
                case E_SpecialCallType.jiangchi:
                    name = "Fx_ui_bt_tszh_jiangchi";
                    break;
                case E_SpecialCallType.qingling:
                    name = "Fx_ui_bt_tszh_qingling";
                    break;
            }
            string path = "Art/Effect/fx_wb/" + name;
            ResManager.Self.loadPrefab(path, act);
        }

        #endregion

        #region 战斗场景特效部分

        #region 攻击反馈
        //攻击 子弹是特效部分
        public void getAttackEffectFab(Action<GameObject> act, string bulletHurtName = "")
        {
            // The name is passed on as the full path, with no empty check (unlike
            // getBulletHurtFab).
            string path = bulletHurtName;
            ResManager.Self.loadPrefab(path, act);
        }

        public void getBulletHurtFab(Action<GameObject> act, string bulletHurtName = "")
        {
            // An empty name loads nothing, and act is never called, so callers must not wait on it
            // for that case.
            if (bulletHurtName != string.Empty)
            {
                ResManager.Self.loadPrefab(bulletHurtName, act);
            }
        }


        public void createMergeTip(Action<GameObject> cb)
        {
			// Loads one fixed hint effect; each call returns a fresh load through cb.
			const string path = "Art/Effect/FX_wb/effect/boss/fx_hebingtishi";
            ResManager.Self.loadPrefab(path, cb);
        }

        public void getPetMergerEffect(Action<GameObject> act)
        {
			const string path = "Art/Effect/FX_UI/FX_shengcheng";
			ResManager.Self.loadPrefab(path, act);
            // The sound plays as soon as the load is requested, without waiting for the callback;
            // getPetMakeEffect loads the same prefab without a sound.
            GameAudio.PetMerger();
        }

        public void getPetMakeEffect(Action<GameObject> act)
        {
			const string path = "Art/Effect/FX_UI/FX_shengcheng";
			ResManager.Self.loadPrefab(path, act);
        }

        //创造物品拖拽光效
        public void createDragEffect(GameObject pet)
        {
            const string effName = "dragEffect";
            // The early return uses the same name that the loaded effect is given below, so it is
            // keyed to "dragEffect".
            if (pet.H(effName)) return;
            const string path = "Art/Effect/FX_UI/chongwuhecheng/FX_chongwutuowei";
            ResManager.Self.loadPrefab(path, (eff) =>
            {
                // Unity's null check on a destroyed GameObject is true, so if the pet is gone by
                // the time the load completes, the effect is left unparented but still renamed.
                if (pet != null)
                {
                    eff.setParent(pet.transform, true);

                }
                eff.name = effName;
                
            });
        }

        public void getBulletHurtFab(Action<GameObject> act, int type = 0, string bulletHurtName = "")
        {
            // Same empty-name rule as the other overload: nothing is loaded and act is not called.
            if (bulletHurtName != string.Empty)
            {
                ResManager.Self.loadPrefab(bulletHurtName, act);
            }
        }


        //攻击 子弹是特效部分
        public void getBulletFab(Action<GameObject> act, string bulletName = "")
        {
            // A non-empty name is used as the full path; an empty name falls back to the DevBullet
            // prefab, so act is called in both cases.
            if (bulletName != string.Empty)
            {
                ResManager.Self.loadPrefab(bulletName, act);
            }
            else
            {


                string path = string.Empty;
                path = "Art/DevFab/DevBullet";
                ResManager.Self.loadPrefab(path, act);


            }

        }

        //水果机结尾 水果 带光效个
        public void getFruitItemLightFab(Action<GameObject> act)
        {
            // Same path as loadLightItemBOrder, so both load the same highlighted fruit effect.
            const string path = "Art/Effect/FX_UI/shuiguoji/FX_zhongjiangwupin";
            ResManager.Self.loadPrefab(path, act);
        }

        public void getFruitItemSpin(Action<GameObject> act, int index)
        {
            // The index is appended unpadded. For example, 3 gives "fruit_3".
            string path = "Art/Effect/FX_UI/fruitItemAnim/fruit_" + index;
            ResManager.Self.loadPrefab(path, act);
        }

        #endregion

        #region 伤害 治疗 暴击  反伤 数值 反馈
        //受到伤害 提示
        public void getHurtHpFab(Action<GameObject> act)
        {
            // These damage and heal number prefabs sit under Prefab/Battle rather than the Art
            // folders used elsewhere.
            const string path = "Prefab/Battle/AttackHurt";
            ResManager.Self.loadPrefab(path, act);
        }


        public void getRevertHpFab(Action<GameObject> act)
        {
            const string path = "Prefab/Battle/AttackRevert";
            ResManager.Self.loadPrefab(path, act);
        }


        //受到高额伤害 提示
        public void getHightHurtHpFab(Action<GameObject> act)
        {
            const string path = "Prefab/Battle/AttackRevert";
            ResManager.Self.loadPrefab(path, act);
        }

        //造成敌方 伤害 提示
        public void getEnemyHurtHpFab(Action<GameObject> act)
        {
            const string path = "Prefab/Battle/AttackEnemyHurt";
            ResManager.Self.loadPrefab(path, act);
        }
        #endregion

        #region 攻击特效
        //镜头镜头击中 效果 特效
        public static void getEffectFX(string path, Action<GameObject> act)
        {
            // Static pass-through: the caller supplies the full path, the same as the instance
            // loaders at the top.
            ResManager.Self.loadPrefab(path, act);
        }
        #endregion
        #endregion

        #region 获取 3d 效果区域内 的

        //获取 给卡片转动用的 射线效果 光芒 ...
        public static void getGodChouZhongBao(Action<GameObject> act)
        {
            // Static counterparts of the god-effect loaders use the shared constants, so instance
            // and static paths stay in step.
            const string path = GOD_ITEM_SHARK_LIGHT;
            ResManager.Self.loadPrefab(path, act);
        }

        //神话物品 外边 光效
        public static void getGodItemLightTurn(Action<GameObject> act)
        {
            const string eff = GOD_ITEM_HIGHT_LIGHT;
            ResManager.Self.loadPrefab(eff, act);
        }

        //神明之力 飞向  英雄  的 闪光
        public static void getGodFlyLight(Action<GameObject> act)
        {
            const string eff = GOD_ITEM_FLY_LIGHT;
            ResManager.Self.loadPrefab(eff, act);
        }


        //获取 中奖的话 特效
        public static void getGodSeatEffect(Action<GameObject> act)
        {
            // Loads the effect named by GOD_ITEM_SUPER_TARGET_EFFECT.
            const string path = GOD_ITEM_SUPER_TARGET_EFFECT;
            ResManager.Self.loadPrefab(path, act);
        }

        #endregion

        #region 暴击 特效

        public static void getAttackLittleGoldDropFab(Action<GameObject> act)
        {
            // The gold-drop loaders differ only by prefab; this one and the multi-drop one below
            // are both static.
            const string path = "Art/Effect/fx_wb/FX_jingbi_diaoluo";
            ResManager.Self.loadPrefab(path, act);

        }

        //中打金币掉落
        public static void getAttackMultiGoldDropFab(Action<GameObject> act)
        {
            const string path = "Art/Effect/fx_wb/FX_jingbi_baodian";
            ResManager.Self.loadPrefab(path, act);

        }
        #endregion

        public static void getAttackHurtAni(Action<GameObject> act)
        {
            // Static loader for a fixed effect under fx_wb; it passes act straight to ResManager.
            const string path = "Art/Effect/fx_wb/FX_jingbi_shouji";
            ResManager.Self.loadPrefab(path, act);
        }
    }
}
