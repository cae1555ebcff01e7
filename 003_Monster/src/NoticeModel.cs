/*
 * Accumulates notices in a list with one entry per ServerId.
 */
using UnityEngine;
using System.Collections.Generic;
using FrameWork;
using AppSettings;
namespace Monster {
public class NoticeModel:Model<NoticeModel>
{
	public List<NoticeVo> allVos;

	private NoticeModel()
	{
		allVos = new List<NoticeVo>();
	}

	public void addVo(NoticeVo vo)
	{
		bool isNew = true;
		foreach(NoticeVo elem in allVos)
		{
			if(elem.ServerId == vo.ServerId)
			{
				isNew = false;
				elem.name = vo.name;
				// A matching ServerId updates name and content in place, turning literal
				// backslash-n sequences into line breaks. The incoming vo is appended only when no
				// match exists.
				elem.content = vo.content.Replace ("\\n", "\n");
				break;
			}
		}
		vo.content = vo.content.Replace ("\\n", "\n");
		if(isNew)
		{
			allVos.Add(vo);
		}
	}
}
}
