/*
 * Exposes a lazily created WechatPayInfoVo as the model's single value object, with no other
 * behaviour.
 */
using UnityEngine;
using FrameWork;
using LitJson;
namespace Monster {
public class PayWechatModel : Model<PayWechatModel> {
	public PayWechatModel()
	{
		
	}

	public WechatPayInfoVo Vo {
		get {
			if (_firstVo == null) {
				_firstVo = new WechatPayInfoVo ();
			}
			return _firstVo as WechatPayInfoVo;
		}
	}
}
}
