/*
 * Empty model class with only a constructor and no state.
 */
using FrameWork.Core;
using FrameWork;

namespace Monster{
	public class BetModel
	{
		public BetModel(){
		}
	}
}
