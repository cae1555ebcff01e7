using FrameWork;
namespace Monster
{
	public class RedPacketTurntableModel: Model<RedPacketTurntableModel>
	{
		public RedPacketTurntableModel():base()
		{
		}
		
		public void runTabel()
		{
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
