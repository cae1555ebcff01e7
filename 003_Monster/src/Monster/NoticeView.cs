/*
 * Builds the notice board from a timer callback 0.15 seconds after Start. For each notice in
 * NoticeModel it clones the hidden title template as a tab, stores the notice index in the tab's
 * ClickEvent and shows the first notice's content. Tab clicks arrive as E_Cmd.showNoticeContent
 * with that index, and showContent swaps the text and resizes the content area. OnDestroy cancels
 * the timer.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using System.Collections.Generic;

namespace Monster
{
	public class NoticeView : View
	{
		public GameObject title;
		public Transform content;
		public Text info;
		public ContentSizeFitter sizefi;
		List<ClickEvent> _evs;
		int timeIndex;
		protected override void Awake ()
		{
			base.Awake ();
			// The template itself stays hidden; only its clones are activated.
			title.gameObject.SetActive (false);
		}

		void Start ()
		{
			_evs = new List<ClickEvent> ();
			onEvent (E_Cmd.showNoticeContent, showContent);
			timeIndex = Timer.create (() => {
				var allNotice = Model<NoticeModel>.Self.allVos;
				for (int i = 0; i < allNotice.Count; i++) {
					var vo = allNotice [i];
					var obj = Instantiate (title);
					obj.transform.SetParent (title.transform.parent);
					obj.transform.localScale = Vector3.one;
					obj.transform.localPosition = Vector3.zero;
					obj.gameObject.SetActive (true);
					var txt = obj.GetChild<Text> ();
					txt.text = vo.name;
					var e = obj.GetChild<ClickEvent> ();
					_evs.Add (e);
					e.intParam = i;
					if (i == 0) {
						info.text = vo.content;
						// The width is fixed at 528 and the height is the text's preferred height
						// plus 20, so the content area grows with the text. anchoredPosition is
						// then reset to zero.
						content.Get<RectTransform> ().sizeDelta = new Vector2 (528, info.preferredHeight + 20);
						content.Get<RectTransform> ().anchoredPosition = Vector2.zero;
					}
					sizefi.enabled = true;
				}

				// Sends index 0 once every tab exists, so the first tab starts as the active one.
				sendEvent (GameEvent.ACTIVE_TAB, E_Cmd.showNoticeContent, 0);
			}, 0.15f);
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();
			Timer.cancle (timeIndex);
		}

		private void showContent (int index)
		{
			// index is the intParam set on the tab's ClickEvent, which is the notice's position in
			// allVos.
			var vo = Model<NoticeModel>.Self.allVos [index];
			info.text = vo.content;
			content.Get<RectTransform> ().sizeDelta = new Vector2 (528, info.preferredHeight + 20);
			content.Get<RectTransform> ().anchoredPosition = Vector2.zero;
		}
	}
}
