/*
 * One avatar choice. A null config stands for the player's own head image loaded from head_url
 * with id 0; otherwise the configured icon and ID are used. refreshUI labels the entry matching
 * the player's avatar value as in use.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using AppSettings;

namespace Monster
{
	public class PlayerIconItem : MonoBehaviour, System.IComparable
	{
		public Text descText;
		public Image icon;
		public Image frame;
		private int _itemId;

		public void setUI (GameConfigPlayerHeadSetting conf)
		{
			if (conf == null) {
				_itemId = 0;
				Model<PlayerModel>.Self.getUserIcon (icon, string.Empty, Model<PlayerModel>.Self.Vo.head_url);
			} else {
				_itemId = conf.ID;
				Singleton<GameResManager>.Self.getPlayerIconByName (icon, conf.image_id);
			}
			var index = 0;
			// Unlike frames, an avatar value that does not parse stays 0, which matches the
			// null-config entry.
			int.TryParse (Model<PlayerModel>.Self.Vo.avatar, out index);
			refreshUI (index);
			transform.Find ("select").Get<ClickEvent> ().intParam = _itemId;
		}

		public void refreshUI (int severIndex)
		{
			if (severIndex == _itemId) {
				descText.text = "使用中";
			} else {
				descText.text = string.Empty;
			}
		}

		/// <summary>
		/// Sorts by _itemId in ascending order, so the own-head entry with id 0 comes before any
		/// configured id above 0.
		/// </summary>
		public int CompareTo (object obj)
		{
			var a = obj as PlayerIconItem;
			if (a._itemId > _itemId) {
				return -1;
			} else {
				return 1;
			}
		}
	}
}
