/*
 * Drives one flip-over reward card: the card shows a face-down mask, turns to reveal an icon and a
 * frame chosen from config, and can carry two light effects. startTurnAnimator records the id and
 * duration, picks either the boss-icon or the honour-icon config, and has iTween turn the card to
 * y=50. When that turn finishes, iTween calls oncompleteAnimator, which turns the card back to y=0
 * and swaps in the icon and frame through changeImage. resetCard puts the card face down again so
 * it can be dealt anew. The effect objects arrive through GameResManager callbacks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using AppSettings;
using FrameWork;
using Monster;

public class HonorGodCardItem : BaseGameItem
{
	public GameObject mask;
	public Image icon;

	public bool isReward2 = false;

	/// <summary>
	/// Second light effect. showLightEffect2 creates it and hideEffect2 destroys it, so each show
	/// loads a new object.
	/// </summary>
	protected GameObject effect2;
	
	private AppSettings.GameConfigHonourCallIconSetting conf;
	private AppSettings.GameConfigCallBossIconSetting superConf;
	bool isTriggerChange = false;
	int godItemID;
	float _delayTIme = 0.0f;
	float _time = 0.0f;
	
	private GameObject flyEffectObj;

	/// <summary>
	/// Attaches the loaded effect to this card with zero offset and unit scale, and leaves it
	/// hidden until showEffect2 turns it on.
	/// </summary>
	protected void setEffectObj2(GameObject eobj)
	{
		effect2 = eobj;
		
		effect2.AddComponent<JoyUIDepth>();
		effect2.transform.SetParent(this.transform);
		effect2.transform.localPosition = Vector3.zero;
		effect2.transform.localScale = Vector3.one;
		effect2.SetActive(false);
	}

	protected void showEffect2()
	{
		if (effect2 != null)
		{
			effect2.SetActive(true);
		}
	}

	protected void hideEffect2()
	{
		if (effect2 != null)
		{
			effect2.SetActive(false);
			// The effect is destroyed rather than only hidden, and the field is cleared, so later
			// hide calls do nothing until a new effect is loaded.
			UnityEngine.GameObject.Destroy(effect2.gameObject);
			effect2 = null;
		}
	}

	public void showLightEffect2()
	{
		GameResManager.getGodChouZhongBao(obj =>
		{
			setEffectObj2(obj);
			showEffect2();
		});
	}
	
	/// <summary>
	/// Starts both effects: the base-class light effect through setEffectObj and showEffect, plus
	/// the second effect.
	/// </summary>
	public void showLightEffect()
	{
		GameResManager.getGodItemLightTurn(obj => 
		{
			setEffectObj(obj);
			showEffect();
		});
		
		showLightEffect2();
	}

	public void hideLishtEffect()
	{
		hideEffect();
	}
	
	public void hideLishtEffect2()
	{
		hideEffect2();
	}

	public int GodItemId
	{
		get { return godItemID; }
	}

	/// <summary>
	/// Runs the same steps as startTurnAnimator.
	/// </summary>
	public void startTurnAnimatorGod(float time, int spKey, bool isSuperGod=false, float delayTime = 0.0f)
	{
		godItemID = spKey;
		this._time = time;
		this._delayTIme = delayTime;
		isTriggerChange = false;
		
		if (isSuperGod)
		{
			// Each branch clears the other config. changeImage checks superConf first, so a
			// superConf left over from an earlier flip would otherwise take priority.
			conf = null;
			superConf = AppSettings.GameConfigCallBossIconSettings.Get(spKey);
		}
		else
		{
			superConf = null;
			conf = AppSettings.GameConfigHonourCallIconSettings.Get(spKey);
		}
		
		// iTween calls oncompleteAnimator by name on this gameObject when the turn ends, so that
		// method's name has to stay in step with this string.
		iTween.RotateTo(gameObject, iTween.Hash("y", 50,
			"time", time,
			"delay", delayTime,
			"oncompletetarget", gameObject,
			"oncomplete", "oncompleteAnimator"));
	}
	
	public void startTurnAnimator(float time, int spKey, bool isSuperGod=false, float delayTime = 0.0f)
	{
		godItemID = spKey;
		this._time = time;
		this._delayTIme = delayTime;
		isTriggerChange = false;
		
		if (isSuperGod)
		{
			conf = null;
			superConf = AppSettings.GameConfigCallBossIconSettings.Get(spKey);
		}
		else
		{
			superConf = null;
			conf = AppSettings.GameConfigHonourCallIconSettings.Get(spKey);
		}
		
		iTween.RotateTo(gameObject, iTween.Hash("y", 50,
			"time", time,
			"delay", delayTime,
			"oncompletetarget", gameObject,
			"oncomplete", "oncompleteAnimator"));
	}

	/// <summary>
	/// Needs startTurnAnimator to have run first: if superConf is null, it reads conf directly.
	/// </summary>
	void changeImage()
	{
		if (superConf != null)
		{
			icon.gameObject.SetActive(true);
			GameResManager.Self.getGodCardSprite(icon, superConf.icon);
			// Picks the frame index by boss ID: 1→5, 2→4, 3 and 4→1, 5→3, 6→4. Any other ID keeps
			// the current frame.
			if (superConf.ID == 1)
			{
				GameResManager.Self.getItemFrameByIndex(GetComponent<Image>(), 5);
			}
			if (superConf.ID == 2)
			{
				GameResManager.Self.getItemFrameByIndex(GetComponent<Image>(), 4);
			}
			if (superConf.ID == 3)
			{
				GameResManager.Self.getItemFrameByIndex(GetComponent<Image>(), 1);
			}
			if (superConf.ID == 4)
			{
				GameResManager.Self.getItemFrameByIndex(GetComponent<Image>(), 1);
			}
			
			if (superConf.ID == 5)
			{
				GameResManager.Self.getItemFrameByIndex(GetComponent<Image>(), 3);
			}
			if (superConf.ID == 6)
			{
				GameResManager.Self.getItemFrameByIndex(GetComponent<Image>(), 4);
			}
		}
		else
		{
			icon.gameObject.SetActive(true);
			GameResManager.Self.getGodCardSprite(icon, conf.icon);
			// IDs up to 5 get their own frame, and 1 or below falls back to "f_4". For example, ID
			// 3 gives "f_5" and ID 7 gives "f_1".
			if (conf.ID <= 5)
			{
				string str = "f_4";
				if (conf.ID == 2)
				{
					str = "f_2";
				}
				if (conf.ID == 3)
				{
					str = "f_5";
				}
				if (conf.ID == 4)
				{
					str = "f_6";
				}
				if (conf.ID == 5)
				{
					str = "f_3";
				}
				
				GameResManager.Self.getGodCardFrame(GetComponent<Image>(), str);
			}
			else
			{
				GameResManager.Self.getGodCardFrame(GetComponent<Image>(), "f_1");
			}
		}
		
		if (mask != null)
		{
			mask.SetActive(false);
		}
	}

	public void oncompleteAnimator()
	{
		// The return turn takes 80% of the first turn's time, so 0.2s becomes 0.16s. The image
		// changes right away, while the card is edge-on.
		iTween.RotateTo(gameObject, iTween.Hash("y", 0,
			"time", _time * 0.8));
		changeImage();
	}
	
	public void resetCard()
	{
		// Puts the card face down: no rotation, mask shown, icon hidden. The icon is only hidden
		// when a mask is set.
		transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
		if (mask != null)
		{
			mask.SetActive(true);
			if (icon != null)
			{
				icon.gameObject.SetActive(false);	
			}
		}
		// Cards flagged isReward2 get frame index 5 when face down; the others get the card sprite
		// with an empty name.
		if (!isReward2)
		{
			GameResManager.Self.getGodCardSprite(GetComponent<Image>(), "");
		}
		else
		{
			GameResManager.Self.getItemFrameByIndex(GetComponent<Image>(),5);
		}
	}
}
