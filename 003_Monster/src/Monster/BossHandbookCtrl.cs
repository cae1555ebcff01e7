/*
 * Lazily builds and caches the list of monster head configs that the boss handbook view reads by
 * index; the first ItemList call copies every entry and later calls return that same list.
 */
using System.Collections.Generic;
using AppSettings;
using FrameWork;

namespace Monster
{
	public class BossHandbookCtrl : Controller<BossHandbookCtrl>
	{
		List<GameConfigMonsterHeadSetting> _itemList;

		public BossHandbookView MyView
		{
			get { return View as BossHandbookView; }
		}

		public List<GameConfigMonsterHeadSetting> ItemList()
		{
			if (_itemList == null)
			{
				_itemList = new List<GameConfigMonsterHeadSetting>();
				foreach (var t in GameConfigMonsterHeadSettings.GetAll())
				{
					_itemList.Add(t);
				}
			}
			return _itemList;
		}
	}
}
