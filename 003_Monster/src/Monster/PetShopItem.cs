/*
 * One row of the pet shop. setUI stores the pet config, fills name, attack and bonus plus the soul
 * and diamond prices from PetModel, and tags both buy buttons with the pet id. refreshUI updates
 * only the prices and the lock state. setUnLock decides what is visible by comparing the pet's
 * level with the player's highest pet level.
 */
using FrameWork;
using AppSettings;
using UnityEngine;
using UnityEngine.UI;

namespace Monster
{
	public class PetShopItem : MonoBehaviour, System.IComparable
	{
		public GameObject lockObj;
		public GameObject soulBtn;
		public GameObject diamondBtn;
		public Image icon;
		public Text needSoulText;
		public Text needDiamondText;
		public Text nameText;
		public Text atkText;
		public Text addAtkText;
		public GameObject adsObj;
		private int _id;
		private GameConfigPetSetting _conf;
		public void setUI (GameConfigPetSetting conf)
		{
			_conf = conf;
			_id = conf.Id;
			nameText.text = conf.name;
			// pet_atk is stored as config text and is parsed to a long before being shortened.
			atkText.text = Functions.convertLongNum2ShortStr (long.Parse (conf.pet_atk), 8);
			addAtkText.text = conf.hero_power + "%";
			needSoulText.text = Functions.convertBigIntShortFormat (Model<PetModel>.Self.buyPetNeedSoul (_id));
			needDiamondText.text = Model<PetModel>.Self.buyPetNeedDiamond (_id);
			soulBtn.GetComponent<ClickEvent> ().strParam = _id.ToString ();
			diamondBtn.GetComponent<ClickEvent> ().strParam = _id.ToString ();
			setUnLock ();
		}

		public void refreshUI ()
		{
			needSoulText.text = Functions.convertBigIntShortFormat (Model<PetModel>.Self.buyPetNeedSoul (_id));
			needDiamondText.text = Model<PetModel>.Self.buyPetNeedDiamond (_id);
			setUnLock ();
		}

		private void setUnLock ()
		{
			// Level -1 marks a secret pet, and diamond -1 means no diamond price. With a highest
			// level of 5: level 3 is unlocked and shows only the soul button. Level 5 is unlocked
			// and matches, so the diamond button also shows if the pet has a diamond price. Level
			// 7 is locked and uses the placeholder icon.
			var isSecret = _conf.level == -1;
			var isUnLock = _conf.level <= Model<PetModel>.Self.getHighestPetLv ();
			var isFree = _conf.level == Model<PetModel>.Self.getHighestPetLv ();
			var hasDiamond = _conf.diamond != -1;
			lockObj.SetActive (isSecret || (!isUnLock && !isFree));
			if (isSecret || (!isUnLock && !isFree)) {
				// Locked and secret pets get the fixed placeholder icon instead of their own.
				Singleton<GameResManager>.Self.getPetIconByName (icon, "I10000");
			} else {
				Singleton<GameResManager>.Self.getPetIconByName (icon, _conf.icon);
			}
			icon.gameObject.SetActive (!isSecret || isUnLock || isFree);
			soulBtn.SetActive (!isSecret && isUnLock);
			diamondBtn.SetActive (!isSecret && isFree && hasDiamond);
		}

		/// <summary>
		/// Sorts by _id in ascending order, so after itemList.Sort the rows follow pet id.
		/// </summary>
		public int CompareTo (object obj)
		{
			var a = obj as PetShopItem;
			if (_id > a._id) {
				return 1;
			} else {
				return -1;
			}
		}
	}
}
