/*
 * Stores a rank list per rank type, built from whatever entries arrive while RankModel's current
 * type is set. Each receipt collects every entry whose type is still empty, tags it with the type,
 * negates its id and replaces that type's list. Because of the tag, entries already filed are
 * skipped on later receipts.
 */
using FrameWork;
using System.Collections.Generic;
namespace Monster {
public class RankLastModel : Model<RankLastModel>
{
	private Dictionary<string, List<BaseGameRankVo>> _rankMap;

	private RankLastModel ()
	{
		_rankMap = new Dictionary<string, List<BaseGameRankVo>> ();
	}

	public void clear (bool clearAll)
	{
		if (clearAll) {
			_rankMap.Clear ();
		}
		this.BaseVos.Clear();
		_firstVo = null;
	}
	
	protected override void recvDataSuccess ()
	{
		string type = Model<RankModel>.Self.currType;
		List<BaseGameRankVo> ranks = new List<BaseGameRankVo>();
		foreach (KeyValuePair<int,BaseVo> kv in BaseVos) {
			BaseGameRankVo vo = kv.Value as BaseGameRankVo;
			if (string.IsNullOrEmpty (vo.type)) {
				vo.type = type;
				vo.id = -vo.id;
				ranks.Add(vo);
			}
		}
		_rankMap [type] = ranks;
	}

	public List<BaseGameRankVo> getRanks (string type)
	{
		// Returns null for a type never received, which callers can tell apart from an empty list.
		if (_rankMap.ContainsKey (type)) {
			List<BaseGameRankVo> vos = _rankMap [type];
			return vos;
		} else {
			return null;
		}
	}
}
}
