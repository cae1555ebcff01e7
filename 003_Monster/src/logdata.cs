/*
 * Pairs a log message with its stack trace and draws both as IMGUI labels, so Show must be called
 * during OnGUI.
 */
using UnityEngine;

public class logdata {
	public string output = string.Empty;
	public string stack = string.Empty;

	public static logdata Init(string o,string s){
		return new logdata () {
			output = o,
			stack = s
		};
	}

	public void Show(){
		GUILayout.Label (output);
		GUILayout.Label(stack);
	}
}
