/*
 * Card-game state: result starts as 0,1,2,3,4 with -1 in the sixth slot, and currentRate starts at
 * 0.
 */
using UnityEngine;
using Monster;
using System.Collections.Generic;

public class JoyCCtrl : FrameWork.Controller<JoyCCtrl>{
	public List<int> result;
    public int currentRate;

	public JoyCCtrl(){
		currentRate = 0;
		result = new List<int>();
		for(int i = 0;i<6;i++){
			result.Add(i);
		}
        result[5] = -1;
    }

	public JoyCView MyView{
		get{
			return View as JoyCView;
		}
	}
}
