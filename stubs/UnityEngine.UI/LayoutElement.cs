// Stand-in for UnityEngine.UI.LayoutElement: keeps its preferred width (-1 means unset).
namespace UnityEngine.UI
{
    public class LayoutElement : MonoBehaviour
    {
        [SerializeField] private float m_PreferredWidth = -1f;

        public float preferredWidth
        {
            get { return m_PreferredWidth; }
            set { m_PreferredWidth = value; }
        }
    }
}
