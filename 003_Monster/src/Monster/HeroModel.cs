/*
 * Computes hero statistics from the owned HeroVo records in BaseVos and from the hero,
 * equipment-part and skill config tables. makeHeroFightData is the central path: it reads a hero's
 * levels, folds the four equipment parts into one HeroEquipExtData through getEquipAtkLvl, and
 * fills in attack, crit chance and crit multiplier from the per-level formulas below.
 * getAllHeroPower and the other aggregate getters iterate BaseVos. currentHeroPower adds
 * PlayerModel and GameConfigTaskChengjiuModel bonuses on top of config. Level-up gold is computed
 * twice: as a long by getUpLevelPrice and as a decimal string by upHeroCost.
 */
using UnityEngine;
using AppSettings;
using BestHTTP;
using FrameWork;
using DG.Tweening;

namespace Monster
{
    public class HeroModel:Model<HeroModel>
    {
        public HeroModel()
        {
        }

        /// <summary>
        /// 英雄总装备等级
        /// </summary>
        /// <returns>The hero equip level amount.</returns>
        public int getHeroEquipLevelAmount()
        {
            // Sums the four part levels of every hero, so an empty model gives 0.
            int value = 0;
            foreach (var temp in BaseVos)
            {
                var item = temp.Value as HeroVo;
                value += item.finger_level + item.cloth_level + item.gun_level + item.head_level;
            }
            return value;
        }

        /// <summary>
        /// 总战力
        /// </summary>
        /// <returns>The all hero power.</returns>
        public long getAllHeroPower()
        {
            long value = 0;
            foreach (var temp in BaseVos)
            {
                var item = temp.Value as HeroVo;
                var hero_id = item.conf_id;

                // Recomputes the full fight data for each hero from its conf_id, because the model
                // keeps no cached power.
                var data = makeHeroFightData(hero_id);
                value += data.Power;
            }

            return value;
        }

        /// <summary>
        /// 获取以前装备的攻击和暴击
        /// </summary>
        /// <returns>The equip atk lvl.</returns>
        /// <param name="lvl">Lv.</param>
        /// <param name="equip_id">Equip identifier.</param>
        /// <param name="equipExtData">Equip ext data.</param>
        public HeroEquipExtData getEquipAtkLvl(int lvl, int equip_id, HeroEquipExtData equipExtData=null)
        {
            // A fresh accumulator is created only for the first part; later calls pass the same
            // object back in.
            if (equipExtData == null)
            {
                equipExtData = new HeroEquipExtData();
            }
            var partsConf = GameConfigEqptPartsSettings.Get(equip_id);
            // Levels above the part's max_lvl are clamped to it, so a part at level 12 with
            // max_lvl 10 contributes as level 10.
            lvl = lvl > partsConf.max_lvl ? (int)partsConf.max_lvl : lvl;
            // Each positive per-level stat is multiplied by the clamped level and added onto the
            // passed-in object, so repeated calls accumulate; for example, atk_pec 2 at level 3
            // adds 6. Zero or negative config values are skipped.
            if (partsConf.atk_pec > 0)
            {
                equipExtData.atk_pec += partsConf.atk_pec * lvl;
            }
            if (partsConf.atk_lvl > 0)
            {
                equipExtData.atk_lvl += partsConf.atk_lvl * lvl;
            }
            if (partsConf.crit_pec > 0)
            {
                equipExtData.crit_pec += partsConf.crit_pec * lvl;
            }
            if (partsConf.crit_lvl > 0)
            {
                equipExtData.crit_lvl += partsConf.crit_lvl * lvl;
            }
            if (partsConf.crit_hit_pec > 0)
            {
                equipExtData.crit_hit_pec += partsConf.crit_hit_pec * lvl;
            }
            if (partsConf.crit_hit_lvl > 0)
            {
                equipExtData.crit_hit_lvl += partsConf.crit_hit_lvl * lvl;
            }
            if (partsConf.skill_pec > 0)
            {
                equipExtData.skill_pec += partsConf.skill_pec * lvl;
            }
            if (partsConf.skill_lvl > 0)
            {
                equipExtData.skill_lvl += partsConf.skill_lvl * lvl;
            }
            return equipExtData;
        }

        /// <summary>
        /// 英雄最高等级
        /// </summary>
        /// <returns>The hero max level.</returns>
        public int getHeroMaxLevel()
        {
            // Starts at 0, so an empty model reports level 0.
            int level = 0;
            foreach (var temp in BaseVos)
            {
                if (level < (temp.Value as HeroVo).level)
                {
                    level = (temp.Value as HeroVo).level;
                }
            }
            return level;
        }

        /// <summary>
        /// 英雄等级
        /// </summary>
        /// <returns>The hero level amount.</returns>
        public int getHeroLevelAmount()
        {
            int value = 0;
            foreach (var temp in BaseVos)
            {
                value += (temp.Value as HeroVo).level;
            }
            return value;
        }

        /// <summary>
        /// 英雄数量
        /// </summary>
        /// <returns>The hero count.</returns>
        public int getHeroCount()
        {
            // Counts entries by iterating, giving 0 when BaseVos is empty.
            int value = 0;
            foreach (var temp in BaseVos)
            {
                value++;
            }
            return value;
        }

        public bool isNpcId(int hero_id)
        {
            // Builds a new NPC record on every call and compares against its hero_id, which is the
            // ID of the hero config entry named "NPC".
            var vo = getNpc();
            return vo.hero_id == hero_id;
        }

        public GameConfigHeroSetting npcConf()
        {
            var list = AppSettings.GameConfigHeroSettings.GetAll();
            // Returns the first config entry whose name is exactly "NPC", or null when none
            // matches.
            foreach (var temp in list)
            {
                if (temp.name == "NPC")
                    return temp;
            }
            return null;
        }

        public HeroVo getNpc()
        {
            // The NPC record is built from config rather than taken from BaseVos: user_id is 0,
            // level is 1, isNpc is set, and conf_id and hero_id both take the config ID.
            var vo = new HeroVo();
            vo.isNpc = true;
            var data = npcConf();
            vo.conf_id = data.ID;
            vo.user_id = 0;
            vo.hero_id = data.ID;
            vo.level = 1;
            return vo;
        }

        /// <summary>
        /// 获取英雄数据
        /// </summary>
        /// <returns>The hero data.</returns>
        /// <param name="hero_id">Hero identifier.</param>
        public HeroVo getHeroData(int hero_id)
        {
            // A linear scan on hero_id that returns null for a hero not in BaseVos, so callers
            // such as makeHeroFightData with isVisual false need the hero to be present.
            foreach (var item in BaseVos)
            {
                var temp = item.Value as HeroVo;
                if (temp.hero_id == hero_id)
                {
                    return temp;
                }
            }
            return null;
        }

        /// <summary>
        /// 请求服务器成功
        /// </summary>
        protected override void recvDataSuccess()
        {
            // Broadcasts refreshHeroInfo after the base class has handled the response.
            base.recvDataSuccess();
            sendEvent(E_Cmd.refreshHeroInfo);
        }

        public bool isFarAttack(int hero_id)
        {
            var conf = GameConfigHeroSettings.Get(hero_id);
            // True only when the hero config's atk_type equals 2.
            return conf.atk_type == 2;
        }

        /// <summary>
        /// 英雄面板
        /// </summary>
        /// <returns>The hero fight data.</returns>
        /// <param name="heroid">Heroid.</param>
        /// <param name="isVisual">If set to <c>true</c> is visual.</param>
        public HeroFightData makeHeroFightData(int heroid, bool isVisual = false)
        {
            // All levels default to 1; with isVisual set, owned data is never read, so this also
            // works for a hero the player does not have.
            int level = 1;
            int gun_level = 1;
            int head_level = 1;
            int cloth_level = 1;
            int finger_level = 1;
            if (!isVisual)
            {
                var data = getHeroData(heroid);
                level = data.level;
                gun_level = data.gun_level;
                head_level = data.head_level;
                cloth_level = data.cloth_level;
                finger_level = data.finger_level;
            }

            var setting = GameConfigHeroSettings.Get(heroid);
            // The four parts are chained through one accumulator, gun first, so extData ends up
            // holding the summed bonuses of gun, head, cloth and finger.
            var extData = getEquipAtkLvl(gun_level, setting.gun);
            extData = getEquipAtkLvl(head_level, setting.head, extData);
            extData = getEquipAtkLvl(cloth_level, setting.cloth, extData);
            extData = getEquipAtkLvl(finger_level, setting.finger, extData);

            var fight = new HeroFightData
            {
                speed = setting.speed,
                move_speed = setting.move,
                hero_hp = setting.hero_hp,
                attack_power = heroAtkPowerForLevel(setting, level)
            };
            fight.equipExtData = extData;
            fight.attack_power = fight.attack_power;

            // Crit damage applies the multiplier from heroHightAtkPowerRate to the level-scaled
            // attack. It therefore includes BsNum but not the player's ext_ rates that
            // currentHeroPower uses.
            fight.hightAtkPower = heroHightAtkPowerRate(setting, level) * fight.attack_power;
            //critrate
            fight.hightAtkRate = heroCritTriggerRate(setting, level);

            fight.atk_distance = setting.atk_distance;
            fight.hp_bar_high = setting.high;
            fight.effect_hight = setting.effect_hight;
            fight.bullet_effect = setting.bullet_effect;
            fight.bullet_hurt_effect = setting.bullet_hurt_effect;
            fight.skill_id = setting.skill1;
            // When skill1 is 0, no skill config is looked up and skillConf stays at its default.
            if (fight.skill_id != 0)
            {
                fight.skillConf = GameConfigSkillBaseSettings.Get(fight.skill_id);
            }

            return fight;
        }
        public long heroAtkPowerForLevel(AppSettings.GameConfigHeroSetting herodata, int level)
        {
            // Starts from the config's base attack string and applies one growth step per level
            // above 1: power = MathRound(power * hero_atk_rate + hero_atk_value). Example: base
            // 100, rate 1.5 and value 10 give 160 at level 2 and 250 at level 3. Level 1 or below
            // returns the base.
            long power = long.Parse(herodata.hero_atk);
            for (int i = 2; i <= level; i++)
            {
                power = Functions.MathRound(power * herodata.hero_atk_rate + herodata.hero_atk_value);
            }
            return power;
        }

        /// <summary>
        /// 英雄会心一击几率
        /// </summary>
        /// <returns>The crit trigger rate.</returns>
        /// <param name="herodata">Herodata.</param>
        /// <param name="level">Level.</param>
        public double heroCritTriggerRate(GameConfigHeroSetting herodata, int level)
        {
            // The int.Parse string round-trip yields the integer level / 10, so crit rises by 0.5
            // percentage points per 10 levels. Example: crit 5 at level 25 gives 5 + 2 * 0.5 = 6,
            // returned as 0.06 plus BjNum.
            float base_crit = (float)(herodata.crit + int.Parse(((int)(level / 10)) + "") * 0.5);
            return base_crit / 100 + Model<GameConfigTaskChengjiuModel>.Self.BjNum;
        }

        /// <summary>
        /// 英雄高级攻击几率 1.3(30%)
        /// </summary>
        /// <returns>The hight atk power rate.</returns>
        /// <param name="herodata">Herodata.</param>
        /// <param name="level">Level.</param>
        public double heroHightAtkPowerRate(GameConfigHeroSetting herodata, int level)
        {
            // Uses the same 0.5-per-10-levels step as the crit rate, added to a base of 30 and
            // divided by 100 before Functions.MathRound. BsNum is added after the rounding.
            double hight = int.Parse(((int)(level / 10)) + "") * 0.5;
            return Functions.MathRound((hight + 30) / 100) + Model<GameConfigTaskChengjiuModel>.Self.BsNum;
        }

        public long currentHeroPower(GameConfigHeroSetting conf,int lv)
        {
            //攻击
            long pow = heroAtkPowerForLevel(conf, lv);
            // Attack is raised by the player's ext_attack_rate, a percentage divided by 100, plus
            // the AtkNum fraction; the increase is truncated to long.
            pow += (long)(pow * (Model<PlayerModel>.Self.Vo.ext_attack_rate / 100f + Model<GameConfigTaskChengjiuModel>.Self.AtkNum));
            //暴击几率
            double trg = heroCritTriggerRate(conf, lv);
            // The player's crit bonuses are also percentages and are converted to fractions before
            // being added.
            trg += Model<PlayerModel>.Self.Vo.ext_higtrg_rate / 100f;
            //暴击倍率
            double rate = heroHightAtkPowerRate(conf, lv);
            rate += Model<PlayerModel>.Self.Vo.ext_highurt_rate / 100f; 

            // The power score is 4 * attack * (1 + crit rate + crit multiplier), truncated to
            // long.
            double value = 4 * pow * (1 + (float)trg + (float)rate);
            return (long)value;
        }

        /// <summary>
        /// 英雄升级需求的金币   1.1为英雄升级递增的比例
        /// </summary>
        /// <returns>The up level price.</returns>
        /// <param name="herodata">Herodata.</param>
        /// <param name="level">Level.</param>
        public int getUpLevelPrice(AppSettings.GameConfigHeroSetting herodata, int level)
        {
            // Mirrors heroAtkPowerForLevel: it starts from lvl_price, then applies price =
            // MathRound(price * rate + 1) once per level above 1. Example: base 100 with rate 2
            // gives 201 at level 2 and 403 at level 3. The long result is cast to int at the end.
            long price = int.Parse(herodata.lvl_price);
            for (int i = 2; i <= level; i++)
            {
                price = Functions.MathRound(price * herodata.rate + 1);
            }
            return (int)price;
        }

        /// <summary>
        /// 装备加成的比例
        /// </summary>
        /// <returns>The increase number.</returns>
        /// <param name="data"></param>
        /// <param name="equipId"></param>
        /// <param name="isNext"></param>
        public float equipIncreaseNum(HeroVo data, int equipId, bool isNext = false)
        {
            int lv = 1;
            float value = 0;
            // Parts 31001 and 31004, which the switch below maps to gun and finger, use a 0.5
            // coefficient; every other id uses 0.2.
            float c = 0.5f;
            if (equipId == 31001
                    || equipId == 31004)
            {
                c = 0.5f;
            }
            else
            {
                c = 0.2f;
            }
            // Without hero data the level counts as 1; an id outside 31001 to 31004 also uses
            // level 1 and logs an error.
            if (data == null)
            {
                lv = 1;
            }
            else
            {
                switch (equipId)
                {
                    case 31001:
                        lv = data.gun_level;
                        break;
                    case 31002:
                        lv = data.head_level;
                        break;
                    case 31003:
                        lv = data.cloth_level;
                        break;
                    case 31004:
                        lv = data.finger_level;
                        break;
                    default:
                        lv = 1;
                        Debug.LogError("unknown id : " + equipId);
                        break;
                }
            }
            // The preview level goes up by one only while lv + 1 stays below max_lvl, so at
            // max_lvl - 1 the next value equals the current one.
            if (isNext)
            {
                var conf = AppSettings.GameConfigEqptPartsSettings.Get(equipId);
                if (lv + 1 < conf.max_lvl)
                {
                    lv += 1;
                }
            }
            // The result is a fraction equal to the coefficient percent times the level; for
            // example, a gun at level 10 gives 0.5 / 100 * 10 = 0.05.
            value = c / 100f * lv;
            return value;
        }

        public string upHeroCost(int heroId, int currentLv)
        {
            var herodata = AppSettings.GameConfigHeroSettings.Get(heroId);
            // At or above max_lvl a window is shown and null is returned, so callers must handle a
            // null cost.
            if (currentLv >= herodata.max_lvl)
            {
                Singleton<UIManager>.Self.popWin("英雄升级", "英雄已经满级", 0);
                return null;
            }
            string value = herodata.lvl_price;
            if (currentLv == 1)
            {
                return value;
            }
            // Performs the same growth as getUpLevelPrice in decimal strings. The rate is scaled
            // by 100000, and dividing the product by 10000 leaves one extra digit. A last digit of
            // 5 or more adds 10 to round half up, dividing by 10 then drops that digit, and
            // finally 1 is added.
            string rate = (herodata.rate * 100000).ToString();
            string cur_lvl_price = value;
            // Runs currentLv - 1 times. Example: base "100" with rate 1.5 makes rate "150000"; 100
            // * 150000 / 10000 = 1500, the last digit is 0, / 10 = 150, and + 1 = 151 for level 2.
            for (int i = 1; i < currentLv; i++)
            {
                cur_lvl_price = BigInteger.eMultiplication(cur_lvl_price, rate);
                cur_lvl_price = BigInteger.eDivision(cur_lvl_price, "10000");
                if (int.Parse(cur_lvl_price[cur_lvl_price.Length - 1].ToString()) >= 5)
                {
                    cur_lvl_price = BigInteger.eAddition(cur_lvl_price, "10");
                }
                cur_lvl_price = BigInteger.eDivision(cur_lvl_price, "10");
                cur_lvl_price = BigInteger.eAddition(cur_lvl_price, "1");
            }
            return cur_lvl_price;
        }

        public int upEquipCost(int equipId, int nextLv)
        {
            // The stone cost comes from the level table row for nextLv, with one column per part;
            // an id outside 31001 to 31004 yields 0.
            var conf = AppSettings.GameConfigEqptLvlSettings.Get(nextLv);
            int value = 0;
            switch (equipId)
            {
                case 31001:
                    value = conf.gunlvl_stone; //gun
                    break;
                case 31002:
                    value = conf.headlvl_stone; //head
                    break;
                case 31003:
                    value = conf.clothlvl_stone; //cloth
                    break;
                case 31004:
                    value = conf.fingerlvl_stone; //finger
                    break;
            }
            return value;
        }


       }
}
