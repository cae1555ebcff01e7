/*
 * Looks up a stored activity record by comparing each record's actId with the integer value of an
 * E_CountTime.
 */
using System.Collections.Generic;
using FrameWork.Core;
using FrameWork;

namespace Monster
{
	public class ActModel : Model<ActModel>
    {
        private ActModel()
        {
           
        }

        /// <summary>
        /// Scans BaseVos in order and returns the first record with that actId, or null when none
        /// has it.
        /// </summary>
        public ActVo getData(E_CountTime type)
        {
			foreach (KeyValuePair<int, BaseVo> vo in BaseVos) {
				ActVo data = vo.Value as ActVo;
				if (data.actId == (int)type) {
					return data;
				}
			}
			return null;
        }
    }
}
