/*
 * One avatar-frame choice. setUI stores the frame id and the VIP level it needs, draws the frame
 * and icon, and tags the select button with the id. refreshUI then marks the frame as in use,
 * selectable, or locked behind VIP, depending on the player's current frame and VipLv.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using AppSettings;

namespace Monster
{
	public class PlayerFrameItem : MonoBehaviour, System.IComparable
	{
		public GameObject lockObj;
		public Text descText;
		public Image icon;
		public Image frame;
		private int _itemId;
		private int needVip;

		public void setUI (GameConfigPlayerFrameSetting conf)
		{
			_itemId = conf.ID;
			needVip = conf.need_vip;
			Singleton<GameResManager>.Self.getPlayerFrameByName (frame, conf.image_frame);
			Model<PlayerModel>.Self.getUserIcon (icon, conf.ID.ToString (), string.Empty);
			transform.Find ("select").Get<ClickEvent> ().intParam = _itemId;
			var index = 1;
			// If avatarBorder does not parse, TryParse leaves 0. A 0 from either path is turned
			// into 1, making frame 1 the default.
			int.TryParse (Model<PlayerModel>.Self.Vo.avatarBorder, out index);
			if (index == 0) {
				index = 1;
			}
			refreshUI (index);
		}

		public void refreshUI (int severIndex)
		{
			transform.Find ("select").Get<ClickEvent> ().enabled = true;
			// The in-use check runs first, so the current frame is never shown as locked, even
			// when VipLv is below need_vip.
			if (severIndex == _itemId) {
				descText.text = "使用中";
				lockObj.SetActive (false);
			} else if (Model<PlayerModel>.Self.Vo.VipLv >= needVip) {
				descText.text = string.Empty;
				lockObj.SetActive (false);
			} else {
				descText.text = "VIP" + needVip + "开启";
				// Disabling the ClickEvent blocks selection; refreshUI re-enables it first on
				// every call.
				transform.Find ("select").Get<ClickEvent> ().enabled = false;
				lockObj.SetActive (true);
			}
		}

		/// <summary>
		/// Sorts by _itemId in ascending order.
		/// </summary>
		public int CompareTo (object obj)
		{
			var a = obj as PlayerFrameItem;
			if (a._itemId > _itemId) {
				return -1;
			} else {
				return 1;
			}
		}
	}
}
