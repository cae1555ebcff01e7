/*
 * Keeps the mail list and handles read, claim and delete requests that arrive as events.
 * updateMail merges each incoming MailVo by id and records claimed mails in getList. Deletion is
 * only allowed for mails in getList, and deleted ids are collected in deletList. Claims go through
 * BagModel, whose Type is set to allItem before the request; its rewards are then popped on
 * success or cleared on error.
 */
using AppSettings;
using FrameWork;
using LuaFramework;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Monster
{
    public class MailModel : Model<MailModel>
    {
        public List<MailVo> mailList;
        public List<int> deletList;
        List<int> getList;
        /// <summary>
        /// The lists are created before the event handlers are registered, so no handler sees a
        /// null list.
        /// </summary>
        MailModel() : base()
        {
            mailList = new List<MailVo>();
            deletList = new List<int>();
            getList = new List<int>();
            onEvent(E_Cmd.readMail, readMail);
            onEvent(E_Cmd.getCurrentMailReward, getMailReward);
            onEvent(E_Cmd.getAllMailReward, getAllMailReward);
            onEvent(E_Cmd.deleteCurrentMail, deleteReadMail);
            onEvent(E_Cmd.deleteAllReadMail, deleteAllReadMail);
        }
        public void updateMail(MailVo data)
        {
            var need = false;
            // Every entry with the same id is replaced, raising refreshMail once per match; a new
            // id is appended instead and raises reLoadMail.
            for (int i = 0; i < mailList.Count; i++)
            {
                if (mailList[i].id == data.id)
                {
                    mailList[i] = data;
                    need = true;
                    sendEvent(E_Cmd.refreshMail);
                }
            }
            if (!need)
            {
                mailList.Add(data);
                sendEvent(E_Cmd.reLoadMail);
            }

            // Claimed ids are what deleteReadMail checks against; getList grows here and is
            // emptied only by deleteAllReadMail.
            if (data.IsGetReadWard && !getList.Contains(data.id))
            {
                getList.Add(data.id);
            }

            // The mail red point is turned on while a mail is unclaimed or unread; it is never
            // turned off here.
            if (!data.IsGetReadWard || data.isRead == 0)
            {
                sendEvent(GameEvent.CTRL_RED_POINT, E_NewFlag.mail, true);
            }
        }
        public void readMail(int id)
        {
            for (int i = 0; i < mailList.Count; i++)
            {
                // A mail already read skips the request; an id not in mailList is still sent.
                if (mailList[i].id == id && mailList[i].isRead != 0) return;
            }
            sendMsg("Index/Mail/Read", "mail_ids", id.ToString());
        }

        public void getMailReward(int id)
        {
            // An id already in getList is not claimed again.
            for (int i = 0; i < getList.Count; i++)
            {
                if (getList[i] == id) return;
            }
            Model<BagModel>.Self.Type = E_RecordRes.allItem;
            sendMsg("Index/Mail/Getreward", delegate (bool isErr)
            {
                if (isErr)
                {
                    Model<BagModel>.Self.clearRewards();
                }
                else
                {
                    Model<BagModel>.Self.popReward();
                }
            }, "mail_id", id.ToString());
        }
        public void getAllMailReward()
        {
            Model<BagModel>.Self.Type = E_RecordRes.allItem;
            // Sends mail_id "0" to the same endpoint instead of a single id.
            sendMsg("Index/Mail/Getreward", delegate (bool isErr)
            {
                if (isErr)
                {
                    Model<BagModel>.Self.clearRewards();
                }
                else
                {
                    Model<BagModel>.Self.popReward();
                }
            }, "mail_id", "0");
        }


        public void deleteReadMail(int id)
        {
            // A mail must be in getList before it can be deleted; otherwise a tip is shown and
            // nothing is sent.
            if (!getList.Contains(id))
            {
                Singleton<UIManager>.Self.popTip("邮件奖励未领取，不能删除");
                return;
            }
            // The id is added to deletList before either request, so it stays listed even if a
            // later request fails.
            deletList.Add(id);
            var vo = getVo<MailVo>(id);
            // When the stored record has no reward string, a claim request goes first and the
            // delete follows only if that succeeds; otherwise the delete is sent at once.
            if (string.IsNullOrEmpty(vo.reward))
            {
                sendMsg("Index/Mail/Getreward", delegate (bool isErr)
                {
                    if (!isErr)
                    {
                        sendMsg("Index/Mail/delete", "mail_id", id.ToString());
                        sendEvent(E_Cmd.reLoadMail);


                    }
                }, "mail_id", id);
            }
            else
            {
                sendMsg("Index/Mail/delete", "mail_id", id.ToString());
                sendEvent(E_Cmd.reLoadMail);
            }
        }

        public void deleteAllReadMail()
        {
            // Every claimed id moves into deletList without duplicates. getList is then emptied,
            // and a single delete request with mail_id "0" follows.
            for (int i = 0; i < getList.Count; i++)
            {
                if (!deletList.Contains(getList[i]))
                {
                    deletList.Add(getList[i]);
                }
            }
            getList.Clear();
            sendMsg("Index/Mail/delete", "mail_id", "0");
            sendEvent(E_Cmd.reLoadMail);

        }
    }
}
