// Small replacement of KEngine's UI module: a window is the view description "UI/<name>" under the
// resource root, instantiated at the scene root under its own name, one instance a name.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace KEngine.UI
{
    /// <summary>The component a window carries; OnOpenEvent hands it out when the window opens.</summary>
    public class UIController : MonoBehaviour { }

    public class UIModule
    {
        public static readonly UIModule Instance = new UIModule();

        /// <summary>Called with the window's controller each time a window opens, before the open callback.</summary>
        public static Action<UIController> OnOpenEvent;

        readonly Dictionary<string, GameObject> windows = new Dictionary<string, GameObject>();

        /// <summary>
        /// Opens the window on a later frame and calls back with it (an open one is shown again), or with
        /// null when there is no such view.
        /// </summary>
        public void OpenWindow(string name, Action<GameObject> callback)
        {
            KResourceModule.Instance.StartCoroutine(Open(name, callback));
        }

        public void CloseWindow(string name)
        {
            GameObject window;
            if (windows.TryGetValue(name, out window)) Object.Destroy(window);
            windows.Remove(name);
        }

        IEnumerator Open(string name, Action<GameObject> callback)
        {
            yield return null;
            GameObject window;
            if (!windows.TryGetValue(name, out window) || window == null)
            {
                GameObject view = Resources.Load<GameObject>("UI/" + name);
                if (view == null)
                {
                    if (callback != null) callback(null);
                    yield break;
                }
                window = Object.Instantiate(view);
                window.name = name;
                windows[name] = window;
            }
            window.SetActive(true);
            UIController controller = window.GetComponent<UIController>();
            if (controller == null) controller = window.AddComponent<UIController>();
            if (OnOpenEvent != null) OnOpenEvent(controller);
            if (callback != null) callback(window);
        }
    }
}
