/*
 * Declares WarField, a MonoBehaviour component with no members.
 */
using UnityEngine;

using FrameWork;
using FrameWork.Core;
using Monster.Core;
using Monster;


namespace Monster {
    public class WarField : MonoBehaviour {
      
    }
}
