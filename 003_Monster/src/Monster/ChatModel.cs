/*
 * Keeps the last 30 chat messages in three rolling queues: all messages, talk_type 1, and
 * talk_type 2. Sending costs one of item chatItemId, which is checked through BagModel before the
 * filtered text goes to the server.
 */
using System;
using System.Collections.Generic;
using FrameWork;
using UnityEngine;

namespace Monster
{
	public class ChatModel : Model<ChatModel>{

		public Queue<ChatVo> allMsgQueue;
		public Queue<ChatVo> sysMsgQueue;
		public Queue<ChatVo> playerMsgQueue;

		private int countLimit = 30;
		public int chatItemId = 1101;
		private int costCount = 1;

		private ChatModel(){
			allMsgQueue = new Queue<ChatVo>();
			sysMsgQueue = new Queue<ChatVo>();
			playerMsgQueue = new Queue<ChatVo>();
		}

		/// <summary>
		/// When a queue is full, the oldest entry is removed before the new one is added, so the
		/// 31st message pushes out the first. Messages of any other talk_type go only into
		/// allMsgQueue.
		/// </summary>
		public void updateData(ChatVo data){

			if (data.talk_type == "1") {
				if (sysMsgQueue.Count >= countLimit)
					sysMsgQueue.Dequeue ();
				sysMsgQueue.Enqueue (data);
			}

			if (data.talk_type == "2") {
				if (playerMsgQueue.Count >= countLimit)
					playerMsgQueue.Dequeue ();
				playerMsgQueue.Enqueue (data);
			}
				
			if (allMsgQueue.Count >= countLimit)
				allMsgQueue.Dequeue ();
			allMsgQueue.Enqueue (data);
		}

		/// <summary>
		/// Returns every stored ChatVo and then clears BaseVos, so the next call returns only
		/// messages added after this one.
		/// </summary>
		public List<ChatVo> getLastMsgList(string type){
			var resList = new List<ChatVo> ();
			foreach(var vo in BaseVos){
				resList.Add(vo.Value as ChatVo);
			}
			BaseVos.Clear ();
			return resList;
		}

		/// <summary>发送聊天消息</summary>
		public void sendChatMsg(string message, Action cb = null)
		{
			if (!Model<BagModel>.Self.isItemEnough(costCount, chatItemId))
			{
				return;
			}
			// Sensitive words are replaced with asterisks before the message is sent.
			string sensitiveStr = Singleton<SensitiveWordMgr>.Self.Replace(message, '*');
			sendMsg("Index/Talk/send", "msg", sensitiveStr);
		}
	}
}
