/*
 * Exposes a lazily created AliPayInfoVo as the model's single value object, with no other
 * behaviour.
 */
using UnityEngine;
using FrameWork;
using LitJson;
namespace Monster {
public class PayAliModel : Model<PayAliModel> {
	public PayAliModel()
	{

	}

	public AliPayInfoVo Vo{
		get{
			if (_firstVo == null) {
				_firstVo = new AliPayInfoVo ();
			}
			return _firstVo as AliPayInfoVo;
		}
	}
}
}
