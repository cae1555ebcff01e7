/*
 * A card item whose mask object sets its look: showLightItem hides the mask and clearLightItem
 * shows it again.
 */
using UnityEngine;
using Monster;
namespace AppSettings.Code.Monster.Module.JoyGod.Component
{
    public class SuperGodItem : BaseGameItem
    {
        public GameObject mask;
        public void showLightItem()
        {
            mask.SetActive(false);
        }

        public void clearLightItem()
        {
            mask.SetActive(true);
        }
    }
}
