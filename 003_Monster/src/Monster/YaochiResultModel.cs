/*
 * Holds the YaochiResultVo list that YaochiModel clears before each bet request and reads
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Monster
{
    public class YaochiResultModel : FrameWork.Model<YaochiResultModel>
    {

        public List<YaochiResultVo> resultList;

        private YaochiResultModel()
        {
            resultList = new List<YaochiResultVo>();
        }
    }
}
