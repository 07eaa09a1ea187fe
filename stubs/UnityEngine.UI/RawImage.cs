// Stand-in for UnityEngine.UI.RawImage: only its colour (from Graphic) is used.
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
    }
}
