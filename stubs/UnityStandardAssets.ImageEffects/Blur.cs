// Stand-in for the Blur camera image effect from Unity's Standard Assets: the game only turns
// it on and off (Behaviour.enabled).
namespace UnityStandardAssets.ImageEffects
{
    public class Blur : UnityEngine.MonoBehaviour
    {
    }
}
