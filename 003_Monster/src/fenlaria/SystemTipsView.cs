/*
 * Scrolling banner for notices. AddMsg wraps a notice in colour markup and clones the "content"
 * label into a hidden StuScollUnit placed at the right screen edge. SYSTEM notices wait in a
 * queue, and any other type goes straight to the active list. Update moves active labels left.
 * When the last label's right end clears the right margin, it queues the fixed system text and
 * activates the next queued message. Labels are destroyed once past the left edge. The banner
 * closes when nothing is active or queued. Instance is set in Awake and cleared on disable.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace fenlaria
{
	/// <summary>
	/// One notice. AddMsg(StuNoticeUnit) reads only name, content and type.
	/// </summary>
	public class StuNoticeUnit
	{
		/// <summary>
		/// 播放次数
		/// </summary>
		public int time;
		/// <summary>
		/// 玩家名字
		/// </summary>
		public string name;
		/// <summary>
		/// 显示的内容
		/// </summary>
		public string content;
		/// <summary>
		/// 通知档次类别
		/// </summary>
		public E_MsgType type;

        /// <summary>
        /// 是否循环在跑马灯
        /// </summary>
        public bool isLoop;
	}

	public class SystemTipsView : MonoBehaviour
	{
		#region 字段

		//显示时间
		private const float DelayTime = 6;
		/// <summary>
		/// Tracks whether "in" was last played, so each change plays at most one clip.
		/// </summary>
		private bool _isOpen = false;
		private GameObject _obTemplet;
		private Animation _ani;
		public const string aninAppear = "in";
		public const string aninDisapear = "out";

		private static SystemTipsView _instance;

		/// <summary>
		/// ActiveMsg drains these in order: system, then self, then broadcast.
		/// </summary>
		private ArrayList _sysListMsg = new ArrayList();
        private ArrayList _selflistMsg = new ArrayList();
		private ArrayList _broadcastListMsg = new ArrayList();

		private ArrayList _activeListMsg = new ArrayList();

		/// <summary>
		/// Multiplied by Time.fixedDeltaTime on each Update.
		/// </summary>
		public int MoveSpeed = 180;

		/// <summary>
		/// Margin from the right edge that the last label's end must pass before the next message
		/// starts.
		/// </summary>
		public int space = 30;

		#endregion

		public static SystemTipsView Instance
		{
			get { return _instance; }
		}

		private void RegisterEvent()
		{

		}

		void Awake()
		{
			_obTemplet = transform.Find("content").gameObject;
			_ani = GetComponent<Animation>();
			RegisterEvent();
			_instance = this;
			SendSystemMesg("水果机测试测");
		}


		void OnDisable()
		{
			// Disabling destroys this banner object and clears Instance.
			Destroy(gameObject);
			_instance = null;
		}

		private StuScollUnit CreateLable(string msg)
		{
			GameObject go = Instantiate(_obTemplet);
			go.SetActive(false);
			go.transform.SetParent(_obTemplet.transform.parent);
			Text txt = go.GetComponent<Text>();
			txt.transform.localPosition = Vector3.zero;
			txt.text = msg;
			go.SetActive(false);
			StuScollUnit unit = new StuScollUnit()
			{
				node = go,
				label = txt

			};
			// Starting x is the screen width, so the label begins off the right edge.
			go.transform.localPosition = new Vector3(Screen.width, go.transform.localPosition.y, go.transform.localPosition.z);
			return unit;
		}

		/// <summary>
		/// Wraps a name and content into a one-time system notice. AddMsg(StuNoticeUnit) adds the
		/// name colour tags.
		/// </summary>
		public void AddMsg(object parma)
		{
			// This is an explicit cast, so a non-StuNoticeUnit argument throws. Only name and
			// content are copied.
			StuNoticeUnit msgUnit1 = (StuNoticeUnit)parma;
			StuNoticeUnit msgUnit = new StuNoticeUnit();
			msgUnit.name = msgUnit1.name;
			msgUnit.content = msgUnit1.content;
			msgUnit.time = 1;
            msgUnit.type = E_MsgType.SYSTEM;
            
            AddMsg(msgUnit);
		}

		public void AddMsg(StuNoticeUnit unit)
		{
			// Plays "in" only if the banner was closed.
			IsOpen = true;
            // Overwrites the passed unit's content. Name 系统 and content hi become
            // "<color=#ffff00>系统 : </color><color=#ffffff>hi</color>".
            unit.content = "<color=#ffff00>" + unit.name + " : </color>" + "<color=#ffffff>" + unit.content + "</color>";
            StuScollUnit su = CreateLable(unit.content);
			E_MsgType k = unit.type;
			switch (k)
			{
			    case E_MsgType.SYSTEM:    
				    _sysListMsg.Add(su);
				    break;
                default:
                    _activeListMsg.Add(su);
                    break;
			}
		}

		void Update()
		{
			if (_activeListMsg.Count > 0)
			{
				for (int i = 0; i < _activeListMsg.Count; i++)
				{
					StuScollUnit unit = _activeListMsg[i] as StuScollUnit;
					GameObject ob = unit.node;
					ob.SetActive(true);
					Vector3 curPos = ob.transform.position;
					// With MoveSpeed 180 and a fixed step of 0.02, each label moves 3.6 units per
					// frame.
					curPos.x -= Time.fixedDeltaTime * MoveSpeed;
					ob.transform.position = curPos;

					// Only the newest label triggers the next one. With Screen.width 1080, space
					// 30 and a width of 400, the trigger happens once x is below 650.
					if (i == _activeListMsg.Count - 1)
					{
						if (curPos.x + unit.label.preferredWidth < Screen.width - space)
						{
							SendSystemMesg("水果机测试测");
							ActiveMsg();
						}
					}

					// A label is removed only when x is below −(Screen.width + width).
					if (curPos.x < -(Screen.width + unit.label.preferredWidth))
					{
						Destroy(unit.node);
						_activeListMsg.RemoveAt(i);
					}
				}
			}
			else
			{
				// With nothing active, the next queued message is pulled in. If there is none,
				// "out" plays once.
				bool haveMsg = ActiveMsg();
				if (!haveMsg)
				{
					IsOpen = false;
				}
			}
		}



		/// <summary>
		/// Setter only. Nothing else reads _isOpen.
		/// </summary>
		public bool IsOpen
		{
			set
			{
				if (_isOpen != value)
				{
					_isOpen = value;
					_ani.Play(value ? aninAppear : aninDisapear);
				}
			}
		}

		private class StuScollUnit
		{
			public GameObject node;
			public Text label;
		}

		/// <summary>
		/// Moves at most one message per call and reports whether one moved.
		/// </summary>
		public bool ActiveMsg()
		{
			bool canSeenMsg = false;
            //返回系统消息
			if (_sysListMsg.Count > 0)
			{
				_activeListMsg.Add(_sysListMsg[0]);
				_sysListMsg.RemoveAt(0);
				canSeenMsg = true;
            }     
			else if (_selflistMsg.Count > 0)
			{
				_activeListMsg.Add(_selflistMsg[0]);
				_selflistMsg.RemoveAt(0);
				canSeenMsg = true;
			}
			else if (_broadcastListMsg.Count > 0)
			{
				_activeListMsg.Add(_broadcastListMsg[0]);
				_broadcastListMsg.RemoveAt(0);
				canSeenMsg = true;
			}

			return canSeenMsg;
		}

		/// <summary>
		/// 发送系统消息和广播消息
		/// </summary>
		/// <param name="content"></param>
		public void SendSystemMesg(string content)
		{
			StuNoticeUnit unit = new StuNoticeUnit();
			unit.content = content;
			unit.name = "系统";
			unit.time = 1;
			// SYSTEM type sends this notice to the system queue, which has top priority.
			unit.type = E_MsgType.SYSTEM;
			unit.isLoop = true;
			AddMsg(unit);
		}
	}
}
