using UnityEngine;
using UnityEngine.UI;
using FrameWork;

namespace Monster
{
	public class RedPacketTurntableCtrl: Controller<RedPacketTurntableCtrl>
	{
		bool _canRun;

		public bool CanRun {
			get { return _canRun; }
			set {
				_canRun = value;
				// Enabling or disabling the click handler blocks new spins while one is running.
				if (_canRun) {
					MyView.actionBtn.Get<ClickEvent>().enabled = true;
				} else {
					MyView.actionBtn.Get<ClickEvent>().enabled = false;
				}

			}
		}
		private int _currentTap = 1;
		public int CurrentTap {
			get { return _currentTap; }
			set {
				_currentTap = value;
				// Setting the tab redraws only when a view is attached. It then broadcasts
				// WAR_RED_SELECT_TAP, which this controller also listens to for a new tier.
				if (MyView != null) {
					MyView.initTap ();
					MyView.initTable ();
					MyView.initProcess ();
					sendEvent (E_Cmd.WAR_RED_SELECT_TAP,_currentTap);
				}
			}
		}

		public RedPacketTurntableCtrl ()
		{
			onEvent (E_Cmd.WAR_RED_SELECT_TAP, setTap);
		}

		void setTap (int tap)
		{
			// The setter sends this event again; only a new tier is set.
			if (tap != _currentTap) CurrentTap = tap;
		}

		public RedPacketTurntableView MyView {
			get {
				return this.View as RedPacketTurntableView;
			}
		}
	}
}
