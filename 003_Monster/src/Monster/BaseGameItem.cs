/*
 * Base component owning one optional attached effect object. setEffectObj parents it, hidden, at
 * this item's origin, and showEffect reveals it. hideEffect destroys it and drops the reference,
 * after which showEffect does nothing until setEffectObj is called again.
 */
using UnityEngine;

namespace Monster {
	public class BaseGameItem : MonoBehaviour {
	
		protected GameObject effect;
		//设定特效
		protected void setEffectObj (GameObject eobj) {
			this.effect = eobj;
			JoyUIDepth jd = FrameWork.GoExtension.addCmpt<JoyUIDepth>(this.effect);
			this.effect.transform.SetParent (this.transform);

			this.effect.transform.localPosition = Vector3.zero;
			this.effect.transform.localScale = Vector3.one;

			jd.needIncrease = false;

			this.effect.SetActive (false);

		}
		//显示特效
		protected void showEffect() {
			if (this.effect != null) {
				this.effect.SetActive (true);
			}
		}
		//隐藏特效
		protected void hideEffect() {
			if (this.effect != null) {
				this.effect.SetActive (false);
				GameObject.Destroy (this.effect.gameObject);
				this.effect = null;
			}
		}

	}
}
