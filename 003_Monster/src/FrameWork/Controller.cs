/*
 * Gives each controller subclass one lazily created shared instance and links a model and a view
 * to it and to each other, whichever of the two is added first.
 */
using FrameWork.Core;

namespace FrameWork
{
    //该类提供了 Controller 的一些功能（如控制 Model 层和 View 层的生命周期），
    //通过继承这个类，就可以非常方便的使用这些功能。
    //获取Model层实体，可进行读写操作
    public class Controller<T> : Entity, IController where T : Controller<T>, new()
    {
        protected static T _instance;
        public static T Self
        {
            get
            {
                // The first read of Self builds the instance with new T(), and it is kept. Each
                // closed type T has its own instance, shared by all callers.
                T temp = _instance;
                if (temp == null)
                {
                    temp = new T();
                    _instance = temp;
                }
                return temp;
            }
        }
        //获取Model层
        public virtual IModel Model { get; set; }

        //获取View层
        public virtual IView View { get; set; }

        #region 生命周期

        public virtual void addView(IView view)
        {
            View = view;
            View.Controller = this;

            // The model and view are cross-linked only once both exist. If the model arrives
            // later, addModel makes the same links.
            if(Model != null) {
                Model.View = View;
                View.Model = Model;
            }
        }

        public virtual void addModel(IModel model)
        {
            Model = model;
            Model.Controller = this;

            if(View != null) {
                Model.View = View;
                View.Model = Model;
            }
        }
        #endregion
    }
}
