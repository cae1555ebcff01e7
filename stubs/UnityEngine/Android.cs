// Stand-in for the Unity engine's Android bridge: there is no Android here. Every call returns the
// default value; a Java string asked for is an empty one, a Java object a blank one, so that calls on it
// go on returning defaults. The one Java class of the app that fronts an ad network, TxAdsHelper, hands its
// load to the Tencent ad stand-in.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args)
        {
            if (className == "com.bun.miitmdid.app.TxAdsHelper" && methodName == "loadAds") Tencent.TxAds.LoadAds();
        }
        public T Call<T>(string methodName, params object[] args) { return Default<T>(); }
        public T GetStatic<T>(string fieldName) { return Default<T>(); }
        public T CallStatic<T>(string methodName, params object[] args) { return Default<T>(); }

        static T Default<T>()
        {
            if (typeof(T) == typeof(string)) return (T)(object)string.Empty;
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("") : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
