// Namespaces that files of the game import but from which they use nothing; the parts of the program
// that filled them are not in this project.
namespace game.service.starter.basis { }
namespace Msg { }
namespace Monster.Core.Event { }
namespace Monster.DataInfo { }
namespace Monster.FightItemEffect { }
namespace UISpace { }
namespace TableDataWrapper { }
namespace TableConfig { }
namespace Main { }
namespace GameCommonSdk { }
namespace CustomLog { }
namespace App.ToolScript { }
namespace FrameWork.ResKit { }
namespace FrameWork.AssetManager { }
