/*
 * Holds the UI parts of one character card: buy states, price and trophy displays, title,
 * description, avatar and the buy and choose buttons, which HudCharacterChooseManager fills in.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudCharacterChoose : MonoBehaviour 
{
    public GameObject BuyOn;
    public GameObject BuyOff;
    public GameObject Price;
    public GameObject Trophy;
    public Text BuyValue;
    public Text Title;
    public Text Decreption;
    public Text TrophyPrice;
    public Button button;
    public Button buttonChossing;
    public Image Avatar;
    public Image IconTrophy;
    public Image ChoosingBG;
    public CanvasGroup priceCanvasGroup;
}
