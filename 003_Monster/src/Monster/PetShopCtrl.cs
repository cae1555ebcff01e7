/*
 * Pet shop controller. It exposes its view as PetShopView and builds, on first access, a cached
 * list of every entry that GameConfigPetSettings.GetAll returns.
 */
using System.Collections.Generic;
using FrameWork;
using AppSettings;
using UnityEngine;

namespace Monster
{
	public class PetShopCtrl : Controller<PetShopCtrl>
	{
		public PetShopView MyView { get { return View as PetShopView; } }
		List<GameConfigPetSetting> _items;
		public List<GameConfigPetSetting> PetShopItems {
			get {
				// Filled on the first read and reused after that, so every caller gets the same
				// list instance.
				if (_items == null) {
					_items = new List<GameConfigPetSetting> ();
					foreach (var item in GameConfigPetSettings.GetAll()) {
						_items.Add (item);
					}
				}
				return _items;
			}
		}
	}
}
