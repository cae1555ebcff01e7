/*
 * Help panel bound to its prefab path; Awake hooks the close button to OnClose.
 */
using UnityEngine;
using FrameWork;
using UnityEngine.UI;


namespace Monster
{
    [ClassViewPath("Fruit/Prefab/help_view")]
    public class HelpView : View
    {
        public Button btnClose;

        void Awake()
        {
            btnClose.onClick.AddListener(OnClose);

        }

        protected void OnClose()
        {

        }
  
    }
}
