/*
 * Builds and caches the list of hero config entries, leaving out any whose name is "NPC", and
 * looks entries up by ID. It also drives the "NewHero" popup. During battle, showHero stores the
 * hero id in newHeroId and asks for the "NewHero" module to open, except for id 20003 or while the
 * guide's BeforeModalGuide flag is set. popChargeHero opens the module for id 20003 only when
 * called with "FirstCharge". When an openUIFinish event reports "NewHero", openNewHero animates
 * the panel and loads the icon for newHeroId, so newHeroId must be set before the module opens.
 */
using UnityEngine;
using System.Collections.Generic;
using FrameWork;
using AppSettings;
using UnityEngine.UI;

namespace Monster
{
    public class HeroAltarCtrl : Controller<HeroAltarCtrl>
    {
        public int newHeroId = 0;
        /// <summary>
        /// Filled on the first AllHeros read and never reset in this class, so later reads return
        /// the same list.
        /// </summary>
        private List<GameConfigHeroSetting> _allHeroList;
        public List<GameConfigHeroSetting> AllHeros
        {
            get
            {
                if (_allHeroList == null)
                {
                    _allHeroList = new List<GameConfigHeroSetting>();
                    foreach(var c in GameConfigHeroSettings.GetAll())
                    {
                        if (c.name != "NPC")
                        {
                            _allHeroList.Add(c);
                        }
                    }
                }
                return _allHeroList;
            }
        }

        /// <summary>
        /// Linear scan that returns the first entry with a matching ID. It returns null when no
        /// entry matches, including for ids that belong to "NPC" entries.
        /// </summary>
        public GameConfigHeroSetting getConf(int id)
        {
            var heroList = AllHeros;
            for (int i = 0; i < heroList.Count; i++)
            {
                if (id == heroList[i].ID)
                    return heroList[i];
            }
            return null;
        }


        /// <summary>
        /// Registered once at construction, so every openUIFinish event reaches openNewHero, which
        /// ignores any UI name other than "NewHero".
        /// </summary>
        public HeroAltarCtrl()
        {
            onEvent((int)E_Cmd.openUIFinish, openNewHero);
        }

        /// <summary>
        /// 战斗中展示英雄
        /// </summary>
        /// <param name="confId"></param>
        public void showHero(int confId)
        {
            if (GameContext.inBattle())
            {
                // Stored even when the module is not opened, so popChargeHero and openNewHero can
                // read it later.
                newHeroId = confId;
                if (confId != 20003)
                {
                    if (!Singleton<GuideMgr>.Self.BeforeModalGuide)//封印之剑奖励查看英雄//8关模态引导之前，任何时间展示
                    {
                        sendEvent((int)E_Cmd.openModule, "NewHero");
                    }
                }

            }
        }

        /// <summary>
        /// 展示7日狂欢英雄
        /// </summary>
        /// <param name="uiName"></param>
        public void popChargeHero(string uiName)
        {
            if (uiName != "FirstCharge")
                return;
            if (GameContext.inBattle())
            {
                if (newHeroId == 20003)
                {
                    sendEvent(E_Cmd.openModule, "NewHero");
                }
            }
        }

        /// <summary>
        /// 战斗中增加英雄后 检测
        /// </summary>
        /// <param name="petId"></param>
        /// <returns></returns>
        public bool existNewHero(int petId)
        {
            foreach (var vo in AllHeros)
            {
                if (vo.locking == petId)
                    return true;
            }
            return false;
        }

        private void openNewHero(string uiName)
        {
            if (uiName == "NewHero")
            {
                GameObject ui = Singleton<UIManager>.Self.getUIObj(uiName);
                if (ui == null || !ui.activeSelf) return;
                var anim = ui.F<Animator>("content");
                var clickEv = ui.Get<ClickEvent>();
                var topClickEv = ui.F<ClickEvent>("content/btnUp");
                // Both click handlers are turned off while the intro animation plays. The timer
                // callback turns them back on after 1.5 seconds.
                clickEv.enabled = topClickEv.enabled = false;
                Timer.create(() =>
                {
                    if (clickEv != null)
                    {
                        clickEv.enabled = topClickEv.enabled = true;
                    }
                }, 1.5f, false);
                anim.play();
                Image heroImg = ui.F<Image>("content/heroImg");
                // A value of 0 means no hero has been stored, so the icon is left unchanged. For
                // id 12, the icon name built here is "I12_n".
                if (newHeroId > 0)
                {
                    Singleton<GameResManager>.Self.getHeroIconByName(heroImg, "I" + newHeroId + "_n");
                }
            }
        }
    }
}
