/*
 * Shows the fight's red packet money as a currency string, after calling monsterReward for the
 * current common type.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

namespace Monster
{
	public class ResultInfoView : View
	{
		public Text numText;

		protected override void Awake ()
		{
			base.Awake ();
			MonsterCommonModel.Self.monsterReward (MonsterCommonModel.Self.currCommonType, null);
			initView ();
		}

		public void initView ()
		{
			numText.text = Functions.convertRedPacketNum2RmbNumStr (MonsterCommonModel.Self.getFightRedMoney ());
		}
	}
}
