using UnityEngine;

/// <summary>
/// Called at the end of the fly-text animation; it hides the label and destroys it.
/// </summary>
public class BattleFlyText : MonoBehaviour {
	public void plyTextLableFinish(){

		this.gameObject.SetActive (false);
		Object.Destroy (this.gameObject);
	}
}
