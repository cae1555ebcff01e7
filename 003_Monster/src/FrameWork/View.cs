/*
 * A MonoEntity that activates its game object when Unity wakes it and deactivates it on
 * destruction. It holds a controller and a model reference and finds child views by name.
 */
using FrameWork.Core;
using UnityEngine;

namespace FrameWork
{
    public class View : MonoEntity, IView
    {
        private IController _controller;
        private IModel _model;

        /// <summary>
        /// MonoBehaviour 基类默认构造函数，禁止显示声明defaultview=“xxx” 的组件有带参数的构造函数
        /// </summary>
        public View()
        {
        }

        protected override void Awake()
        {
            // base.Awake must run first so the event tables exist before an overriding open
            // subscribes.
            base.Awake();
            open();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            close();
        }
        public virtual void open()
        {
            gameObject.SetActive(true);
        }

        public virtual void resume()
        {
        }

        public virtual void pause()
        {
        }

        public virtual void close()
        {
            // Unity's overloaded == treats a destroyed object as null here.
            if (this != null && gameObject != null)
            {
                gameObject.SetActive(false);
            }
        }

        public IController Controller
        {
            get { return _controller; }
            set { _controller = value; }
        }

        public virtual IModel Model
        {
            get { return _model; }
            set { _model = value; }
        }

        public virtual View this[string viewName]
        {
            // Looks up the child with the given name and returns its View component.
            get
            {
                // Find also accepts a slash-separated path to deeper children. The result is null
                // when no child matches or the child has no View component.
                Transform child = transform.Find(viewName);
                return child != null ? child.GetComponent<View>() : null;
            }
        }
    }
}
