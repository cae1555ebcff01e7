/*
 * Shows the current level number in a UI text, and hides itself on wake unless the game is in
 * battle mode.
 */
using UnityEngine;
using UnityEngine.UI;
using Monster;
using FrameWork;

public class CurrentCommonTextTip : MonoBehaviour 
{

	public CurrentCommonTextTip()
	{
	}
    public Text TipText;
	void Awake()
	{
        if (Monster.GameContext.mode != Monster.E_GameMode.Battle)
        {
			gameObject.SetActive (false);
		}
	}

	void Update()
    {

	}

    public void setCurrentCOmmonLevel(int currLevel)
    {
        TipText.text = "关卡-" + currLevel;
    }
}
