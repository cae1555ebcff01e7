/*
 * A model singleton with a private constructor and no members.
 */
using UnityEngine;

namespace Monster
{
    public class WarRateModel : FrameWork.Model<WarRateModel>
    {
        private WarRateModel()
        {

        }
    }
}
