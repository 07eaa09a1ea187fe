// Stand-in for UnityEngine.UI.Image: keeps its sprite, colour and fill amount; SetNativeSize
// sizes its rect to the sprite.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        // Unity keeps the fill amount within 0..1.
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        // Sizes the rect to the sprite's own size in pixels.
        public void SetNativeSize()
        {
            RectTransform rt = rectTransform;
            if (m_Sprite == null || rt == null)
            {
                return;
            }
            Rect r = m_Sprite.rect;
            if (r.width > 0f && r.height > 0f)
            {
                rt.sizeDelta = new Vector2(r.width, r.height);
            }
        }
    }
}
