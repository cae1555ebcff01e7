/*
 * Forwards each of its six private, parameterless methods to the trigger method of the same name
 * on the BaseAI component of this object's parent, so they are reached only by name, as Unity
 * animation events or SendMessage call them.
 */
using UnityEngine;

public class BattleAniEvent : MonoBehaviour {
	
	/// <summary>
	/// Each forward throws if the object has no parent or the parent has no BaseAI.
	/// </summary>
	void triggerSkillFinishEvent(){
		transform.parent.GetComponent<Monster.Core.BaseAI> ().triggerSkillFinishEvent ();
	}

	void triggerSkillStartEvent(){
		transform.parent.GetComponent<Monster.Core.BaseAI> ().triggerSkillStartEvent ();
	}

	void triggerAttackEvent(){
		transform.parent.GetComponent<Monster.Core.BaseAI> ().triggerAttackEvent ();
	}

	void triggerAttackFinishEvent()
	{
		transform.parent.GetComponent<Monster.Core.BaseAI> ().triggerAttackFinishEvent ();

	}

	void triggerDieEvent(){
		transform.parent.GetComponent<Monster.Core.BaseAI> ().triggerDieEvent ();
	}

	void triggerSkillEvent(){
		transform.parent.GetComponent<Monster.Core.BaseAI> ().triggerSkillEvent ();
	}
}
