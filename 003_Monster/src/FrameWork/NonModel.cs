/*
 * A class with only an empty public constructor and no members.
 */
using FrameWork.Core;

namespace FrameWork
{
    public class NonModel
    {
        public NonModel()
        {
        }
    }
}
