/*
 * Declares the notice controller, which exposes its view cast to NoticeView, and a notice list
 * item that sorts by _id in descending order.
 */
using FrameWork;
using AppSettings;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
	public class NoticeCtrl : Controller<NoticeCtrl>
	{
		public NoticeView MyView { get { return View as NoticeView; } }
	}

	public class NoticeItem : MonoBehaviour, System.IComparable
	{
		public GameObject tag;
		public Text titleText;
		private int _id;
		private NoticeVo _data;
		public NoticeVo Data => _data;

		public void setUI (NoticeVo data)
		{
		}

		/// <summary>
		/// If this _id is smaller than obj's it returns 1, so larger ids sort first. Equal ids also
		/// return -1.
		/// </summary>
		public int CompareTo (object obj)
		{
			var a = obj as NoticeItem;
			if (_id < a._id) {
				return 1;
			} else {
				return -1;
			}
		}
	}
}
