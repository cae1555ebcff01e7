/*
 * Builds the achievement list panel and its header of total bonuses. Start subscribes to the
 * task-refresh event and fills the header. After a 0.15 second timer it starts a coroutine that
 * requests one row prefab per entry in AchievementCtrl.Self.Items, yielding once per request.
 * createItem collects each loaded row, and refresh then fills, sorts and parents the rows under
 * content and hands them to the AnimMono there. Later task refreshes reuse the same rows through
 * refreshAllItem and recompute the header.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AppSettings;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

namespace Monster
{
    public class AchievementView : View
    {
        public Text atk;
        
        public Text bs;
    
        public Text bj;
        
        public Text skill;

        public Text water;

        public Transform content;

        private List<AchievementItem> itemList;
        private int loadTimeIndex;


        protected override void Awake()
        {
            base.Awake();
            // Registers with the controller in Awake, before Start runs.
            AchievementCtrl.Self.addView(this);
        }

        void Start()
        {
            onEvent(E_Cmd.refreshTaskUI,refreshView);
            itemList = new List<AchievementItem>();
            initNum();
            loadTimeIndex = Timer.create(() => 
            {
                StartCoroutine(loadItem());
            },0.15f,false,false);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Timer.cancle(loadTimeIndex);
            StopCoroutine("loadItem");
        }

        IEnumerator loadItem()
        {
            int index = 0;
            while (index < AchievementCtrl.Self.Items.Count)
            {
                ResManager.Self.loadPrefab("Prefab/Items/achievementItem", createItem);
                index++;
                yield return 1;
            }

            refresh();
        }

        private void refresh()
        {
            
            // Rows are paired with AchievementCtrl.Self.Items by index, so itemList must hold at
            // least as many rows as there are settings when this runs.
            for (int i = 0; i < AchievementCtrl.Self.Items.Count; i++)
            {
                itemList[i].setUI(AchievementCtrl.Self.Items[i]);
                
            }

            // Sorting relies on the flags that setUI has just cached through refreshUI.
            itemList.Sort();
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].transform.SetParent(content,false);;
            }
            AnimMono animMono = content.Get<AnimMono>();
            animMono.setItems(itemList);
            
            // Height is one row step per item plus 10; with 12 rows and a deltaY of -120 it is 12
            // * 120 + 10 = 1450.
            content.Get<RectTransform>().sizeDelta = new Vector2(936,itemList.Count * Mathf.Abs(animMono.deltaY) + 10);
            content.Get<RectTransform>().anchoredPosition = Vector2.zero;
        }

        void refreshView()
        {
            refreshAllItem();
            initNum();
        }

        void initNum()
        {
            // Counts only rewards already claimed, each total being a plain sum of percentages;
            // claimed attack bonuses of 5 and 10 show as "15%".
            float atk = 0;
            float hit = 0;
            float crit = 0;
            float skill =0;

            foreach (GameConfigTaskChengjiuSetting setting in GameConfigTaskChengjiuSettings.GetAll())
            {
                UserTaskInfoVo taskInfo = UserTaskModel.Self.getTaskInfo(setting.ID, "honor");
                {
                    if (taskInfo.isGetReward)
                    {
                        atk += setting.atk_add;
                        hit += setting.hit_add;
                        crit += setting.crit_add;
                        skill += setting.skill_add;
                    }
                }
            }
            this.atk.text = atk + "%";
            bs.text = hit + "%";
            bj.text = crit + "%";
            this.skill.text = skill + "%";
        }


        public void refreshAllItem()
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].refreshUI();
            }
            itemList.Sort();

            AnimMono animMono = content.Get<AnimMono>();
            animMono.setItems(itemList);
        }

        void createItem(GameObject o)
        {
            AchievementItem item = o.Get<AchievementItem>();
            itemList.Add(item);
        }
    }
}
