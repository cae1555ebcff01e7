/*
 * Builds a paged list of new-player daily task items and a header that shows the current day's
 * task progress. Start subscribes to the refresh and paging events, fills the header, and after a
 * 0.15 s timer starts a coroutine that loads one item prefab per controller item. The coroutine
 * then calls refresh, which binds settings to the items, sorts them and shows the current page.
 * itemList and page are shared by refresh, ShowPage, ShowNextPage and refreshUI.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Monster
{
    public class FreshJoyView : View
    {
        public Text dayText;
        public Text descText;
        public Text descNum;
        public GameObject goBtn;
        public GameObject getBtn;
        public GameObject leftBtn;
        public GameObject rightBtn;
        public Transform content;
        int listCount = 1;
        /// <summary>
        /// itemList keeps every loaded item in sorted order, while animItemList is rebuilt by
        /// ShowPage with only the items on the current page.
        /// </summary>
        List<FreshJoyItem> itemList;
        List<FreshJoyItem> animItemList;

        int itemLoadNum;

        protected override void Awake()
        {
            base.Awake();
            Controller<FreshJoyCtrl>.Self.addView(this);
        }

        private int page;//当前显示第几页
        private int loadTimeIndex;
        private void Start()
        {
            itemList = new List<FreshJoyItem>();
            animItemList = new List<FreshJoyItem>();
            onEvent(E_Cmd.showFreshJoyInf, new Action<int>(showTaskProcess));
            onEvent(E_Cmd.refreshTaskUI, new Action(refreshUI));
            onEvent(E_Cmd.FreshJoyNextPage, new Action<int>(ShowNextPage));

            //显示进度条
            Controller<FreshJoyCtrl>.Self.getCurrentTaskId();
            showTaskProcess(Controller<FreshJoyCtrl>.Self.currentTaskId);

            // The handle is kept so OnDestroy can cancel the delayed load if the view goes away
            // first.
            loadTimeIndex = Timer.create(() =>
             {
                 StartCoroutine(loadItem());
             }, 0.15f);
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            Timer.cancle(loadTimeIndex);
            StopCoroutine("loadItem");
        }

        void refresh()
        {
            // The i-th item in itemList receives the settings of the i-th controller item, so
            // itemList must hold at least as many items as the controller has.
            for (int i = 0; i < Controller<FreshJoyCtrl>.Self.Items.Count; i++)
            {
                var setting = AppSettings.GameConfigTaskNewhappySettings.Get(Controller<FreshJoyCtrl>.Self.Items[i].ID);
                itemList[i].setUI(setting);
            }
            itemList.Sort();
            for (int i = 0; i < itemList.Count; i++)
            {
                // Re-parenting in sorted order makes the sibling order under content follow the
                // list, and worldPositionStays false keeps each item's local layout.
                itemList[i].transform.SetParent(content, false);
            }
            ShowPage();
        }

        //显示页数
        public void ShowPage()
        {
            leftBtn.SetActive(page != 0);
            // Page count is the item count divided by four, rounded up: with 9 items there are 3
            // pages, so the right button is hidden on page 2.
            rightBtn.SetActive(page != (Mathf.CeilToInt((float)itemList.Count / 4) - 1));

            animItemList.Clear();
            for (int i = 0; i < itemList.Count; i++)
            {
                // Each page shows four consecutive indices, so page 1 shows items 4 to 7 and every
                // other item is hidden.
                if (i >= (page * 4) && i < (page * 4 + 4))
                {
                    itemList[i].gameObject.SetActive(true);
                    animItemList.Add(itemList[i]);
                }
                else
                    itemList[i].gameObject.SetActive(false);
            }
            itemList.Sort();
            // Only the visible items are handed to AnimMono, so the animation plays just for the
            // current page.
            var anim = content.Get<AnimMono>();
            anim.setItems(animItemList);
            anim.playAnim();
        }

        public void ShowNextPage(int add)
        {
            // The event gives a signed step, such as 1 or -1, that is added to the zero-based
            // page.
            page += add;
            ShowPage();
        }

        //进度条显示
        void showTaskProcess(int dayId)
        {
            // task_day_index is zero-based, so adding 1 gives the day number that is shown and
            // compared with login_day.
            int curDay = FrameWork.Model<NewPlayerTaskModel>.Self.Vo.task_day_index + 1;
            var setting = AppSettings.GameConfigTaskNewhappySettings.Get(dayId);
            dayText.text = "第" + curDay + "天";
            descText.text = setting.desc;

            goBtn.GetComponent<ClickEvent>().intParam = setting.skip_id;
            getBtn.GetComponent<ClickEvent>().intParam = dayId;

            // A task for today shows live progress, a task for an earlier day shows as complete
            // and claimed, and a task for a later day shows zero progress.
            if (setting.login_day == curDay)
            {
                long cur = 0;
                // The condition type decides which counter on the model is used as progress, and
                // any other type shows 0.
                if (setting.achieve_condition_type == 15)
                    cur = FrameWork.Model<NewPlayerTaskModel>.Self.Vo.win_gold;
                else if (setting.achieve_condition_type == 30)
                    cur = FrameWork.Model<NewPlayerTaskModel>.Self.Vo.invite_count;
                else if (setting.achieve_condition_type == 17)
                    cur = FrameWork.Model<NewPlayerTaskModel>.Self.Vo.forge_get_count;
                else if (setting.achieve_condition_type == 23)
                    cur = FrameWork.Model<NewPlayerTaskModel>.Self.Vo.pass_common_level;
                else if (setting.achieve_condition_type == 31)
                    cur = (long)FrameWork.Model<NewPlayerTaskModel>.Self.Vo.lucky_win_gold;
                else if (setting.achieve_condition_type == 32)
                    cur = FrameWork.Model<NewPlayerTaskModel>.Self.Vo.swap_red_count;
                else
                    cur = 0;

                descNum.text = "（" + Functions.convertLongNum2ShortStr(cur, 5) + "/" + Functions.convertLongNum2ShortStr(setting.achieve_condition_param2s, 5) + "）";

                // The go button shows while the task is unfinished and the get button shows once
                // it is finished, and isGetReward decides whether the get button is disabled.
                var taskInfoVo = FrameWork.Model<UserTaskModel>.Self.getTaskInfo(dayId, "new_happy");
                goBtn.SetActive(!taskInfoVo.isFinish);
                getBtn.SetActive(taskInfoVo.isFinish);

                if (taskInfoVo.isGetReward)
                {
                    getBtn.Get<ClickEvent>().Isdisable = true;
                    getBtn.transform.Find("Text").Get<Text>().text = "已领取";
                }
                else
                {
                    getBtn.Get<ClickEvent>().enabled = true;
                    getBtn.Get<ClickEvent>().Isdisable = false;
                    getBtn.transform.Find("Text").Get<Text>().text = "领 取";
                }
            }
            else if (setting.login_day < curDay)
            {
                // An earlier day is shown as done with the claimed label, without reading the task
                // info.
                descNum.text = "（" + Functions.convertLongNum2ShortStr(setting.achieve_condition_param2s, 5) + "/" + Functions.convertLongNum2ShortStr(setting.achieve_condition_param2s, 5) + "）";

                goBtn.SetActive(false);
                getBtn.Get<ClickEvent>().Isdisable = true;
                getBtn.transform.Find("Text").Get<Text>().text = "已领取";
                getBtn.SetActive(true);
            }
            else
            {
                // The server time is multiplied by 1000 before conversion, and the month and day
                // are zero-padded to two digits so the joined string can match finish_time_key.
                System.DateTime d = FrameWork.Utils.getDateTime(GameContext.serverTime * 1000);
                string strmonth = d.Month > 9 ? d.Month.ToString() : "0" + d.Month;
                string strday = d.Day > 9 ? d.Day.ToString() : "0" + d.Day;
                string serverday = d.Year + strmonth + strday;
                // When the finish key equals today's key, the go button stays visible but is
                // disabled and its click component is turned off.
                if (FrameWork.Model<NewPlayerTaskModel>.Self.Vo.finish_time_key.ToString() == serverday)
                {
                    goBtn.SetActive(true);
                    goBtn.Get<ClickEvent>().Isdisable = true;
                    goBtn.Get<ClickEvent>().enabled = false;
                }
                else
                {
                    goBtn.Get<ClickEvent>().enabled = true;

                    goBtn.SetActive(true);
                    goBtn.Get<ClickEvent>().Isdisable = false;
                }

                descNum.text = "（0/" + Functions.convertLongNum2ShortStr(setting.achieve_condition_param2s, 5) + "）";
                getBtn.SetActive(false);
            }
        }

        void refreshUI()
        {
            //显示进度条
            Controller<FreshJoyCtrl>.Self.getCurrentTaskId();
            showTaskProcess(Controller<FreshJoyCtrl>.Self.currentTaskId);
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].refreshUI();
            }
        }

        void createItem(GameObject o)
        {
            // This is the load callback, and items are appended in the order the loads complete.
            var item = o.Get<FreshJoyItem>();
            itemList.Add(item);
        }

        IEnumerator loadItem()
        {
            int index = 0;
            while (index < FrameWork.Controller<FreshJoyCtrl>.Self.Items.Count)
            {
                // One load request is made per frame, because yield return waits a frame before
                // the next request.
                Singleton<ResManager>.Self.loadPrefab("Prefab/Items/FreshJoyItem", createItem);
                index++;
                yield return 1;
            }
            refresh();
        }
    }
}
