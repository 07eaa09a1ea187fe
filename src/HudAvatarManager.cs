/*
 * Builds and refreshes the row of character avatar buttons from the saved character shop list.
 * Init loads colored and gray sprite sets and creates one button per shop entry. It sets each
 * badge from the entry's status and each face from its chosen skin, gray when not bought, then
 * highlights the current page. UpdateStatusAvatar redoes only the badges, and AvatarConfig redoes
 * sizes and faces. Both rely on Init having filled listAvatar with one button per shop entry, in
 * shop order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class HudAvatarManager : MonoBehaviour 
{
    public static HudAvatarManager _this;
    public Sprite _new;
    public Sprite _limit;
    public Sprite _free;
    public HudAvatar Avatar;
    public List<HudAvatar> listAvatar;
    public UnityEngine.UI.ScrollRect scrollRect;
    public RectTransform contentPanel;  
    public Sprite[] SpriteAvatar;
    public Sprite[] SpriteAvatarGray;

    void Awake()
    {
        _this = this;
    }
	
    public void Init()
    {
        SpriteAvatar = Resources.LoadAll<Sprite>("SceneGameplay/Ui/texture_packer/avatar");
        SpriteAvatarGray = Resources.LoadAll<Sprite>("SceneGameplay/Ui/texture_packer/avatarGray");
        listAvatar = new List<HudAvatar>();

        for (int i = 0; i < SaveGame._this.dataSaveDetail.listCharacterShop.Count; i++)
        {
            HudAvatar inst = Instantiate(Avatar);
            // Passing false keeps the prefab's local layout values rather than its world position.
            inst.transform.SetParent(gameObject.transform,false);
            listAvatar.Add(inst);
            // The avatar index equals its position in both listAvatar and listCharacterShop, and
            // HudAvatar.ChooseAvatar uses it as the page number.
            listAvatar[i].avatarIndex = i;
            // The badge is hidden first, so c_None, or any status not in the switch, leaves it
            // off.
            listAvatar[i].status.gameObject.SetActive(false);
            if(SaveGame._this.dataSaveDetail.listCharacterShop[i].status != SaveGame.CharacterShop.enumCharacterStatus.c_None)
            {
                listAvatar[i].status.gameObject.SetActive(true);

                switch(SaveGame._this.dataSaveDetail.listCharacterShop[i].status)
                {
                    case SaveGame.CharacterShop.enumCharacterStatus.c_New:
                        listAvatar[i].status.sprite = _new;
                        break;
                    case SaveGame.CharacterShop.enumCharacterStatus.c_Free:
                        listAvatar[i].status.sprite = _free;
                        break;
                    case SaveGame.CharacterShop.enumCharacterStatus.c_Limited:
                        listAvatar[i].status.sprite = _limit;
                        break;
                }
            }
            // Unbought characters take their face from the gray set, bought ones from the colored
            // set.
            if (SaveGame._this.dataSaveDetail.listCharacterShop[i].state == SaveGame.CharacterShop.enumCharacterShopState.notBough)
			{
			
                listAvatar[i].ButtonAvatar.image.sprite =  GetSpriteAvatar(i,SaveGame._this.GetCharacterSkinShopChoosingIndex(i), SpriteAvatarGray);
			}
			else
			{
                listAvatar[i].ButtonAvatar.image.sprite =  GetSpriteAvatar(i,SaveGame._this.GetCharacterSkinShopChoosingIndex(i), SpriteAvatar);
			}
        }
        // The first highlight follows the scroll snap's current page so it matches what is on
        // screen.
        AvatarConfig(HudCharacterManager._this.HorizontalScrollSnap._currentPage);
    }
	/// <summary>
	/// Rewrites only the badges; the loop runs over the shop count, so listAvatar must hold at
	/// least that many buttons.
	/// </summary>
	public void UpdateStatusAvatar()
	{
        for (int i = 0; i < SaveGame._this.dataSaveDetail.listCharacterShop.Count;i++ )
        {
            listAvatar[i].status.gameObject.SetActive(false);
            if (SaveGame._this.dataSaveDetail.listCharacterShop[i].status != SaveGame.CharacterShop.enumCharacterStatus.c_None)
            {
                listAvatar[i].status.gameObject.SetActive(true);

                switch (SaveGame._this.dataSaveDetail.listCharacterShop[i].status)
                {
                    case SaveGame.CharacterShop.enumCharacterStatus.c_New:
                        listAvatar[i].status.sprite = _new;
                        break;
                    case SaveGame.CharacterShop.enumCharacterStatus.c_Free:
                        listAvatar[i].status.sprite = _free;
                        break;
                    case SaveGame.CharacterShop.enumCharacterStatus.c_Limited:
                        listAvatar[i].status.sprite = _limit;
                        break;
                }
            }
        }
	}

    /// <summary>
    /// Looks up a sprite named "M{char+1}_S{skin+1}", so indexChar 2 with indexSkin 0 matches
    /// "M3_S1"; with no match it returns list[0], which throws on an empty array.
    /// </summary>
    public Sprite GetSpriteAvatar(int indexChar, int indexSkin,Sprite[] list)
    {
        for(int i = 0; i < list.Length; i++)
        {
            StringBuilder spriteName = new StringBuilder("");
            spriteName.AppendFormat("M{0}_S{1}", indexChar + 1, indexSkin + 1);
            if (list[i].name.Equals(spriteName.ToString()))
            {
                return list[i];
            }
        }
        return list[0];
    }
    /// <summary>
    /// Horizontal world-space distance from the first to the last avatar; it is 0 with one avatar
    /// and needs at least one.
    /// </summary>
    public float GetWList()
    {
        return listAvatar[listAvatar.Count - 1].ButtonRect.position.x - listAvatar[0].ButtonRect.position.x;
    }
    /// <summary>
    /// The selected avatar gets scale 1 and width 60, and the others get 0.75 and width 50; faces
    /// are also reloaded so a purchase or skin change shows.
    /// </summary>
    public void AvatarConfig(int index)
    {
        for (int i = 0; i < listAvatar.Count; i++)
        {
            if (index == i)
            {
                listAvatar[i].ButtonRect.localScale = new Vector3(1f, 1f, 1f);
                listAvatar[i].layout.preferredWidth = 60f;
            }
            else
            {
                listAvatar[i].ButtonRect.localScale = new Vector3(.75f, .75f, 1f);
                listAvatar[i].layout.preferredWidth = 50f;
            }
            if (SaveGame._this.dataSaveDetail.listCharacterShop[i].state == SaveGame.CharacterShop.enumCharacterShopState.notBough)
            {

                listAvatar[i].ButtonAvatar.image.sprite = GetSpriteAvatar(i,SaveGame._this.GetCharacterSkinShopChoosingIndex(i), SpriteAvatarGray);
            }
            else
            {
                listAvatar[i].ButtonAvatar.image.sprite = GetSpriteAvatar(i,SaveGame._this.GetCharacterSkinShopChoosingIndex(i), SpriteAvatar);
            }
        }
        
    }
}
