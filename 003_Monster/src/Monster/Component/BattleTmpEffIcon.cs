/*
 * Holds the value text, display time and effect id for a temporary battle effect icon.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Monster.Component
{
    public class BattleTmpEffIcon : MonoBehaviour
    {
        public Text val;
        public float showTime;
        public Int32 eff_id;
    }
}

public class BattleTempHeroCdEffect
{
    private float cdTime;
}
