/*
 * Shows one achievement row and supplies its sort order. setUI copies the config's ID, icon,
 * title, description and five percentage bonuses into the row, stores the click parameters for the
 * go and claim buttons, then calls refreshUI. refreshUI reads the "honor" task progress for the
 * same ID and caches the finished and claimed flags as 0 or 1. CompareTo uses those cached flags,
 * so refreshUI must run before a list of rows is sorted.
 */
using System;
using System.Collections.Generic;
using AppSettings;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using FrameWork;

namespace Monster
{
    public class AchievementItem : MonoBehaviour, IComparable
    {
        public UnityEngine.GameObject btnGo;
        public UnityEngine.GameObject btnGet;

        public Image icon;
        public Text nameText;
        public Text descText;
        public Text processText;
        /// <summary>
        /// Needs at least five entries; indices 0 to 4 map in order to the attack, hit, crit, drop
        /// and skill bonuses.
        /// </summary>
        public List<GameObject> RewardList;

        public int _id;
        public int _isGet;
        public int _isFinish;
        public void setUI(GameConfigTaskChengjiuSetting conf)
        {
            _id = conf.ID;
            GameResManager.Self.getItemByName(icon, conf.icon);
            nameText.text = conf.title;
            descText.text = conf.desc;

            // Every slot is hidden first, so slots past index 4 stay hidden and only bonuses with
            // a non-zero value are shown.
            for (int i = 0; i < RewardList.Count; i++)
            {
                RewardList[i].SetActive(false);
            }

            RewardList[0].SetActive(conf.atk_add != 0);
            RewardList[1].SetActive(conf.hit_add != 0);
            RewardList[2].SetActive(conf.crit_add != 0);
            RewardList[3].SetActive(conf.drop_add != 0);
            RewardList[4].SetActive(conf.skill_add != 0);

            // Labels are written even for hidden slots; a bonus of 5 reads "+5%".
            RewardList[0].transform.Find("num").Get<Text>().text = "+" + conf.atk_add + "%";
            RewardList[1].transform.Find("num").Get<Text>().text = "+" + conf.hit_add + "%";
            RewardList[2].transform.Find("num").Get<Text>().text = "+" + conf.crit_add + "%";
            RewardList[3].transform.Find("num").Get<Text>().text = "+" + conf.drop_add + "%";
            RewardList[4].transform.Find("num").Get<Text>().text = "+" + conf.skill_add + "%";

            
            // The go button carries the config's skip_id, while the claim button carries this
            // achievement's ID and the "honor" task type that refreshUI also queries.
            btnGo.Get<ClickEvent>().intParam = conf.skip_id;
            btnGet.Get<ClickEvent>().intParam = _id;
            btnGet.Get<ClickEvent>().strParam = "honor";
            refreshUI();
        }

        public void refreshUI()
        {
            UserTaskInfoVo taskInfo = UserTaskModel.Self.getTaskInfo(_id, "honor");
            bool isFinish = taskInfo.isFinish;
            _isFinish = isFinish ? 1 : 0;
            if (isFinish)
            {
                // A finished task shows the required count on both sides, so progress reads like
                // 10/10 even if the current count went past it.
                processText.text = Functions.convertLongNum2ShortStr((long)taskInfo.needCount, 7) + "/" + Functions.convertLongNum2ShortStr((long)taskInfo.needCount, 7);
            }
            else
            {
                processText.text = Functions.convertLongNum2ShortStr((long)taskInfo.currCount, 7) + "/" + Functions.convertLongNum2ShortStr((long)taskInfo.needCount, 7);
            }
            _isGet = taskInfo.isGetReward?1:0;
            btnGo.SetActive(!isFinish);
            
            btnGet.SetActive(isFinish);

            // After the reward is claimed, the claim button stays visible but is disabled, and its
            // label switches to the claimed text.
            btnGet.Get<ClickEvent>().Isdisable = !(_isGet==0);

            btnGet.transform.Find("Text").Get<Text>().text = _isGet== 0 ? "领 取" : "已领取";

        }


        /// <summary>
        /// Assumes obj is an AchievementItem. Equal IDs return 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            // Order: unclaimed rows (_isGet 0) come before claimed ones, then finished before
            // unfinished, then ascending ID. For example, rows (claimed 0, finished 1, ID 5), (0,
            // 0, 2) and (1, 1, 1) sort in that order.
            AchievementItem item = obj as AchievementItem;
            if (_isGet > item._isGet)
            {
                return 1;
            }
            else if(_isGet < item._isGet)
            {
                return -1;
            }
            else
            {
                if (_isFinish > item._isFinish)
                {
                    return -1;
                }
                else if(_isFinish < item._isFinish)
                {
                    return 1;
                }
                else
                {
                    if (_id > item._id)
                    {
                        return 1;
                    }
                    else if (_id == item._id)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }

                }
            }
        }
    }
}
