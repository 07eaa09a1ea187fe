// Stand-in for UnityEngine.UI.Selectable: the base of Button; keeps interactable and the Image
// it draws with (by default the Image on its own object, as Unity sets it up in the editor).
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Image m_Image;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public Image image
        {
            get
            {
                if (m_Image == null)
                {
                    m_Image = GetComponent<Image>();
                }
                return m_Image;
            }
            set { m_Image = value; }
        }
    }
}
