// Stand-in for the UI Extensions library (UnityEngine.UI.Extensions.NicerOutline): holds the outline colour.
namespace UnityEngine.UI.Extensions
{
    public class NicerOutline : BaseMeshEffect
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }

        public override void ModifyMesh(VertexHelper vh) { }
    }
}
