/*
 * Stores a pet's owner, id, counts and config id. updateData refreshes them and forwards the
 * instance to PetModel.updatePetData.
 */
using FrameWork;
using UnityEngine;
using System.Collections.Generic;

namespace Monster
{
	public class PetVo : BaseVo
	{
		public int user_id;
		public string pet_id;
		public int count;
		public int buy_count;
		public int buy_count_diamond;

		public int conf_id;

		public PetVo ()
		{
		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			updateData ();
		}

		public void updateData ()
		{
			user_id = getInt ("user_id", user_id);
			pet_id = getStr ("pet_id", pet_id);
			count = getInt ("count", count);
			buy_count = getInt ("buy_count", buy_count);
			// buy_count_diamond is taken from the diamond_count key.
			buy_count_diamond = getInt ("diamond_count", buy_count_diamond);
			conf_id = getInt ("conf_id", conf_id);
			// This is called after every field is assigned, so the model sees the updated values.
			Model<PetModel>.Self.updatePetData(this);
		}
	}
}
