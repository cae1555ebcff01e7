namespace FrameWork.Core
{
    //Model 层，Controller.addModel 时与 Controller、View 互相关联
    public interface IModel
    {
        IController Controller { get; set; }

        IView View { get; set; }
    }
}
