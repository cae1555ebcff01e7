using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empty placeholder; Start and Update do nothing.
/// </summary>
public class HpBar : MonoBehaviour
{
    public HpBar()
    {
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
