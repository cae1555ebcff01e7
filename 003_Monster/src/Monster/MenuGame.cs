/*
 * A View bound to the menu_game_view prefab path, holding a fruit button reference.
 */
using UnityEngine;
using UnityEngine.UI;


using FrameWork;
namespace Monster
{
    [ClassViewPath("Fruit/Prefab/menu_game_view")]
    public class MenuGame : View
    {
        public Button btnFruit;
        void Start()
        {

        }
        public void OnOpenFruit()
        {
        }
    }
}
