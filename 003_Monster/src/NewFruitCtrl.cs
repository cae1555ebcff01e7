/*
 * An empty controller class built on the framework's generic Controller base.
 */
using FrameWork;
using FreeJson;
using UnityEngine;

public class NewFruitCtrl : FrameWork.Controller<NewFruitCtrl>
{
	public NewFruitCtrl()
	{
	}
}
