/*
 * Row component that holds one red packet day config and sorts by Index alone when a List of these
 * items is sorted.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using AppSettings;
using System;

namespace Monster
{
	public class RedPacketTaskDayItem : MonoBehaviour, IComparable
	{
		public Text desc;
		public Image itemIcon;
		public Image itemFrame;
		public Text itemNum;
		public Text processText;
		public Image processBar;
		public GameObject goBtn;
		public GameObject getBtn;

		private GameConfigTaskRedpacketDaySetting _conf;
		private int _id;
		private int _index;
		public int Index {
			get {
				return _index;
			}
			set {
				_index = value;
			}
		}

		/// <summary>
		/// Stores the row and then calls refreshUI. Index is not set here, so it stays 0 unless a
		/// caller assigns it.
		/// </summary>
		public void setUI (GameConfigTaskRedpacketDaySetting conf)
		{
			_conf = conf;
			refreshUI ();
		}

		public void refreshUI ()
		{
			
		}

		/// <summary>
		/// Orders items by Index. Equal indexes return 0.
		/// </summary>
		public int CompareTo (object obj)
		{
			var obj2 = obj as RedPacketTaskDayItem;
			if (Index > obj2.Index) {
				return 1;
			}
			if (Index == obj2.Index) {
				return 0;
			}
			return -1;
		}
	}
}
