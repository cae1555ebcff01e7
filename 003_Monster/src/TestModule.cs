using UnityEngine;
using Monster;
using FrameWork;

/// <summary>
/// Opens the HeroAltar module as soon as the scene starts.
/// </summary>
public class TestModule : MonoBehaviour {

	// Use this for initialization
	void Start () {
		UIManager.Self.openModule("HeroAltar");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
