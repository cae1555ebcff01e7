/*
 * Exposes the first stored record as a UserFruitBetVo and holds a LuckyTreeView reference.
 */
using UnityEngine;
using FrameWork;

namespace Monster
{
    public class LuckyTreeBetModel:Model<LuckyTreeBetModel>
    {
        public LuckyTreeBetModel():base()
        {
            
        }

        public UserFruitBetVo Vo
        {
            get
            {
                return _firstVo as UserFruitBetVo;
            }
        }

        /// <summary>
        /// Because this override is empty, none of the base class's success handling runs for this
        /// model.
        /// </summary>
        protected override void recvDataSuccess()
        {
        }

        public LuckyTreeView view;

    }
}
