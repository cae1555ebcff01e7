/*
 * Shows a victory tip with a three-second countdown. Each one-second event lowers the counter and
 * redraws the text. At zero it dispatches the next-level event and closes the current UI module.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using FrameWork.Core;
using Monster.Component;
namespace Monster.Component
{
	public class BattleResuleWinView : View
	{
		private const Int32 BattleWinTimerEvent = EventID.PASS_ONE_SECOND;
		private const Int32 BattleGoToNextLevelEvent = 60007;

		[SerializeField]
		private Text tip;

		private Int32 countSeconds = 3;

		protected override void OnDestroy()
		{
			base.OnDestroy();
			EventManager.removeAction(BattleWinTimerEvent, countDown);
		}

		protected override void Awake()
		{
			base.Awake();
			countSeconds = 3;
			EventManager.addAction(BattleWinTimerEvent, countDown);
			updateText();
		}

		private void updateText()
		{
			tip.text = "恭喜通关！" + countSeconds + "s后迎来下一关挑战";
		}

		private void countDown(object obj)
		{
			countSeconds--;
			updateText();
			// Starting from 3, this fires on the third tick (3→2→1→0), after the tip has shown 0.
			if (countSeconds <= 0)
			{
				EventManager.dispatchEvent(BattleGoToNextLevelEvent);
				Singleton<UIManager>.Self.closeModule();
			}
		}

	}
}
