// Stand-in for the Unity engine's UI (UnityEngine.UI): Graphic, MaskableGraphic, Image, RawImage and Text.
// They hold what is drawn (colour, sprite, text); nothing is rendered.
using System;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>Art is blank here, so there is no native size to take.</summary>
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic
    {
        protected bool m_ShouldRecalculateStencil = true;
        protected Material m_MaskMaterial;
        protected int m_StencilValue;
        [SerializeField] bool m_Maskable = true;

        public bool maskable { get { return m_Maskable; } set { m_Maskable = value; } }

        public virtual Material GetModifiedMaterial(Material baseMaterial) { return baseMaterial; }
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        [SerializeField] Sprite m_Sprite;
        [SerializeField] Type m_Type;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Type type { get { return m_Type; } set { m_Type = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        /// <summary>The rect takes the sprite's size in pixels.</summary>
        public override void SetNativeSize() { if (m_Sprite != null) rectTransform.sizeDelta = m_Sprite.rect.size; }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Font m_Font;
        [SerializeField] int m_FontSize = 14;
        [SerializeField] TextAnchor m_Alignment;
        [SerializeField] bool m_ResizeTextForBestFit;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Font font { get { return m_Font; } set { m_Font = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
        public bool resizeTextForBestFit { get { return m_ResizeTextForBestFit; } set { m_ResizeTextForBestFit = value; } }

        /// <summary>No font is loaded: a narrow (ASCII) glyph is taken as half the font size wide, any other
        /// as the full size; rich-text tags take no room.</summary>
        float[] LineWidths()
        {
            string[] lines = Regex.Replace(m_Text, "<[^>]*>", "").Split('\n');
            var widths = new float[lines.Length];
            for (int i = 0; i < lines.Length; i++)
                foreach (char c in lines[i]) widths[i] += c < 128 ? m_FontSize * 0.5f : m_FontSize;
            return widths;
        }

        public float preferredWidth { get { float w = 0f; foreach (float l in LineWidths()) w = Math.Max(w, l); return w; } }

        /// <summary>Lines wrap at the width of the rect.</summary>
        public float preferredHeight
        {
            get
            {
                float box = rectTransform != null ? rectTransform.rect.width : 0f, lines = 0f;
                foreach (float l in LineWidths()) lines += box > 0f ? Math.Max(1f, Mathf.Ceil(l / box)) : 1f;
                return lines * m_FontSize;
            }
        }
    }
}
