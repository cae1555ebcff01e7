/*
 * Static helpers that wrap rank or item text in a fixed hex color through Functions.getColorText.
 * Rate and reward gold share one color, and the constructor does nothing.
 */
using UnityEngine;
using FrameWork;
using Spine.Unity.Modules;

namespace Monster
{
	public class GameColorText
	{

		public GameColorText()
		{

		}

		public static string getRankUserName(string name){
			return Functions.getColorText("0088d6", name);
		}

		public static string getRankTimer(string timerLevel){
			return Functions.getColorText("57f700", timerLevel);
		}

		public static string getRankRate(string rate){
			return Functions.getColorText("ff6000", rate);
		}

		public static string getRankRewardGold(string gold){
			return Functions.getColorText("ff6000", gold);
		}

		public static string getItemHightRate(string rate){
			return Functions.getColorText("ffed00", rate);
		}
	}
}
