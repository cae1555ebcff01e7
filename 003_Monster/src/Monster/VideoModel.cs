/*
 * Gives access to a single VideoVo, creating it on first use.
 */
using UnityEngine;

namespace Monster
{
    public class VideoModel : FrameWork.Model<VideoModel>
    {

        public VideoVo Vo
        {
            get
            {
                // Lazy creation: the first read of Vo fills _firstVo, and later reads return the
                // same object.
                if(_firstVo == null)
                {
                    _firstVo = new VideoVo();
                }
                return _firstVo as VideoVo;
            }
        }
    }
}
