/*
 * Represents one skin button. Clicking it asks HudCharacterManager to load the skin at the index
 * HudSkinManager.SpawnSkin assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudSkinCharacter : MonoBehaviour {
    public RectTransform Skin;
    public Button Button;
    public Image Glow;
    public Image Avatar;
    public Image Trock;
    public int index;

    public void OnButtonClickSkin(HudSkinCharacter skin) {
        HudCharacterManager._this.LoadSkinInfo(skin.index);

        Debug.Log("Changle Skin " + skin.index);
    }
}
