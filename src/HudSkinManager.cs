/*
 * Builds and updates the row of skin buttons for one character from the save data's character
 * list. SpawnSkin must run first: it destroys the old buttons, instantiates one Skin copy per
 * saved skin and records it in listSkin. UpdateAvatarSkin and UpdateSkinSelect then walk listSkin
 * by position, refreshing lock sprites or the selected glow and scale. Button position i always
 * matches ListSkin[i] of the character last spawned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HudSkinManager : MonoBehaviour {
    public static HudSkinManager _this;

    public RectTransform SkinGroup;
    public CanvasGroup SkinGroupCanvas;

    /// <summary>
    /// Template copied once per skin by SpawnSkin.
    /// </summary>
    public HudSkinCharacter Skin;

    List<HudSkinCharacter> listSkin;

    int currentChar;

    IEnumerator CoroutineEffect;

    void Awake() {
        _this = this;
    }

    // Use this for initialization
    void Start () {

        CoroutineEffect = null;
    }

    /// <summary>
    /// Rebuilds the skin buttons for character index, destroying the previous character's buttons
    /// first; updateGroupVisibility controls whether SkinGroup visibility is changed.
    /// </summary>
    public void SpawnSkin(int index, bool updateGroupVisibility){
        // The first call creates the list; later calls destroy the previous character's buttons
        // before building new ones.
        currentChar = index;

        if (listSkin == null) {
            listSkin = new List<HudSkinCharacter>();
        }

        else {
            // Remove skin of last character
            for (int i = 0; i < listSkin.Count; i++) {
                // Unity's Destroy is deferred to the end of the frame, so old buttons briefly
                // coexist with the new ones.
                Destroy(listSkin[i].gameObject);
            }

            listSkin.Clear();
            listSkin = new List<HudSkinCharacter>();
        }

        // Only characters with more than one skin get buttons; with zero or one, the list stays
        // empty.
        if (SaveGame._this.dataSaveDetail.listCharacterShop[index].ListSkin.Count > 1) {
            if (updateGroupVisibility) {
                SkinGroup.gameObject.SetActive(true);
            }

            // Skin here
            for (int i = 0; i < SaveGame._this.dataSaveDetail.listCharacterShop[index].ListSkin.Count; i++) {
                // Copies go under this object's transform, not SkinGroup, and keep local layout
                // because worldPositionStays is false.
                HudSkinCharacter item = Instantiate(Skin);
                item.transform.SetParent(transform, false);
                item.transform.localScale = Vector3.one;

                listSkin.Add(item);
                // This index is what OnButtonClickSkin passes on when the button is pressed.
                listSkin[i].index = i;

                // Set active Glow
                if (SaveGame._this.dataSaveDetail.listCharacterShop[index].ListSkin[i].state == SaveGame.SkinCharacter.enumSkinState.chossing) {
                    // The currently chosen skin glows and is drawn at 1.2 scale; all others are at
                    // normal size without glow.
                    listSkin[i].Glow.gameObject.SetActive(true);
                    listSkin[i].Skin.localScale = new Vector3(1.2f, 1.2f, 1f);
                }

                else {
                    listSkin[i].Glow.gameObject.SetActive(false);
                    listSkin[i].Skin.localScale = new Vector3(1f, 1f, 1f);
                }

                // Change State of avatar
                if (SaveGame._this.dataSaveDetail.listCharacterShop[index].ListSkin[i].state == SaveGame.SkinCharacter.enumSkinState.isLock) {
                    // Locked skins use the gray avatar set with a black Trock; any other state
                    // uses the normal set with white.
                    listSkin[i].Avatar.sprite = HudAvatarManager._this.GetSpriteAvatar(index, i, HudAvatarManager._this.SpriteAvatarGray);
                    listSkin[i].Trock.color = Color.black;
                }
                        
                else {
                    listSkin[i].Avatar.sprite = HudAvatarManager._this.GetSpriteAvatar(index, i, HudAvatarManager._this.SpriteAvatar);
                    listSkin[i].Trock.color = Color.white;
                }
            }
        }

        else {
            if (updateGroupVisibility) {
                SkinGroup.gameObject.SetActive(false);
            }
        }
    }

    public void UpdateAvatarSkin(int index) {
        // Assumes listSkin was built by SpawnSkin for this same index, else skin states and buttons
        // are mismatched.
        for (int i = 0; i < listSkin.Count; i++) {
            // The same lock rule as SpawnSkin, applied to the buttons that already exist.
            if (SaveGame._this.dataSaveDetail.listCharacterShop[index].ListSkin[i].state == SaveGame.SkinCharacter.enumSkinState.isLock) {
                listSkin[i].Avatar.sprite = HudAvatarManager._this.GetSpriteAvatar(index, i, HudAvatarManager._this.SpriteAvatarGray);
                listSkin[i].Trock.color = Color.black;
            }

            else {
                listSkin[i].Avatar.sprite = HudAvatarManager._this.GetSpriteAvatar(index, i, HudAvatarManager._this.SpriteAvatar);
                listSkin[i].Trock.color = Color.white;
            }
        }
    }

    /// <summary>
    /// The skin at index skin is always enlarged, but it glows only if its state is chossing or
    /// unLock, so a locked selection is scaled up without a glow.
    /// </summary>
    public void UpdateSkinSelect(int index, int skin) {
        for (int i = 0; i < listSkin.Count; i++) {
            if (skin == i && (SaveGame._this.dataSaveDetail.listCharacterShop[index].ListSkin[i].state == SaveGame.SkinCharacter.enumSkinState.chossing || SaveGame._this.dataSaveDetail.listCharacterShop[index].ListSkin[i].state == SaveGame.SkinCharacter.enumSkinState.unLock)) {
                listSkin[i].Glow.gameObject.SetActive(true);
            }

            else {
                listSkin[i].Glow.gameObject.SetActive(false);
            }

            if (skin == i) {
                listSkin[i].Skin.localScale = new Vector3(1.2f, 1.2f, 1f);
            }

            else {
                listSkin[i].Skin.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }
}
