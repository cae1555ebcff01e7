/*
 * Defines the model for Yaochi bet data and a companion model for its reward data. getFruitBetInfo
 * empties the reward data and then requests the info endpoint, calling the optional callback when
 * the request answers.
 */
using System.Collections.Generic;

namespace Monster
{
    public class UserYaochiBetModel : FrameWork.Model<UserYaochiBetModel>
    {
        public UserYaochiBetModel():base()
        {

        }

        public UserYaochiBetVo Vo
        {
            get
            {
                // The as cast yields null when _firstVo is unset or of another type.
                return _firstVo as UserYaochiBetVo;
            }
        }

        public void getFruitBetInfo(System.Action cb = null)
        {
            // Vos returns BaseVos, so both lines clear the reward collection before the request
            // goes out.
            UserYaochiBetRewardData.Self.Vos.Clear();
            UserYaochiBetRewardData.Self.BaseVos.Clear();

            sendMsg("Index/Joydestory/info",delegate()
            {
                // cb is optional; when it is null the reply is handled with no further action.
                if (cb != null)
                {
                    cb();
                }
            });
        }
    }

    public class UserYaochiBetRewardData : FrameWork.Model<UserYaochiBetRewardData>
    {
        public UserYaochiBetRewardData():base()
        {
			
        }

        /// <summary>
        /// Exposes BaseVos under another name, typed as an int-keyed dictionary of BaseVo.
        /// </summary>
        public Dictionary<int, FrameWork.BaseVo> Vos
        {
            get
            {
                return BaseVos;
            }
        }
    }
}
