/*
 * Keeps new-player task state in a lazily created NewPlayerTaskVo and sends a task UI refresh
 * event whenever data is received.
 */
using FrameWork;
using AppSettings;
namespace Monster {
public class NewPlayerTaskModel : Model<NewPlayerTaskModel>
{
	public NewPlayerTaskModel ()
	{

	}

	protected override void recvDataSuccess ()
	{
		sendEvent (E_Cmd.refreshTaskUI);
	}

	public NewPlayerTaskVo Vo {
		get {
			if (_firstVo == null) {
				_firstVo = new NewPlayerTaskVo ();
			}
			return _firstVo as NewPlayerTaskVo;
		}
	}
}
}
