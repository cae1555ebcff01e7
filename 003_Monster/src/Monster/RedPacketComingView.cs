/*
 * Shows the buy button only while the shop still allows buying item 320001, and checks again on
 * each updateItemBuyCount event.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using DG.Tweening;

namespace Monster
{
	public class RedPacketComingView : View
	{
		public GameObject buyBtn;

		public RedPacketComingView ()
		{
		}

		protected override void Awake ()
		{
			base.Awake ();
			onEvent (E_Cmd.updateItemBuyCount, initView);
			initView ();
		}

		void initView ()
		{
			buyBtn.SetActive (Model<ShopCountModel>.Self.checkCanBuy (320001));
		}
	}
}
