/*
 * Moves the assigned UI objects by stored offsets. Left objects move right by _offsetW, right
 * objects move left by a third of it, and bottom objects move up by _offsetH. Empty slots are
 * skipped, and nothing moves, bottom objects included, while _offsetW is zero or below.
 */
using UnityEngine;
using FrameWork;
//修正坐标
namespace Monster {
	public class SafeCanvas : MonoBehaviour {
		public GameObject[] leftObjs;
		public GameObject[] rightObjs;
		public GameObject[] bottomObjs;

		private float _offsetW;
		private float _offsetH;

		void Awake () {
		}

		/// <summary>
		/// For example, with _offsetW 90, left objects move +90 on x and right objects move -30.
		/// </summary>
		private void offsetObj(){
			if (_offsetW <= 0)
				return;

			if (leftObjs != null && leftObjs.Length > 0) 
			{
				for (int i = 0; i < leftObjs.Length; i++) 
				{
					if (leftObjs[i]==null)
						continue;
					RectTransform tr = GoExtension.Get<RectTransform>(leftObjs[i]);
					Vector2 pos = tr.anchoredPosition;
					tr.anchoredPosition = new Vector2 (pos.x + _offsetW, pos.y);
				}
			}
			if (rightObjs != null && rightObjs.Length > 0) 
			{
				for (int i = 0; i < rightObjs.Length; i++) 
				{
					if (rightObjs[i]==null)
						continue;
					RectTransform tr = GoExtension.Get<RectTransform>(rightObjs[i]);
					Vector2 pos = tr.anchoredPosition;
					tr.anchoredPosition = new Vector2 (pos.x - _offsetW/3f, pos.y);
				}
			}
			if (bottomObjs != null && bottomObjs.Length > 0) 
			{
				for (int i = 0; i < bottomObjs.Length; i++) 
				{
					if (bottomObjs[i]==null)
						continue;
					RectTransform tr = GoExtension.Get<RectTransform>(bottomObjs[i]);
					Vector2 pos = tr.anchoredPosition;
					tr.anchoredPosition = new Vector2 (pos.x, pos.y + _offsetH);
				}
			}
		}
	}
}
