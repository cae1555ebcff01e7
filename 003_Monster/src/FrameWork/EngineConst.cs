/*
 * Holds shared string and char constants and two process-wide counters, LoopID and EntityID, whose
 * getters hand out increasing ids.
 */
namespace FrameWork
{
    /// <summary>
    /// 引擎常量
    /// </summary>
    public class EngineConst
    {
        /// <summary>
        /// 客户端常驻配置
        /// </summary>
        public const string CLIENT_CONFIG = "Config";

        /// <summary>
        /// 手势监听器
        /// </summary>
        public const string GESTURE_LISTENER = "GestureListener";

        /// <summary>
        /// 路径分割
        /// </summary>
        public const char PATH_SEPERATOR = '/';

        public const char SPLIT_COMMA = ',';

        public static int LoopID
        {
            get
            {
                // The counter is incremented before it is returned, so the first read gives 1 and
                // three reads give 1, 2, 3. Every read uses up an id, and the two counters advance
                // separately.
                _loopID++;
                return _loopID;
            }
        }

        public static int EntityID
        {
            get
            {
                _entityID++;
                return _entityID;
            }
        }

        private static int _entityID = 0;
        private static int _loopID = 0;
    }
}
