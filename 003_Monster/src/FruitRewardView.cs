/*
 * Holds a single Text reference, goldText, for this view.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

public class FruitRewardView : MonoBehaviour
{
    public Text goldText;
}
