using FrameWork;
namespace Monster
{
	public class RedPacketTurntableModel: Model<RedPacketTurntableModel>
	{
		public RedPacketTurntableModel():base()
		{
		}
		
		/// <summary>
		/// Claims the red packet of the current tier; the reply's turntable result is where the
		/// view's spin stops.
		/// </summary>
		public void runTabel()
		{
			RedPacketTurntableCtrl.Self.CanRun = false;
			BagModel.Self.Type = E_RecordRes.allItem;
			sendMsg("Index/Common/redpack", (bool isErr) => {
				if (isErr) RedPacketTurntableCtrl.Self.CanRun = true;
				else RedPacketTurntableCtrl.Self.MyView.showResult();
			}, "red_id", RedPacketTurntableCtrl.Self.CurrentTap);
		}
		
		public RedPacketTurntableVo Vo
		{
			get
			{
				if(_firstVo == null)
				{
					_firstVo = new RedPacketTurntableVo();
				}
				return _firstVo as RedPacketTurntableVo;
			}
		}
	}
}
