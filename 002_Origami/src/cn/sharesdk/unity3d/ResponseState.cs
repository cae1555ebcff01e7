/*
 * Response states Begin, Success, Fail, Cancel and BeginUPLoad in the cn.sharesdk.unity3d
 * namespace.
 */
namespace cn.sharesdk.unity3d
{
    public enum ResponseState
    {
        Begin,
        Success,
        Fail,
        Cancel,
        BeginUPLoad
    }
}  // cn.sharesdk.unity3d
