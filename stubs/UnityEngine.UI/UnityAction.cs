// Stand-in for UnityEngine.Events.UnityAction: the parameterless callback that
// UnityEvent.AddListener takes (the game passes lambdas to Button.onClick.AddListener).
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
