// Stand-in for UnityEngine.UI.Button: onClick holds the listeners; onClick.Invoke() runs them
// (the host calls it for a click). Listeners are not copied by Instantiate: a clone starts with
// an empty onClick.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }
}
