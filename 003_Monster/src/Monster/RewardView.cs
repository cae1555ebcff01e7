/*
 * Reward panel bound to its prefab path; it receives pointer clicks through IPointerClickHandler.
 */
using UnityEngine;
using FrameWork;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Monster
{
    [ClassViewPath("Fruit/Prefab/reward_view")]
    public class RewardView : View, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
        }
    }
}
