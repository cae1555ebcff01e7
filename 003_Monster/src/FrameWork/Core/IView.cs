namespace FrameWork.Core
{
    //View 层，Controller.addView 时与 Controller、Model 互相关联
    public interface IView
    {
        IController Controller { get; set; }

        IModel Model { get; set; }
    }
}
