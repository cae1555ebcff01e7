/*
 * Holds one hero's ids, level and equipment levels. updateData can also open the altar display
 * when a hero first appears.
 */
using FrameWork;
using UnityEngine;
using System.Collections.Generic;

namespace Monster
{
	public class HeroVo : BaseVo
	{
		public int conf_id;
		public int id;
		public int user_id;
		public int hero_id;
		public int level;
		public int gun_level;
		public int head_level;
		public int cloth_level;
		public int finger_level;
		public bool isNpc;
		public bool isNew;

		public HeroVo ()
		{
		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			updateData ();
		}

		public void updateData ()
		{
			// This check runs before conf_id is overwritten: a record whose conf_id was 0 or less
			// before this update counts as new.
			bool isNotExist = conf_id <= 0;

			conf_id = getInt ("conf_id", conf_id);
			id = getInt ("id", id);
			user_id = getInt ("user_id", user_id);
			hero_id = getInt ("hero_id", hero_id);
			level = getInt ("level", level);

			gun_level = getInt ("gun_level", gun_level);
			head_level = getInt ("head_level", head_level);
			cloth_level = getInt ("cloth_level", cloth_level);
			finger_level = getInt ("finger_level", finger_level);

			// Boot.I.isReady is required too, so heroes loaded during boot do not open the altar.
			// For example, conf_id going from 0 to 7 after boot sets isNew and shows hero 7.
			isNew = isNotExist && Boot.I.isReady;

			if (isNew) {
				Controller<HeroAltarCtrl>.Self.showHero (conf_id);
			}
		}
	}
}
