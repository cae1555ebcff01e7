/*
 * Global registry of named callbacks that run every physics step. Awake publishes the instance as
 * Self and keeps it across scene loads, and callers register Actions under string keys. Removals
 * are queued and applied at the start of the next FixedUpdate, before any action runs, so an
 * action may unregister itself or others while the dictionary is being enumerated.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameSysUpdate : MonoBehaviour {
	#region "自行调用的委托回调函数 -- 临时改变刷新NGUI的时间轴"

	public Dictionary<string, Action> actionDic;
	public List<string> removeActionDic;
	public static GameSysUpdate Self;
	public GameSysUpdate () {
	}

	void Awake() {
		Self = this;

		actionDic = new Dictionary<string, Action> ();
		removeActionDic = new List<string> ();

		//脚本挂载在canvas中， 无需操作
		DontDestroyOnLoad (this);
	}

	//添加刷新回调
	public void addUpdateAction(string key, Action cb) {
		// Dictionary.Add throws ArgumentException when the key is already registered.
		actionDic.Add (key, cb);
	}

	//移除刷新回调
	public void removeUpdateAction(string key) {

		//扳缓存起来， 在进入的时候会寻找remove并执行删除方法
		//会导致列表计数不准，已修复
		removeActionDic.Add(key);
	}

	void FixedUpdate () {

		if (actionDic.Count <= 0) {
			return;
		}

		while (removeActionDic.Count > 0) {
			actionDic.Remove (removeActionDic [0]);
			removeActionDic.RemoveAt (0);
		}

		foreach(KeyValuePair<string, Action> kvp in actionDic) 
		{ 
			if (actionDic.ContainsKey (kvp.Key)) {
				kvp.Value ();
			}
		}
	}
	#endregion
}
