/*
 * Plain data holder for one task's progress counts, reward and share flags, and reward text.
 */
using FrameWork;
namespace Monster
{
	public class UserTaskInfoVo
	{
		public bool isFinish;
		public double needCount;
		public double currCount;
		public bool isGetReward;
		public bool isShapreReward;
		public bool isGetShareReward;
		public string rewards;
	}
}
