/*
 * Caches the player's own rank entry per rank type, keyed by RankModel's current type when data
 * arrives. Only the first untagged entry is taken; it is tagged with that type and given a negated
 * id. Once a type is cached, later data for it is ignored until clear(true) empties the map.
 */
using FrameWork;
using System.Collections.Generic;
namespace Monster {
public class MyRankModel : Model<MyRankModel>
{
	private Dictionary<string, BaseGameRankSelfVo> _myRankMap;

	private MyRankModel ()
	{
		_myRankMap = new Dictionary<string, BaseGameRankSelfVo> ();
	}

	protected override void recvDataSuccess ()
	{
		string type = Model<RankModel>.Self.currType;
		if (_myRankMap.ContainsKey (type)) {
			return;
		}
		foreach (KeyValuePair<int,BaseVo> kv in BaseVos) {
			BaseGameRankSelfVo vo = kv.Value as BaseGameRankSelfVo;
			if (string.IsNullOrEmpty (vo.type)) {
				vo.type = Model<RankModel>.Self.currType;
				vo.id = -vo.id;
				_myRankMap [type] = vo;
				break;
			}
		}
	}

	public void clear (bool clearAll)
	{
		if (clearAll) {
			_myRankMap.Clear ();
		}
		this.BaseVos.Clear();
		_firstVo = null;
	}

	public BaseGameRankSelfVo getVo (string type)
	{
		if (_myRankMap.ContainsKey (type)) {
			return _myRankMap [type];
		} else {
			return null;
		}
	}
}
}
