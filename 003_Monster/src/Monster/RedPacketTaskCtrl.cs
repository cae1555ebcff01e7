/*
 * Caches the rows of one config table per task tab as an ArrayList, built the first time its
 * getter runs and reused after that. The views pick a list by page and read each row's fields by
 * name, so the lists stay untyped. The controller also holds the selected page. The task views
 * write it after showing a page, and RedPacketTaskView reads it to choose its opening page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using FrameWork;
using AppSettings;

namespace Monster
{
	public class RedPacketTaskCtrl:Controller<RedPacketTaskCtrl>
	{

		/// <summary>
		/// Each list stays null until its getter first runs. After that it keeps the rows read at
		/// that moment and is not rebuilt here.
		/// </summary>
		private ArrayList _chargeItems;
		private ArrayList _redMonthItems;
		private ArrayList _redDayItems;
		private ArrayList _luckDayItems;
		private ArrayList _luckMonthItems;

		private ArrayList _happyDayItems;
		private ArrayList _happyMonthItems;

		private ArrayList _honorDayItems;
		private ArrayList _honorMonthItems;

		private ArrayList _superDayItems;
		private ArrayList _superMonthItems;
		/// <summary>
		/// Holds an E_RedTaskType as its int value, taken with GetHashCode. This is the form the
		/// showRedTaskPage event and the views' switches use. It starts at RED_DAY.
		/// </summary>
		public int currentSelectPage = E_RedTaskType.RED_DAY.GetHashCode ();

		/// <summary>
		/// Null until a RedPacketTaskView registers itself through addView. Also null if the
		/// attached view is of another type, because of the as cast.
		/// </summary>
		public RedPacketTaskView MyView {
			get {
				return this.View as RedPacketTaskView;
			}
		}

		/// <summary>
		/// Copies every recharge task row on first read. If GetAll yields no rows, the list is
		/// empty but not null, and it is not filled again later.
		/// </summary>
		public ArrayList ChargeItems {
			get {
				if (null == _chargeItems) {
					_chargeItems = new ArrayList ();
					foreach (var item in GameConfigTaskRechargeSettings.GetAll()) {
						_chargeItems.Add (item);
					}
				}
				
				return _chargeItems;
			}
		}

		public ArrayList RedDayItems {
			get {
				if (null == _redDayItems) {
					_redDayItems = new ArrayList ();
					foreach (var item in GameConfigTaskRedpacketDaySettings.GetAll()) {
						_redDayItems.Add (item);
					}
				}
				
				return _redDayItems;
			}
		}

		/// <summary>
		/// The month list reads GameConfigTaskRedpacket, the table whose name has no Month in it.
		/// </summary>
		public ArrayList RedMonthItems {
			get {
				if (null == _redMonthItems) {
					_redMonthItems = new ArrayList ();
					foreach (var item in GameConfigTaskRedpacketSettings.GetAll()) {
						_redMonthItems.Add (item);
					}
				}
				
				return _redMonthItems;
			}
		}

		/// <summary>
		/// The lucky lists read the RedpacketDayLucky and RedpacketLucky tables.
		/// </summary>
		public ArrayList LuckDayItems {
			get {
				if (null == _luckDayItems) {
					_luckDayItems = new ArrayList ();
					foreach (var item in GameConfigTaskRedpacketDayLuckySettings.GetAll()) {
						_luckDayItems.Add (item);
					}
				}
				
				return _luckDayItems;
			}
		}

		public ArrayList LuckMonthItems {
			get {
				if (null == _luckMonthItems) {
					_luckMonthItems = new ArrayList ();
					foreach (var item in GameConfigTaskRedpacketLuckySettings.GetAll()) {
						_luckMonthItems.Add (item);
					}
				}
				
				return _luckMonthItems;
			}
		}

		public ArrayList HonorDayItems {
			get {
				if (null == _honorDayItems) {
					_honorDayItems = new ArrayList ();
					foreach (var item in GameConfigTaskHonourDaySettings.GetAll()) {
						_honorDayItems.Add (item);
					}
				}
				
				return _honorDayItems;
			}
		}

		public ArrayList HonorMonthItems {
			get {
				if (null == _honorMonthItems) {
					_honorMonthItems = new ArrayList ();
					foreach (var item in GameConfigTaskHonourMonthSettings.GetAll()) {
						_honorMonthItems.Add (item);
					}
				}
				
				return _honorMonthItems;
			}
		}

		/// <summary>
		/// The Happy lists read the Redsuangfang tables.
		/// </summary>
		public ArrayList HappyDayItems {
			get {
				if (null == _happyDayItems) {
					_happyDayItems = new ArrayList ();
					foreach (var item in GameConfigTaskRedsuangfangDaySettings.GetAll()) {
						_happyDayItems.Add (item);
					}
				}
				
				return _happyDayItems;
			}
		}

		public ArrayList HappyMonthItems {
			get {
				if (null == _happyMonthItems) {
					_happyMonthItems = new ArrayList ();
					foreach (var item in GameConfigTaskRedsuangfangMonthSettings.GetAll()) {
						_happyMonthItems.Add (item);
					}
				}
				
				return _happyMonthItems;
			}
		}

		/// <summary>
		/// The Super lists read the Goodluck tables.
		/// </summary>
		public ArrayList SuperDayItems {
			get {
				if (null == _superDayItems) {
					_superDayItems = new ArrayList ();
					foreach (var item in GameConfigTaskGoodluckDaySettings.GetAll()) {
						_superDayItems.Add (item);
					}
				}
				
				return _superDayItems;
			}
		}

		public ArrayList SuperMonthItems {
			get {
				if (null == _superMonthItems) {
					_superMonthItems = new ArrayList ();
					foreach (var item in GameConfigTaskGoodluckMonthSettings.GetAll()) {
						_superMonthItems.Add (item);
					}
				}
				
				return _superMonthItems;
			}
		}
	}
}
