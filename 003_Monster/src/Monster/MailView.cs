/*
 * Runs the inbox window. initView destroys the old rows and asynchronously loads one mailItem
 * prefab per mail that is not deleted. createMail counts arrivals, and once the expected number
 * exists it calls refresh. refresh rebinds the rows in model order, sorts them newest first and
 * opens the first mail. readMail fills the detail pane and its claim and delete buttons for one
 * id. The reLoadMail, refreshMail and readMail events drive rebuilds, status-only refreshes and
 * selection. loadVersion keeps prefab callbacks from an earlier rebuild out of the current list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using AppSettings;
namespace Monster
{
	public class MailView : View
    {
        /// <summary>
        /// Shown whenever no live mail is selected; readMail hides it only when it finds the id.
        /// </summary>
        public GameObject mailMask;
        public GameObject mailContent;
        public Transform content;
        public Text titleText;
        public Text msgText;
        public GameObject getCurrentBtn;
        public GameObject deleteCurrentBtn;
        /// <summary>
        /// Reward slots filled in order by showMailReward, one per reward entry.
        /// </summary>
        public List<GameObject> rewardItems;
        /**已领取奖励*/
        public GameObject rewarded;

        /**邮件List*/
        private List<MailItem> allMailList; //没有被删除的邮件列表
        /**当前邮箱ID*/
        private int _currentMailId;
        /// <summary>
        /// Counts rows delivered in the current rebuild. createMail compares it with mailList.Count
        /// minus deletList.Count.
        /// </summary>
        private int itemLoadNum;
        /// <summary>
        /// Bumped on every rebuild so that rows requested by an earlier rebuild are discarded.
        /// </summary>
        private int loadVersion;

        protected override void Awake()
        {
            base.Awake();
            allMailList = new List<MailItem>();
        }

        void Start()
        {
            // reLoadMail rebuilds every row, refreshMail only updates read and claim state, and
            // readMail switches the detail pane to another id.
            onEvent(E_Cmd.reLoadMail, initView);
            onEvent(E_Cmd.refreshMail, refreshAllMail);
            onEvent(E_Cmd.readMail, readMail);

            // The detail pane stays hidden until readMail finds a mail to show.
            mailContent.SetActive(false);
            initView();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Before closing, works out whether the inbox badge should stay lit. That is when any mail
        /// not deleted is unread or still has an unclaimed read reward.
        /// </summary>
        public override void close()
        {
            base.close();
            //计算是否还有未浏览或者未领取的邮件
            bool hasMail = false;
            for (int i = 0; i < Model<MailModel>.Self.mailList.Count; i++)
            {
                // A mail keeps the badge lit if it is not deleted and is either unread or has
                // IsGetReadWard false. The loop stops at the first such mail.
                if (!Model<MailModel>.Self.deletList.Contains(Model<MailModel>.Self.mailList[i].id) && (Model<MailModel>.Self.mailList[i].isRead == 0 || Model<MailModel>.Self.mailList[i].IsGetReadWard == false))
                {
                    hasMail = true;
                    break;
                }
            }
            sendEvent(E_Cmd.foreReloadNewerFlag, E_NewFlag.mail, hasMail);
        }

        public void initView()
        {
            // The counter resets and the version is bumped before any load starts, so callbacks
            // from the previous rebuild fail the version check and destroy their objects.
            itemLoadNum = 0;
            loadVersion++;
            int version = loadVersion;
            allMailList.Clear();
            // allMailList是当前物理item的list
            // 先destroy所有gameObj。再创建新的gameObj
            int num = content.childCount;
            // Every existing row is destroyed. New rows are only added through createMail as
            // prefabs arrive.
            for (int i = num - 1; i >= 0; i--)
            {
                UnityEngine.Object.Destroy(content.GetChild(i).gameObject);
            }
            for (int i = 0; i < Model<MailModel>.Self.mailList.Count; i++)
            {
                if (!Model<MailModel>.Self.deletList.Contains(Model<MailModel>.Self.mailList[i].id))
                {
                    // One prefab load is started per non-deleted mail. The rows are not yet tied
                    // to a particular mail; resortItem binds them later.
                    Singleton<ResManager>.Self.loadPrefab("Prefab/Items/mailItem", o =>
                    {
                        if (version == loadVersion)
                        {
                            createMail(o);
                        }
                        else
                        {
                            UnityEngine.Object.Destroy(o);
                        }
                    });
                }
            }
            // allMailList was just cleared, so unless loadPrefab already delivered rows
            // synchronously, this pass only clears the detail pane and re-reads the previously
            // selected id. The full bind and sort happens when createMail sees the last row.
            refresh();
        }

        private void refresh()
        {
            resortItem();

            deleteCurrentBtn.SetActive(false);
            rewarded.SetActive(false);
            getCurrentBtn.SetActive(false);
            titleText.text = string.Empty;
            msgText.text = string.Empty;

            for (int i = 0; i < rewardItems.Count; i++)
            {
                rewardItems[i].SetActive(false);
            }
            // With no rows, _currentMailId keeps its old value, and readMail shows the mask if
            // that id is gone or deleted.
            if (allMailList.Count > 0)
            {
                _currentMailId = allMailList[0].Id;
            }
            readMail(_currentMailId);
            // Reports the selected id to listeners together with E_Cmd.readMail.
            sendEvent(E_Cmd.foceUpdateMailFlag, E_Cmd.readMail, _currentMailId);
        }

        /// <summary>
        /// 刷新所有物理项item。更新邮件已读和未读状态
        /// 不需要删除或者新增物理项 排序
        /// </summary>
        void refreshAllMail()
        {
            // Rows are neither added nor removed here, so the existing order and bindings stay.
            // Only their tags are refreshed.
            for (int i = 0; i < allMailList.Count; i++)
            {
                allMailList[i].refreshUI();
            }
            readMail(_currentMailId);
        }

        void readMail(int id)
        {
            // The pane starts masked and is unmasked only if the id matches a mail that is not
            // deleted.
            mailMask.SetActive(true);
            mailContent.SetActive(false);
            _currentMailId = id;
            for (int i = 0; i < Model<MailModel>.Self.mailList.Count; i++)
            {
                var vo = Model<MailModel>.Self.mailList[i];
                if (id == vo.id && !Model<MailModel>.Self.deletList.Contains(id))
                {
                    mailMask.SetActive(false);
                    mailContent.SetActive(true);
                    // Once the read reward has been claimed, delete and the rewarded marker show.
                    // Otherwise only the claim button shows.
                    deleteCurrentBtn.SetActive(vo.IsGetReadWard);
                    rewarded.SetActive(vo.IsGetReadWard);
                    getCurrentBtn.SetActive(!vo.IsGetReadWard);
                    // Both buttons carry the mail id, so their click handlers act on the displayed
                    // mail.
                    deleteCurrentBtn.GetComponent<ClickEvent>().intParam = id;
                    getCurrentBtn.GetComponent<ClickEvent>().intParam = id;
                    titleText.text = vo.title;
                    msgText.text = vo.msg;
                    // A mail with no reward string can always be deleted, and the divider, reward
                    // label and reward background are hidden.
                    if (string.IsNullOrEmpty(vo.reward))
                    {
                        deleteCurrentBtn.SetActive(true);
                        rewarded.SetActive(false);
                        getCurrentBtn.SetActive(false);
                        GameObject line = mailContent.F("line");
                        GameObject rewardName = mailContent.F("rewardName");
                        GameObject rewardBg = mailContent.F("rewardBg");
                        line.SetActive(false);
                        rewardName.SetActive(false);
                        rewardBg.SetActive(false);
                    }
                    else
                    {
                        showMailReward(vo.reward);
                    }
                    break;
                }
            }
        }
           
        void showMailReward(string str)
        {

            if (str != string.Empty)
            {
                GameObject rewardBg = mailContent.F("rewardBg");
                rewardBg.SetActive(true);
                for (int i = 0; i < rewardItems.Count; i++)
                {
                    rewardItems[i].SetActive(false);
                }
                List<long[]> arrList = new List<long[]>();
                // Each parsed entry is used with index 0 as the item id and index 1 as the amount.
                arrList = Functions.itemStr2IntList(str);
                GameConfigItemBaseSetting item;
                for (int i = 0; i < arrList.Count; i++)
                {
                    item = GameConfigItemBaseSettings.Get((int)arrList[i][0]);
                    rewardItems[i].SetActive(true);
                    Singleton<GameResManager>.Self.getItemByName(rewardItems[i].transform.Find("icon").GetComponent<Image>(),
                        item.icon);
                    rewardItems[i].transform.Find("icon").GetComponent<ClickItemInfo>().itemId = (int)arrList[i][0];
                    // Item 112 is formatted with the same converter used for the redGold balance.
                    // Every other item uses the short number form.
                    if (arrList[i][0]==112)
                    {
                        rewardItems[i].transform.Find("num").GetComponent<Text>().text =
                            Functions.convertRedPacketNum2RmbNumStr(arrList[i][1]);
                    }
                    else
                    {
                        rewardItems[i].transform.Find("num").GetComponent<Text>().text =
                        Functions.convertLongStr2ShortStr(arrList[i][1] + string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// 对所有存储邮箱的进行重新排序
        /// </summary>
        private void resortItem()
        {
            //把被删除的邮箱从显示列表中删除
            int num = 0;
            // Walks mailList in model order and binds each non-deleted mail to the next row. num
            // stops at the number of rows that exist, so extra mails are skipped.
            for (int i = 0; i < Model<MailModel>.Self.mailList.Count; i++)
            {
                if (num < allMailList.Count && !Model<MailModel>.Self.deletList.Contains(Model<MailModel>.Self.mailList[i].id))
                {
                    allMailList[num].setUI(Model<MailModel>.Self.mailList[i]);
                    num++;
                }
            }

            for (int i = 0; i < allMailList.Count; i++)
            {
                // Every row is detached and then re-attached one by one in sorted order, so the
                // re-attach order follows the sort.
                allMailList[i].gameObject.setParent(null, true);
            }

			// Uses MailItem.CompareTo, so the newest createTime comes first.
			allMailList.Sort();
			
            for (int i = 0; i < allMailList.Count; i++)
            {
                allMailList[i].gameObject.setParent(content, false);
            }
        }
        private void createMail(GameObject o)
        {
            MailItem item = o.Get<MailItem>();
            allMailList.Add(item);
            itemLoadNum++;
            // refresh runs only when the last expected row arrives. For example, with 5 mails and
            // 1 deleted id, it runs on the 4th row.
            if (itemLoadNum == Model<MailModel>.Self.mailList.Count - Model<MailModel>.Self.deletList.Count)
            {
                refresh();
            }
        }
	}
}
