// Stand-in for the Unity engine's UI (UnityEngine.UI.Graphic): holds the colour that is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
    }
}
