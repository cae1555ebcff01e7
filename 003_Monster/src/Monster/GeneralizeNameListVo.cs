/*
 * Keeps no fields of its own: after base.read, the raw dictionary goes unchanged to
 * GeneralizeNameListModel.setNameList.
 */
using FrameWork;
using System.Collections.Generic;

namespace Monster
{
	public class GeneralizeNameListVo: BaseVo
	{
		public GeneralizeNameListVo ()
		{
		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			Model<GeneralizeNameListModel>.Self.setNameList (data);
		}
	}
}
