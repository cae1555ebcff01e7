/*
 * Spawns effect prefabs as children of this object and removes them either when a countdown ends
 * or when an iTween flight completes. Every spawn goes through loadEffect, which places the loaded
 * object and hands it to a callback for that call; the callback wraps it in an FxEffectObj and
 * adds it to fxupList. FixedUpdate counts down the timed entries and destroys them at zero.
 * Entries flagged isForever are skipped there and leave only through effectFlyFinish, which iTween
 * calls when a flight ends, or through clearAll. Completion callbacks run after the object is
 * destroyed, except that clearAll runs none.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Monster;

/// <summary>
/// Tracking record for one spawned effect: showTime is counted down only while isForever is false,
/// and finishCb receives null once the object has been destroyed.
/// </summary>
public class FxEffectObj {
	public GameObject gob;
	public float showTime = 0f;
	public bool isForever = false;
	public Action<object> finishCb;//飞行结束后回调
	public FxEffectObj(GameObject _gob, float _time, bool _isForever = false, Action<object> _cb = null) {
		gob = _gob;
		showTime = _time;
		isForever = _isForever;
		finishCb = _cb;
	}
}

public class GameEffectLayer : MonoBehaviour {
	
	/// <summary>
	/// Every loaded object is added here, but only effectFlyFinish and clearAll take entries out;
	/// the countdown path leaves its entry in place.
	/// </summary>
	private List<GameObject> allEffect = new List<GameObject> ();
	private List<FxEffectObj> fxupList = new List<FxEffectObj> ();
	public GameObject topObj;
	public GameEffectLayer () {
	}

	//清理所有特效
	public void clearAll() {
		allEffect.Clear ();
		// Destroys every tracked object without invoking any finishCb.
		while (fxupList.Count > 0) {
			Destroy (fxupList[0].gob);
			fxupList.RemoveAt (0);
		}
	}

	/**
	 * 绝对坐标施放
	 */
	public void showEffectOnce(Vector3 targetPos, string path, float time = 1, Action cb = null) {

		loadEffect (path, targetPos, delegate(GameObject gob) {

			// The parameterless cb is wrapped to fit the Action<object> slot; a null cb leaves
			// finishCb null, so nothing runs at the end.
			FxEffectObj fxObj = new FxEffectObj(gob, time, false, cb == null ? null : (Action<object>)(o => cb()));
			fxupList.Add(fxObj);

		});
	}

	//会持续播放的特效
	public void showEffectForever(Vector3 targetPos, string path, float time = 1, Action cb = null) {

		loadEffect (path, targetPos, delegate(GameObject gob) {

			// Marked forever, so FixedUpdate never expires it and time goes unused; the entry
			// leaves fxupList only through clearAll.
			FxEffectObj fxObj = new FxEffectObj(gob, time, true, cb == null ? null : (Action<object>)(o => cb()));

			fxupList.Add(fxObj);

			// Overrides the zero scale that loadEffect set, and lifts the effect 0.04 units above
			// the placed position.
			float magnitude = 1f/72f;
			gob.transform.localScale = new Vector3 (magnitude, magnitude, magnitude);

			gob.transform.localPosition = gob.transform.localPosition + new Vector3(0f, 0.04f, 0f);
		});
	}
	/** 飞行某个位置 - delay+匀速 */
	public void showFlyEffect(Vector3 startPos, Vector3 endPos, string path, float delayTime = 1f, Action<object> cb = null) {
		float flyTIme = 0.8f;

		loadEffect (path, startPos, delegate(GameObject gob) {

			// Kept hidden until delayFly's wait ends, and marked forever so the countdown can't
			// destroy it mid-flight; removal is left to effectFlyFinish.
			gob.SetActive(false);

            FxEffectObj fxObj = new FxEffectObj(gob, flyTIme, true, cb);

            fxupList.Add(fxObj);
            

			StartCoroutine(delayFly(gob, fxObj, flyTIme, endPos, delayTime));
		});
	}

	//以速度飞 - speed 单位/s
	public void showFlyEffectSpeed(Vector3 startPos, Vector3 endPos, string path, float speed = 150f, Action<object> cb = null) {
		loadEffect (path, startPos, delegate(GameObject gob) {

			gob.SetActive(false);

            // speed fills the showTime slot, which is ignored because the entry is marked forever.
            FxEffectObj fxObj = new FxEffectObj(gob, speed, true, cb);
			fxupList.Add(fxObj);

			fxObj.gob.transform.localPosition = Vector3.zero;
            fxObj.gob.transform.position = startPos;

			delayFlySpeed(gob, fxObj, speed, endPos, 0f);
		});
	}

	//速度飞
	public void delayFlySpeed(GameObject gob, FxEffectObj effectOb, float speed, Vector3 endPos, float delayTime) {
		// The prefab must contain a TrailRenderer somewhere in its hierarchy; clearing it stops
		// the jump to the start point from leaving a streak.
		gob.GetComponentInChildren<TrailRenderer> ().Clear ();

		Vector3[] paths = new Vector3[3];
		Vector3 s = effectOb.gob.transform.position;
		Vector3 e = endPos;
		// The control point takes the end's x and the start's y and z, so the three-point path
		// bends toward the end's x before it reaches the end.
		Vector3 cp = new Vector3 (e.x, s.y, s.z);

		paths [0] = s;
		paths [1] = cp;
		paths [2] = e;

		// The speed argument is replaced by 7.5 units per second, and the duration is the straight
		// start-to-end distance divided by it: 15 units gives 2 s.
		speed = 7.5f;
		float timeT = Vector3.Distance (paths [0], paths [2]) / speed;

		gob.SetActive (true);
		// iTween calls effectFlyFinish by name on this layer's GameObject and passes effectOb, so
		// renaming that method stops the cleanup.
		iTween.MoveTo (gob.gameObject, iTween.Hash (
			"path", paths,
			"movetopath", true,
			"easetype", iTween.EaseType.linear,
			"time", timeT,
			"delay", delayTime,
			"position", endPos,
			"oncompletetarget", gameObject, 
			"oncomplete", "effectFlyFinish",
			"oncompleteparams", effectOb
		));
	}

	public IEnumerator delayFly(GameObject gob, FxEffectObj effectOb, float time, 
		Vector3 endPos, float delayTime) {

		// Waits delayTime first; iTween then gets the same delayTime as its own delay before the
		// move starts.
		yield return new WaitForSeconds (delayTime);

		Vector3[] paths = new Vector3[2];
		paths [0] = effectOb.gob.transform.position - Vector3.zero;//单位向量
		paths [1] = endPos - Vector3.zero;

		gob.SetActive (true);


		iTween.MoveTo (gob.gameObject, iTween.Hash (
			"path", paths,
			"movetopath", true,
			"orienttopath", true,
			"delay", delayTime,
			"position", endPos,
			"oncompletetarget", gameObject, 
			"oncomplete", "effectFlyFinish",
			"oncompleteparams", effectOb
		));

	}

	private void effectFlyStart(object obj) {

		Debug.LogError ("heihei@@@@@@@@@@@@@@@@");
		FxEffectObj effectOb = obj as FxEffectObj;
		effectOb.gob.SetActive (true);
	}

	/// <summary>
	/// Target of iTween's oncomplete. It unregisters and destroys the effect, then runs finishCb
	/// with null.
	/// </summary>
	private void effectFlyFinish(object ob) {
		FxEffectObj effectOb = ob as FxEffectObj;

		allEffect.Remove (effectOb.gob);
		fxupList.Remove (effectOb);

		//销毁GameObject
		GameObject.Destroy(effectOb.gob);

		//执行回调
		if (effectOb.finishCb != null) {
			effectOb.finishCb (null);
		}
	}
		
	private void loadEffect(string path, Vector3 pos, Action<GameObject> cb) {

        // cb runs inside the resource manager's delivery callback, so each caller's setup happens
        // whenever the object arrives.
        GameResManager.getEffectFX (path, delegate(GameObject gob) {
			allEffect.Add (gob);
            gob.transform.parent = transform;

            gob.transform.position = Vector3.zero;
			gob.transform.localPosition = Vector3.zero;
			gob.transform.localScale = Vector3.zero;
            
            // The world position is set after parenting, so pos is absolute whatever this layer's
            // transform is.
            gob.transform.position = pos; 
            EffectDepth ed = FrameWork.GoExtension.addCmpt<EffectDepth> (gob);
            cb (gob);
		});
	}

	private void FixedUpdate() {
		// Expired entries are collected first and removed afterwards, because removing from
		// fxupList inside the foreach would break the enumeration.
		List<FxEffectObj> removeList = new List<FxEffectObj> ();


		foreach (FxEffectObj ff in fxupList) {
			if (ff.isForever) {
				continue;
			}

			ff.showTime -= Time.deltaTime;
			if (ff.showTime <= 0) {
				removeList.Add (ff);
			}
		}

		// Each expired effect is destroyed and untracked before its finishCb runs.
		while (removeList.Count > 0) {
			Destroy (removeList [0].gob);
			fxupList.Remove (removeList [0]);
			if (removeList [0].finishCb != null) {
				removeList [0].finishCb (null);
			}
			removeList.RemoveAt (0);
		}
	}
}
