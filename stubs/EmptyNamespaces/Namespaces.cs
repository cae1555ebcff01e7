// Stand-ins for namespaces the game imports (`using`) but takes nothing from: Lua bindings, MsgPack,
// path finding, image effects and other plugins that are not part of this program. A namespace with no
// type does not reach another assembly, so each holds one internal marker type the game cannot see.
// SymphonyFrameWork.System.UIResult is the target of an alias (Monster/UIManager.cs) and is a type.
namespace XLua { internal static class NamespaceMarker { } }
namespace LuaInterface { internal static class NamespaceMarker { } }
namespace LuaFramework { internal static class NamespaceMarker { } }
namespace MsgPack.Serialization { internal static class NamespaceMarker { } }
namespace Pathfinding { internal static class NamespaceMarker { } }
namespace UnityStandardAssets.ImageEffects { internal static class NamespaceMarker { } }
namespace MyPlugin { internal static class NamespaceMarker { } }
namespace SimpleJson { internal static class NamespaceMarker { } }
namespace FreeJson { internal static class NamespaceMarker { } }
namespace ETModel { internal static class NamespaceMarker { } }
namespace SixLib.Content { internal static class NamespaceMarker { } }
namespace Zero { internal static class NamespaceMarker { } }
namespace Spine.Unity.Modules { internal static class NamespaceMarker { } }
namespace SymphonyFrameWork.System { public class UIResult { } }
