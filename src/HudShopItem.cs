/*
 * Holds the UI references and settings for one shop entry. HudShopManager reads typeShop and
 * DesignIndex to fill in and handle the entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudShopItem : MonoBehaviour {
    public enum enumTypeShop {
        IAP,
        SingleUse,
        Other
    };

    [Header("IAP shop")]
    public Text TitleText;
    public Text ValueText;
    public Text PriceText;

    [Header("Skip quest")]
    public Text QuestText;
    public Text QuestPercent;
    public Text QuestCoin;
    public Image QuestCoinImage;

    [Header("Config")]
    public enumTypeShop typeShop;
    public int DesignIndex;
    public Button ButtonBuy;
    /// <summary>
    /// Skip price, written by HudShopManager.ConfigButton and charged when the quest skip is
    /// bought.
    /// </summary>
    [HideInInspector]
    public int CoinSkipQuest;
}
