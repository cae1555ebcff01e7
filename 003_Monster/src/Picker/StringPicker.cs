/*
 * Picker that shows each string value in a Text on its item.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Picker
{
    /// <summary>
    /// StringPicker.
    /// </summary>
    [AddComponentMenu("UI/Picker/StringPicker", 1030)]
    public class StringPicker : Picker<PickerItem, string, StringList>
    {
        [SerializeField]
        Font m_Font = null;

		protected override void SetParameter(PickerItem item, string param)
		{
			// Reuses the item's Text if present; otherwise adds one once, best-fit, black and
			// centered, with m_Font only when assigned, so later calls just replace the text.
			Text text = item.GetComponent<Text> ();
            if (text == null)
            {
                text = item.gameObject.AddComponent<Text>();
                text.resizeTextForBestFit = true;
                text.color = Color.black;
                text.alignment = TextAnchor.MiddleCenter;

                if(m_Font != null)
                {
                    text.font = m_Font;
                }
                
            }

			text.text = param;
		}
    }
}
