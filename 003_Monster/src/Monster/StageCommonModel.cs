/*
 * Empty class derived from NonModel, declaring only a public parameterless constructor.
 */
using FrameWork;
namespace Monster
{
	public class StageCommonModel: NonModel
	{
		public StageCommonModel():base()
		{
		}

	}
}
