/*
 * Controller that the resource bar JoyView registers with; it holds no state of its own.
 */
using FrameWork;
using UnityEngine;
public class JoyCtrl : Controller<JoyCtrl> {
	public JoyCtrl(){
    }
}
