/*
 * Holds the parts of one avatar button in the character strip; choosing it asks
 * HudCharacterManager to show the page matching the given avatar's index.
 */
using UnityEngine;
using UnityEngine.UI;
public class HudAvatar : MonoBehaviour 
{
    public Image status;
    public Button ButtonAvatar;
    public CanvasGroup avatarCanvas;
    public LayoutElement layout;
    public RectTransform ButtonRect;
    public CanvasGroup ItemCanvas;
    public int avatarIndex;
    public void ChooseAvatar(HudAvatar avatar)
    {
        HudCharacterManager._this.SetTargetPage(avatar.avatarIndex);
    }
    
}
