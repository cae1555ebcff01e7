/*
 * Lifecycle calls a debug window or window group must implement.
 */
namespace FrameWork
{
    public interface IDebugWin
    {
        void init(params object[] args);
        void onDraw();
        void update();
        void onEnter();
        void onExit();
        void close();
    }
}
