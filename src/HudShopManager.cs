/*
 * Runs the shop screen. Start collects the active HudShopItem children and fills IAP titles and
 * amounts from the design sheet. ConfigButton then sets prices, hides owned must-have packs and
 * shows quest-skip items for the current quest group. OnClicked routes a press by typeShop to an
 * IAP purchase, a treasure chest, a paid quest skip or restore purchase, and OnBuyComplete reruns
 * ConfigButton to refresh the screen. Tag buttons tween the scroll content to a section through
 * PlayMoveTarget, while Update re-highlights the tag every frame from where the sections sit;
 * ConfigButton and Update share the two section flags.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Text;
using Obrenex.Unity;

public class HudShopManager : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so it is only valid once this component has woken.
    /// </summary>
    public static HudShopManager _this;

    [Header("Scroll content")]
    public GameObject MustHaveItemGroup;
    public GameObject CoinsGroup;
    public GameObject SingleUseGroup;
    public GameObject OtherGroup;

    [Header("Tag Button")]
    public Button ButtonMustHave;
    public Button ButtonCoin;
    public Button ButtonSingleUse;
    public Button ButtonOther;

    [Header("text Button Color")]
    public Text TextButtonMustHave;
    public Text TextButtonCoin;
    public Text TextButtonSingleUse;
    public Text TextButtonOther;

    [Header("Sprite Button")]
    public Sprite SpriteButtonTag;
    public Sprite SpriteButtonTagActive;

    public ScrollRect HorizontalScrollRect;
    /// <summary>
    /// The scroll content that PlayMoveTarget moves in world space with LeanTween.
    /// </summary>
    public RectTransform ViewSroll;

    public float PosViewSroll;
    /// <summary>
    /// Refreshed every Update; must-have and single-use hold the group's x, while coins and other
    /// add half the group width.
    /// </summary>
    public float PosMustHave;
    public float PosSingleUse;
    public float PosCoins;
    public float PosOther;

    /// <summary>
    /// Filled once in Start; items hidden later by ConfigButton stay in the array, but children
    /// inactive at Start are not collected by the default GetComponentsInChildren.
    /// </summary>
    HudShopItem[] listShopItem;
    /// <summary>
    /// Set by ConfigButton when at least one quest slot is still Doing; it decides whether the
    /// single-use section and tag are shown and whether Update can highlight that tag.
    /// </summary>
    bool singleUseHasItem = false;
    /// <summary>
    /// Set when a must-have item is still for sale; with both items owned the section and its tag
    /// are hidden.
    /// </summary>
    bool mustHaveHasItem = false;

    void Awake() {
        _this = this;
    }

	/// <summary>
	/// Must run before ConfigButton or OnBuyComplete, since listShopItem is only filled here.
	/// </summary>
	void Start () {
        listShopItem = GetComponentsInChildren<HudShopItem>();

        for (int i = 0; i < listShopItem.Length; i++) {
            if (listShopItem[i].typeShop == HudShopItem.enumTypeShop.IAP) {
                // DesignIndex is the row in the IAP sheet; only IAP items read it here, other
                // types keep their own text.
                GameDesign.FileDesign.SheetIAP.PropertyDetail prop = GameDesign.Instance._FileDesign._SheetIAP._propertyDetail[listShopItem[i].DesignIndex];

                listShopItem[i].TitleText.text = prop.name;

                if (listShopItem[i].ValueText != null) {
                    // The "n0" format adds group separators and drops decimals, e.g. 12000 becomes
                    // "12,000" under an English culture.
                    listShopItem[i].ValueText.text = prop.value.ToString("n0");
                }
            }
        }

        ConfigButton();
    }

    /// <summary>
    /// Plays the button sound, then branches on typeShop; a SingleUse item whose coin check fails
    /// does nothing beyond the sound.
    /// </summary>
    public void OnClicked(HudShopItem item) {
        CharacterSoundPlay._this.PlaySoundButton();

        SaveGame.DataSaveDetail data = SaveGame._this.dataSaveDetail;

        if (item.typeShop == HudShopItem.enumTypeShop.IAP) {

            // Analytic 
            var designIAP = GameDesign.Instance._FileDesign._SheetIAP._propertyDetail[item.DesignIndex].ID;
            // The IAP branch hands off to HudManager and does not refresh the buttons itself.
            UnityAnalyticsObrenexHelper.AnalyticUserBuySomething("IAP: " + designIAP);

            // Start buy process
            HudManager._this.OnButtonIAPClicked(designIAP);
        }

        else if (item.typeShop == HudShopItem.enumTypeShop.SingleUse) {
            
            // Single-use DesignIndex 0 is the treasure chest, available at 500 coins; this branch
            // does not subtract coins itself.
            if (item.DesignIndex == 0 && data.currentCoin >= 500) {
                // Analytic
                UnityAnalyticsObrenexHelper.AnalyticUserBuyTresureChest("Tresure Chest");
                UnityAnalyticsObrenexHelper.AnalyticUserBuySomething("Buy Treasure");

                HudManager._this.numTreasure = 1;
                HudManager._this.OpenDailyQuest = false;
                HudManager._this.OnButtonTreasureStart();
            }

            else if (item.DesignIndex != 0 && data.currentCoin >= item.CoinSkipQuest) {
                // Analytic
                var designQuest = GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_design._propertyDetail[data.currentQuestGroup * 3 + item.DesignIndex - 1];

                UnityAnalyticsObrenexHelper.AnalyticUserSkipQuest(
                    designQuest.quest_id,
                    designQuest.challenge
                );
                UnityAnalyticsObrenexHelper.AnalyticUserBuySomething("Buy Skip quest");

                // Buy
                data.currentCoin -= item.CoinSkipQuest;
               
                // DesignIndex 1 to 3 maps to questState slots 0 to 2 and to design row
                // currentQuestGroup*3 + slot, e.g. group 2 with DesignIndex 3 gives slot 2 and row
                // 8. Coins were checked above, so the subtraction cannot go below zero.
                data.questState[item.DesignIndex - 1] = SaveGame.enumQuestState.Complete;

                // Check complate all Quest
                bool isAllComplete = true;

                // Stops at the first slot still Doing; any other state counts as finished.
                for (int i = 0; i < data.questState.Length; i++) {
                    if (data.questState[i] == SaveGame.enumQuestState.Doing) {
                        isAllComplete = false;

                        break;
                    }
                }

                // Only when no slot is still Doing does the group roll over and the score
                // multiplier get recomputed, before saving.
                if (isAllComplete) {
                    SaveGame._this.CompleteAllQuest();
                    SaveGame._this.ConfigCurrentMultiScore();
                }

                // Saving comes after every change to data, then the coin display and buttons are
                // refreshed from the new values.
                SaveGame._this.DataSave();

                TopHud._this.UpdateCoin();

                OnBuyComplete();
            }
        }

        else if (item.typeShop == HudShopItem.enumTypeShop.Other) {
            // Only DesignIndex 0 has an action for Other items; other indexes do nothing.
            if (item.DesignIndex == 0) {
                HudManager._this.OnButtonSettingRestorePurchase();
            }
        }
    }

    // Call after process complete
    public void OnBuyComplete() {
        ConfigButton();
    }

    /// <summary>
    /// Reapplies the whole shop state from save data. It is safe to call again after any purchase
    /// because each item's visibility and button state is recomputed.
    /// </summary>
    public void ConfigButton() {

        SaveGame.DataSaveDetail data = SaveGame._this.dataSaveDetail;

        for (int i = 0; i < listShopItem.Length; i++) {
            if (listShopItem[i].typeShop == HudShopItem.enumTypeShop.IAP) {
                var prop = GameDesign.Instance._FileDesign._SheetIAP._propertyDetail[listShopItem[i].DesignIndex];

                // When no product metadata is returned, the price text keeps whatever it showed
                // before.
                var metaProduct = IAPPurchasing._this.GetProductMetaData(prop.ID);
                if (metaProduct != null)
                {
                    listShopItem[i].PriceText.text = metaProduct.localizedPriceString;
                }

                // Check Hasve item
                if (listShopItem[i].DesignIndex == 0) {
                    if (data.isDoubleCoin == true) {
                        listShopItem[i].gameObject.SetActive(false);
                    }

                    else {
                        listShopItem[i].gameObject.SetActive(true);
                        mustHaveHasItem = true;
                    }
                }

                else if (listShopItem[i].DesignIndex == 1) {
                    if (data.isHasStarterPack == true) {
                        listShopItem[i].gameObject.SetActive(false);
                    }

                    else {
                        listShopItem[i].gameObject.SetActive(true);
                        mustHaveHasItem = true;
                    }
                }
            }

            else if (listShopItem[i].typeShop == HudShopItem.enumTypeShop.SingleUse) {
                // On the last quest group, single-use items keep whatever state
                // they last had.
                if (!SaveGame._this.IsOnLastQuestGroup()) {
                    // Each quest group has three design rows, so this is the first row of the
                    // current group.
                    int currentIndex = data.currentQuestGroup * 3;

                    if (listShopItem[i].DesignIndex == 0) {
                        // The same 500-coin threshold as OnClicked, so the button is only
                        // pressable when the purchase will go through.
                        if (data.currentCoin >= 500) {
                            listShopItem[i].ButtonBuy.interactable = true;
                            listShopItem[i].QuestCoin.color = Color.white;
                            listShopItem[i].QuestCoinImage.color = Color.white;
                        }

                        else {
                            listShopItem[i].ButtonBuy.interactable = false;
                            listShopItem[i].QuestCoin.color = Color.gray;
                            listShopItem[i].QuestCoinImage.color = Color.gray;
                        }
                    }

                    else if (data.questState[listShopItem[i].DesignIndex - 1] == SaveGame.enumQuestState.Doing) {
                        listShopItem[i].gameObject.SetActive(true);

                        var prop = GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_design._propertyDetail[currentIndex + listShopItem[i].DesignIndex - 1];
                        QuestHudManager.enumTypeQuest type = QuestHudManager.GetTypeQuest(prop.quest_id);
                        // The quest type returned by GetTypeQuest is used as the row index in the
                        // quest type sheet.
                        var questProp = GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_type._propertyDetail[(int)type];

                        // Text Description
                        StringBuilder sb = new StringBuilder();
                        // quest_description is a composite format string whose {0} is replaced by
                        // the quest's target value.
                        sb.AppendFormat(questProp.quest_description, prop.value);
                        listShopItem[i].QuestText.text = sb.ToString();

                        // % Complete
                        int percent = (int)QuestHudManager.GetPercentComplete(type, prop.value);
                        // The cast truncates, so 99.9 shows as "99%".
                        listShopItem[i].QuestPercent.text = percent.ToString() + "%";

                        // Coin for skip
                        listShopItem[i].CoinSkipQuest = 1000 + data.currentQuestGroup * 200;
                        // The price set just above is 1000 plus 200 per quest group, e.g. group 0
                        // costs 1000 and group 3 costs 1600.
                        listShopItem[i].QuestCoin.text = listShopItem[i].CoinSkipQuest.ToString();

                        // One Doing slot is enough to show the whole single-use section.
                        singleUseHasItem = true;

                        // The button is enabled and drawn white only when the player can afford
                        // the skip; otherwise it is grayed out.
                        if (data.currentCoin >= listShopItem[i].CoinSkipQuest) {
                            listShopItem[i].ButtonBuy.interactable = true;
                            listShopItem[i].QuestCoin.color = Color.white;
                            listShopItem[i].QuestCoinImage.color = Color.white;
                        }

                        else {
                            listShopItem[i].ButtonBuy.interactable = false;
                            listShopItem[i].QuestCoin.color = Color.gray;
                            listShopItem[i].QuestCoinImage.color = Color.gray;
                        }
                        
                    }

                    else {
                        listShopItem[i].gameObject.SetActive(false);
                    }
                }
            }
        }

        // The group and its tag button are toggled together so a tag never scrolls to a hidden
        // section.
        if (mustHaveHasItem) {
            MustHaveItemGroup.SetActive(true);
            ButtonMustHave.gameObject.SetActive(true);

            // Button must have is first show when open shop
            ButtonMustHave.interactable = false;
        }

        else {
            MustHaveItemGroup.SetActive(false);
            ButtonMustHave.gameObject.SetActive(false);
        }

        if (singleUseHasItem) {
            SingleUseGroup.SetActive(true);
            ButtonSingleUse.gameObject.SetActive(true);
        }

        else {
            SingleUseGroup.SetActive(false);
            ButtonSingleUse.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each tag handler only starts the scroll coroutine; the highlight is handled inside it.
    /// </summary>
    public void OnButtonTagMustHaveClick() {
        StartCoroutine( PlayMoveTarget(MustHaveItemGroup) );
    }

    public void OnButtonTagSingleClick() {
        StartCoroutine( PlayMoveTarget(SingleUseGroup) );
    }

    public void OnButtonTagCoinsClick() {
        StartCoroutine( PlayMoveTarget(CoinsGroup) );
    }

    public void OnButtonTagOtherClick() {
        StartCoroutine( PlayMoveTarget(OtherGroup) );
    }

    // Get edge of panel
    float GetWorldCornersX(RectTransform obj) {
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so index 0 holds
        // the left edge.
        Vector3[] v = new Vector3[4];
        obj.GetWorldCorners(v);

        return v[0].x;
    }

    float GetWorldCornersWidth(RectTransform obj) {
        Vector3[] v = new Vector3[4];
        obj.GetWorldCorners(v);

        // Top-right x minus bottom-left x gives the width in world units.
        return v[2].x - v[0].x;
    }

    // Scroll View Pagination
    IEnumerator PlayMoveTarget(GameObject obj) {
        // The tag highlight changes before the move starts, so it shows at once.
        ActionButton(obj);
        CharacterSoundPlay._this.PlaySoundButton();

        float limitLeft = GetWorldCornersX(HorizontalScrollRect.viewport);

        float objW = GetWorldCornersWidth(obj.GetComponent<RectTransform>());
        // Treats position.x - objW/2 as the group's left edge and aligns it with the viewport's
        // left edge, e.g. viewport left 0, group x 700, width 400 gives edge 500 and target -500.
        float targetPosx = -(obj.transform.position.x - objW/2f - limitLeft);

        if (obj == OtherGroup) {
            // The last group aligns its right edge with the viewport's right edge instead, e.g.
            // group x 1800, width 400, viewport 0 to 1000 gives -1000.
            targetPosx = -(obj.transform.position.x + objW/2f - (limitLeft + GetWorldCornersWidth(HorizontalScrollRect.viewport)));
        }

        // The offset is added to the content's current world x, and the move lasts 0.5 seconds.
        Vector3 newPos = new Vector3(ViewSroll.position.x + targetPosx, ViewSroll.position.y, ViewSroll.position.z);
        LeanTween.move(ViewSroll.gameObject, newPos, 0.5f).setEase(LeanTweenType.easeInOutQuad);

        // Waits out the tween's duration; nothing follows, so the coroutine just ends.
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Resets all four tags to the normal sprite, black text and interactable, then marks the tag
    /// matching obj as active and not pressable. Any other object leaves every tag in its normal
    /// state.
    /// </summary>
    void ActionButton(GameObject obj) {

        // can not use the same image
        ButtonMustHave.image.sprite = SpriteButtonTag;
        ButtonMustHave.interactable = true;
        TextButtonMustHave.color = Color.black;

        ButtonSingleUse.image.sprite = SpriteButtonTag;
        ButtonSingleUse.interactable = true;
        TextButtonSingleUse.color = Color.black;

        ButtonCoin.image.sprite = SpriteButtonTag;
        ButtonCoin.interactable = true;
        TextButtonCoin.color = Color.black;

        ButtonOther.image.sprite = SpriteButtonTag;
        ButtonOther.interactable = true;
        TextButtonOther.color = Color.black;
 

        // Active Tag
        if (obj == MustHaveItemGroup) {
            ButtonMustHave.image.sprite = SpriteButtonTagActive;
            ButtonMustHave.interactable = false;
            TextButtonMustHave.color = Color.white;
        }

        else if (obj == SingleUseGroup) {
            ButtonSingleUse.image.sprite = SpriteButtonTagActive;
            ButtonSingleUse.interactable = false;
            TextButtonSingleUse.color = Color.white;
        }

        else if (obj == CoinsGroup) {
            ButtonCoin.image.sprite = SpriteButtonTagActive;
            ButtonCoin.interactable = false;
            TextButtonCoin.color = Color.white;
        }

        else if (obj == OtherGroup) {
            ButtonOther.image.sprite = SpriteButtonTagActive;
            ButtonOther.interactable = false;
            TextButtonOther.color = Color.white;
        }
    }

    /// <summary>
    /// Each frame picks one tag in priority order: must-have if the group's x has reached the
    /// viewport's left edge and it has items, then single-use the same way, then other if its right
    /// edge is inside the viewport, else coins. This overrides the highlight set by ConfigButton
    /// and PlayMoveTarget on the next frame.
    /// </summary>
    void Update() {
        float limitLeft = GetWorldCornersX(HorizontalScrollRect.viewport);
        float limitRight = limitLeft + GetWorldCornersWidth(HorizontalScrollRect.viewport);
    
        PosMustHave = MustHaveItemGroup.transform.position.x;
        PosSingleUse = SingleUseGroup.transform.position.x;
        PosCoins = CoinsGroup.transform.position.x + (GetWorldCornersWidth(CoinsGroup.GetComponent<RectTransform>()))/2f;
        PosOther = OtherGroup.transform.position.x + (GetWorldCornersWidth(OtherGroup.GetComponent<RectTransform>()))/2f;

        if (PosMustHave >= limitLeft && mustHaveHasItem) {
            ActionButton(MustHaveItemGroup);
        }

        else if (PosSingleUse >= limitLeft && singleUseHasItem) {
            ActionButton(SingleUseGroup);
        }

        else if (PosOther <= limitRight) {
            ActionButton(OtherGroup);
        }

        else {
            ActionButton(CoinsGroup);
        }
    }
}
