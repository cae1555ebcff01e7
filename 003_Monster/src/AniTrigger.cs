/*
 * Defines two public methods, attack_point and hurt_point, whose bodies are empty.
 */
using UnityEngine;

public class AniTrigger : MonoBehaviour {
	public void attack_point(){

    }

    public void hurt_point()
    {

    }
}
