/*
 * Card for the special-call view that flips like GodItemView but takes its icon from the boss icon
 * config and has no frame or light.
 */
using UnityEngine;
using FrameWork;
using UnityEngine.UI;
using Monster;

public class GodSpeciallCallItemView : View {

	public Image img;
	private int _id;
	private float turnTime = 0.4f;
	private float turnDelay = 0.1f;

	public void setDefaultImg(){
		Singleton<GameResManager>.Self.getGodItemByName(img, "default2");
	}

	public void turnCard(int id){
		_id = id;
		turnHalf();
	}

	private void turnHalf(){
		// Turns to 70 degrees in 0.2 s after a 0.1 s delay, then iTween calls changeImg by name to
		// swap the icon before turning back.
		iTween.RotateTo(gameObject, iTween.Hash("y", 70, "time", turnTime/2, "delay",turnDelay, "oncompletetarget",this.gameObject,"oncomplete","changeImg"));
	}

	private void changeImg(){
		AppSettings.GameConfigCallBossIconSetting config = AppSettings.GameConfigCallBossIconSettings.Get(_id);
		Singleton<GameResManager>.Self.getGodItemByName(img, config.icon);
		turnFinish();
	}

	private void turnFinish(){
		iTween.RotateTo(gameObject, iTween.Hash("y", 0, "time", turnTime/2, "oncompletetarget",this.gameObject));
	}
}
