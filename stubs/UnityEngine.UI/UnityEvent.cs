// Stand-in for UnityEngine.Events.UnityEvent: a list of runtime listeners; Invoke runs them in
// the order they were added (Button.onClick derives from it).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Listeners.Add(call);
        }

        public void Invoke()
        {
            // A listener may add listeners; this call runs the ones present when it began.
            UnityAction[] calls = m_Listeners.ToArray();
            for (int i = 0; i < calls.Length; i++)
            {
                if (calls[i] != null)
                {
                    calls[i]();
                }
            }
        }
    }
}
