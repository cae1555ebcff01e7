/*
 * Shows the reward popup for BagModel.rewards, a flat list read as [id, count] pairs. Awake
 * positions the row for short lists, schedules one vibration per list entry unless settings turn
 * vibration off, plays a sound and disables clicks. From a Timer callback, it then fills the
 * slots, shows one slot per pair up to itemList.Count, hands the shown slots to AnimMono and
 * enables clicks again. close clears the rewards, fires the one-shot onWindowClose callback and
 * plays the city guide.
 */
using DG.Tweening;
using FrameWork;
using Monster;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
    public class GetItemView : View
    {
        /// <summary>
        /// 物品列表
        /// </summary>
        public List<GameObject> itemList;

        /// <summary>
        /// 中间位置
        /// </summary>
        public float midX;

        /// <summary>
        /// 中间位置
        /// </summary>
        public float midY;

        /// <summary>
        /// X轴的间隔距离
        /// </summary>
        public float spaceX;

        /// <summary>
        /// Y轴的间隔距离
        /// </summary>
        public float spaceY;

        /// <summary>
        /// 排列时物体的宽高
        /// </summary>
        public float cellSize;

        /// <summary>
        /// itemIcon 的 背景
        /// </summary>
        public GameObject iconBg;

        private AnimMono anim;

        /// <summary>
        /// 掉落的列表
        /// </summary>
        List<long> _dropList;

        /// <summary>
        /// 关闭窗口的回调
        /// </summary>
        public static Action onWindowClose;

        protected override void Awake()
        {
            base.Awake();
            anim = iconBg.Get<AnimMono>();
            _dropList = Model<BagModel>.Self.rewards;
            setItemPos();
            AudioManager.Self.playSound(E_SoundId.item_get);
            ClickEvent click = MonoExtension.Get<ClickEvent>(this);
            click.enabled = false;
            Timer.create(() =>
            {
                initView();
                for (int i = 0; i < _dropList.Count; i += 2)
                {
                    int index = i / 2;
                    if (index >= itemList.Count)
                    {
                        break;
                    }
                    itemList[index].SetActive(true);
                }
                // Only the shown slots animate: a hidden slot's tween never runs Awake.
                anim.items = itemList.FindAll(item => item.activeSelf).ToArray();
                anim.enabled = true;
                click.enabled = true;
            }, 2F / 5);
        }

        void setItemPos()
        {
            // Under 10 entries (at most 4 pairs), initX centres the row. 2 entries give midX, 4
            // entries (2 pairs) give midX - (spaceX + cellSize) / 2, and 6 entries (3 pairs) give
            // midX - (spaceX + cellSize). With 10 or more entries, initX and targetY keep the
            // values already on AnimMono.
            if (_dropList.Count < 10)
            {
                anim.targetY = midY;
                if (_dropList.Count / 2 % 2 == 0)
                {
                    anim.initX = midX - ((_dropList.Count / 4 - 1) * (spaceX + cellSize) + spaceX / 2 + cellSize / 2);
                }
                else
                {
                    anim.initX = midX - (_dropList.Count / 4) * (spaceX + cellSize);
                }
            }
            // Either setting skips all vibration; otherwise entry i vibrates at (i + 1) * 0.1, one
            // pulse per list entry rather than per pair, so 4 entries give pulses at 0.1, 0.2, 0.3
            // and 0.4.
            if (SettingCtrl.Self.offShake || SettingCtrl.Self.offBattery)
            {
                return;
            }
            //振动反馈
            for (int i = 0; i < _dropList.Count; i++)
            {
                Timer.create(() =>
                {
                    Vibration.VibratePattern();
                }, (i + 1) * 0.1f);
            }
        }

        void initView()
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].SetActive(false);
            }

            // _dropList[i + 1] is read for each id, so the list must hold whole pairs.
            for (int i = 0; i < _dropList.Count; i += 2)
            {
                int index = i / 2;
                if (index >= itemList.Count)
                {
                    break;
                }
                //hero的时候
                if (_dropList[i] == 20003)
                {
                    AppSettings.GameConfigHeroSetting hero = AppSettings.GameConfigHeroSettings.Get((int)_dropList[i]);
                    int phase = 4;
                    GameResManager.Self.getItemFrameByIndex(itemList[index].Get<Image>(), phase);

                    Image icon = itemList[index].F<Image>("icon");
                    GameResManager.Self.getHeroIconByName(icon, hero.icon);
                    icon.Get<RectTransform>().SetWidth(60);
                    icon.Get<RectTransform>().SetHeight(60);

                    itemList[index].transform.Find("num").Get<Text>().text = _dropList[i + 1].ToString();
                    continue;
                }
                AppSettings.GameConfigItemBaseSetting setting = AppSettings.GameConfigItemBaseSettings.Get((int)_dropList[i]);
                GameResManager.Self.getItemFrameByIndex(itemList[index].Get<Image>(), setting.phase);
                GameResManager.Self.getItemByName(itemList[index].transform.Find("icon").Get<Image>(), setting.icon, null, true, false);
                itemList[index].transform.Find("num").Get<Text>().text = Functions.getUnit((int)_dropList[i], _dropList[i + 1]);
            }
        }

        public override void close()
        {
            base.close();
            Model<BagModel>.Self.clearRewards();
            // The callback is cleared after it runs, so it fires once and the next popup starts
            // without it.
            if (onWindowClose != null)
            {
                onWindowClose();
                onWindowClose = null;
            }
            GuideMgr.Self.playCityGuide(false, null);
        }
    }
}
