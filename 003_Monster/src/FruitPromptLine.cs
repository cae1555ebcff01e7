/*
 * Puts the assigned line effect's mesh renderer on the "effect" sorting layer at order 1000 when
 * the object starts.
 */
using UnityEngine;

public class FruitPromptLine : MonoBehaviour {
    public GameObject lineEffectObj;


    void Start() {
        lineEffectObj.GetComponent<MeshRenderer>().sortingOrder = 1000;
        lineEffectObj.GetComponent<MeshRenderer>().sortingLayerName = "effect";
        Debug.Log("fuck~~~~~~~");
    }
    void Update() {

    }
}
