/*
 * Reads a notice's name and content, turning each literal backslash-n pair into a newline, and
 * adds itself to NoticeModel.
 */
using System;
using FrameWork;
using System.Collections.Generic;

namespace Monster
{
	public class NoticeVo : BaseVo
	{
		public string name;
		public string content;

		public NoticeVo ()
		{

		}

		public override void read (Dictionary<string, string> data)
		{
			base.read (data);
			name = getStr ("name", name);
			content = getStr ("content", content).Replace ("\\n", "\n");

			// Contains tests this very instance, so reading the same object again does not add it
			// twice.
			if (!Model<NoticeModel>.Self.allVos.Contains (this)) {
				Model<NoticeModel>.Self.addVo (this);
			}
		}
	}
}
