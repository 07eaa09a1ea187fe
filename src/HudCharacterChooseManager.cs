/*
 * Builds one character card per saved shop entry, using the scene's model card for index 0 and
 * clones for the rest. Each card gets its name, description and coin price from the design sheet
 * row with the same index. It also gets a current/required trophy count from the save and the
 * avatar and trophy sprites at that index. The design rows and both sprite arrays must have at
 * least as many entries as the shop list. Button clicks pass the card index to the two press
 * handlers.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class HudCharacterChooseManager : MonoBehaviour 
{

    public HudCharacterChoose model;
    List<HudCharacterChoose> listCharacterChoose;
    private int ChoosingIndex = -1;
    public static HudCharacterChooseManager _this = null;
    void Awake()
    {
        _this = this;
    }
	// Use this for initialization
	void Start () 
    {
        listCharacterChoose = new List<HudCharacterChoose>();
        listCharacterChoose.Add(model);
        Sprite[] listSpriteAvatar = Resources.LoadAll<Sprite>("SceneGameplay/Ui/texture_packer/avatar");
        Sprite[] listSpriteTrophy = Resources.LoadAll<Sprite>("SceneGameplay/Ui/texture_packer/TrophyHud");
        for (int i = 0; i < SaveGame._this.dataSaveDetail.listCharacterShop.Count;i++ )
        {
            if(i > 0)
            {
                HudCharacterChoose obj = Instantiate(model);
                obj.transform.SetParent(transform);
                // Scale is reset after SetParent, which keeps the world transform and can leave a
                // clone scaled wrongly under the canvas.
                obj.transform.localScale = Vector3.one;
                listCharacterChoose.Add(obj);
            }
            

            // A per-iteration copy, so each listener keeps its own index; capturing i itself would
            // hand every button the final loop value.
            int buttonIndex = i;
            listCharacterChoose[i].button.onClick.AddListener(()=>OnButtonBuyPress(buttonIndex));
            listCharacterChoose[i].buttonChossing.onClick.AddListener(()=>OnButtonChossingPress(buttonIndex));

            GameDesign.FileDesign.SheetCharacter.PropertyDetail proDetail = GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[i];

            listCharacterChoose[i].Title.text = proDetail.name;
            listCharacterChoose[i].Decreption.text = proDetail.description;
            // "n0" adds group separators with no decimals: "150,000" has 7 characters and gets
            // size 20, while "15,000" has 6 and gets 25.
            listCharacterChoose[i].BuyValue.text = proDetail.coinBuy.ToString("n0");
            if (listCharacterChoose[i].BuyValue.text.Length >= 7)
            {
                listCharacterChoose[i].BuyValue.fontSize = 20;
            }
            else if (listCharacterChoose[i].BuyValue.text.Length >= 6)
            {
                listCharacterChoose[i].BuyValue.fontSize = 25;
            }
            StringBuilder trophyText = new StringBuilder();
            // Shown as current over required, for example "3/10".
            trophyText.AppendFormat("{0}/{1}", SaveGame._this.dataSaveDetail.listCharacterShop[i].currentTrophy, proDetail.trophyBuy);
            listCharacterChoose[i].TrophyPrice.text = trophyText.ToString();
            
            listCharacterChoose[i].Avatar.sprite = listSpriteAvatar[i];
            listCharacterChoose[i].IconTrophy.sprite = listSpriteTrophy[i];
            
        }
        ConfigButton();
	}

    void OnButtonBuyPress(int index)
    {
       
    }
    void OnButtonChossingPress(int index)
    {
        
    }
    public void ConfigButton()
    {
        
    }
}
