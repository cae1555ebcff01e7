/*
 * Displays one mail as a row in the inbox list. setUI copies a MailVo into private fields and
 * labels. The IsRead and IsGet setters switch the unread, read and reward tag objects. refreshUI
 * re-reads the read and claim flags for this row's id from the shared MailModel list. CompareTo
 * orders rows by creation seconds so that List.Sort puts the newest mail first. IsRead must be
 * assigned before IsGet, because the IsGet setter reads IsRead to decide which tags to show.
 */
using FrameWork;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
	public class MailItem : MonoBehaviour, IComparable
    {
        public GameObject icon;
        public GameObject iconDisable;
        public Text titleText;
        public Text sendDateText;
        public GameObject tagRead;
        public GameObject tagUnread;
        public GameObject tagReward;

        /** 邮箱id*/
        private int _id;
        /**邮件标题*/
        private string _title;
        /**邮件类型*/
        private string _mailType;
        /**是否读某个邮箱*/
        private int _isRead;
        /**是否领取邮箱奖励*/
        private int _isGet;
        /**现在时间戳*/
        private long _createTime;
        /**领取附件的时间*/
        private string _getRewardDate;
        /**发送邮件的日期*/
        private string _sendDate;

        public int Id
        {
            get { return _id; }
        }

        public int IsRead
        {
            get { return _isRead; }
            set
            {
                _isRead = value;
                if (_isRead == 0)
                {
                    tagUnread.SetActive(true);
                    tagRead.SetActive(false);
                    tagReward.SetActive(false);
                }
                else
                {
                    tagUnread.SetActive(false);
                    tagRead.SetActive(true);
                    tagReward.SetActive(false);
                }
            }
        }

        public int IsGet
        {
            get { return _isGet; }
            set
            {
                _isGet = value;
                // While the mail is unread, the read and reward tags stay hidden and only
                // tagUnread, set by the IsRead setter, shows. Once read, exactly one of tagRead or
                // tagReward is shown, depending on _isGet.
                if (IsRead == 0)
                {
                    tagRead.SetActive(false);
                    tagReward.SetActive(false);
                }
                else
                {
                    tagRead.SetActive(_isGet == 0);
                    tagReward.SetActive(_isGet != 0);
                }
            }
        }
        public string SendDate
        {
            get { return _sendDate; }
            set
            {
                _sendDate = value;
                // Needs at least 19 characters, or Substring throws ArgumentOutOfRangeException. A
                // value laid out as yyyy-MM-dd HH:mm:ss becomes yyyy年MM月dd日 HH:mm:ss, and
                // Substring(10, 9) keeps the leading space before the time.
                sendDateText.text = _sendDate.Substring(0, 4) + "年" + _sendDate.Substring(5, 2) + "月" +
                                    _sendDate.Substring(8, 2) + "日" + _sendDate.Substring(10, 9);
            }
        }
        /**设置UI数据*/
        public void setUI(MailVo data)
        {
            this._id = data.id;
            this.titleText.text = data.title;
            this._mailType = data.mailType;
            // IsRead has to come before IsGet so that the IsGet setter sees this mail's read state
            // rather than the previous binding's.
            this.IsRead = data.isRead;
            this.IsGet = data.isGet;
            this.SendDate = data.createTime;
            // _createTime is the sort key compared in CompareTo.
            _createTime = Utils.getNowSeconds(data.createTime);
            // Tags the row's click handler with the mail id, so a click reports which mail was
            // chosen.
            this.transform.GetComponent<ClickEvent>().intParam = _id;
        }

        public void refreshUI()
        {
            for (int i = 0; i < Model<MailModel>.Self.mailList.Count; i++)
            {
                // There is no break, so if several entries share the id, the last one wins.
                if (Model<MailModel>.Self.mailList[i].id == _id)
                {
                    IsRead = Model<MailModel>.Self.mailList[i].isRead;
                    IsGet = Model<MailModel>.Self.mailList[i].isGet;
                }
            }
        }
        #region
        public int CompareTo(object obj)
        {
            MailItem mailItem = obj as MailItem;
            // A larger timestamp returns -1, so it sorts earlier. Rows with times 200 and 100 end
            // up ordered 200 then 100.
            if (this._createTime > mailItem._createTime)
            {
                return -1;
            }
            else if (this._createTime < mailItem._createTime)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        #endregion
	}
}
