namespace FrameWork.Core
{
    //Controller 层，Model 与 View 只通过此接口持有 Controller
    public interface IController
    {
    }
}
