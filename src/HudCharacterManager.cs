/*
 * Builds a horizontally scrolling character shop with one card per saved character entry, each
 * showing a 2D skin sprite until the scroll settles, when a 3D model replaces the sprite on the
 * current card. Update drives the flow every frame. A page change refreshes name, prices and buy
 * button through ChangeTitle; dragging or fast scrolling sets StateLoadModel to 0; once the scroll
 * is still, the LoadModel coroutine fades a loading overlay in, builds the model and sets the
 * state to 2. SetTargetPage and LoadSkinInfo jump to a character or switch skins behind the same
 * overlay. Cards are scaled and dimmed by their distance from screen centre, and the avatar strip
 * follows the scroll position.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Random = UnityEngine.Random;

public class HudCharacterManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one reached through it.
    /// </summary>
    public static HudCharacterManager _this;

    /// <summary>
    /// Prefab cloned once per saved shop entry in Init.
    /// </summary>
    public HudCharacterModel        CharaterModel; // Character

    /// <summary>
    /// Kept in the same order as listCharacterShop, so a scroll page, a shop index and a card index
    /// are the same number throughout.
    /// </summary>
    private List<HudCharacterModel> listCharacter;

    [Header("Title")] public Text Name; // Text show name character
    public Text                   Detail;      // Text show detail skill

    [Header("Requeire unlock")]
    public GameObject PanelUnlock; // Panel condition open skin

    public Text NameUnlock; // Name object condition unlock Skin

    [Header("Button Info")]
    public GameObject Money;
    public GameObject Trophy;
    public GameObject CoinBuy; // Panel require buy skin

    public Text     BuyValue; // Buy skin bằng tiền
    public Text     TrophyPrice;
    public Text     BuyValueLock;
    public Image    IconTrophy;
    public Button   ButtonBuy; // Button buy skin
    public Sprite spriteBuy;
    public Sprite spritePlay;

    public CanvasGroup priceCanvasGroup;

    [Header("Loading")] public RectTransform Loading; // loading img init
    public CanvasGroup                       LoadingCanvar;

    [Header("HorizontalScrollSnap")]
    public HorizontalScrollSnap HorizontalScrollSnap; // slide slect charater

    /// <summary>
    /// Page seen on the previous frame; -1 forces the next Update to refresh the title even when
    /// the page is 0.
    /// </summary>
    private int lastPage;         // page slide current

    /// <summary>
    /// Update starts a load only from 0, or when SetTargetPage's page is reached; 1 and 2 otherwise
    /// block reloading until the scroll moves again.
    /// </summary>
    public int StateLoadModel; // Loading model 0 is move, 1 loading, 2 loaded

    /// <summary>
    /// Page requested by SetTargetPage; -1 means no request is pending.
    /// </summary>
    private int TargetPage; // Change Page

    /// <summary>
    /// Skin handed to the buy handler and to the skin-change coroutine.
    /// </summary>
    private int CurrentSkin; // Current skin selected

    public int coinBuy;
    public int trophyBuy;

    /// <summary>
    /// Starts at -1 so only the first Init builds the cards; later calls only bump it and refresh
    /// avatar status.
    /// </summary>
    private int firstInit = -1;

    private void Awake()
    {
        _this = this;
    }

    private void Start()
    {
        Init();
    }

    public void Init()
    {
        if (firstInit == -1)
        {
            // StartingScreen must be set before SetStartPos below reads it to index listCharacter.
            HorizontalScrollSnap.StartingScreen = SaveGame._this.GetCharacterShopChoosingIndex();

            if (listCharacter != null)
            {
                listCharacter.Clear();
            }

            listCharacter = new List<HudCharacterModel>();
            // Sprite sheets use a 1-based suffix, so shop entry 0 loads Ui_Char_1 and entry 2
            // loads Ui_Char_3.
            for (int i = 0; i < SaveGame._this.dataSaveDetail.listCharacterShop.Count; i++)
            {
                HudCharacterModel newObject = Instantiate(CharaterModel);
                newObject.transform.SetParent(transform, false);
                newObject.transform.localScale = Vector3.one;
                listCharacter.Add(newObject);
                // The 3D model stays hidden until LoadModel shows it for the settled page.
                listCharacter[i].characterModel.gameObject.SetActive(false);
                
                StringBuilder file = new StringBuilder();
                file.AppendFormat("SceneGameplay/Ui/texture_packer/Ui_Char_{0}", i + 1);
                listCharacter[i].ListSkin = Resources.LoadAll<Sprite>(file.ToString());
                // The saved skin index picks a sprite from the sheet, so the sheet must hold at
                // least indexSkin + 1 sprites.
                listCharacter[i].characterBody.sprite =
                    listCharacter[i].ListSkin[SaveGame._this.dataSaveDetail.listCharacterShop[i].indexSkin];
                listCharacter[i].characterBody.SetNativeSize();
            }

            // Runs after all cards exist because avatar setup and SetStartPos both index
            // listCharacter.
            HudAvatarManager._this.Init();

            SetStartPos();
        }

        firstInit++;

        HudAvatarManager._this.UpdateStatusAvatar();
    }

    // load model charater 3D
    IEnumerator LoadModel(int index)
    {
        //Load Model
        Loading.gameObject.SetActive(true);
        // Fades the overlay fully in over 0.5 s and waits the same time, so the model swap below
        // happens while hidden.
        LeanTween.alphaCanvas(LoadingCanvar, 1f, 0.5f);
        yield return new WaitForSeconds(0.5f);

        HudCharacter3dModel._this.InitModel(index, SaveGame._this.GetCharacterSkinShopChoosingIndex(index));

        // Only the loaded card shows its model; every other card goes back to its sprite, so at
        // most one model is visible after this loop.
        for (int i = 0; i < listCharacter.Count; i++)
        {
            if (i == index)
            {
                listCharacter[i].characterBody.gameObject.SetActive(false);
                listCharacter[i].characterModel.gameObject.SetActive(true);
            }
            else
            {
                listCharacter[i].characterBody.gameObject.SetActive(true);
                listCharacter[i].characterModel.gameObject.SetActive(false);
            }
        }

        
        LeanTween.alphaCanvas(LoadingCanvar, 0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        Loading.gameObject.SetActive(false);
        // Clearing the target and setting state 2 stops Update from starting another load until a
        // drag or fast scroll sets state 0.
        TargetPage = -1;
        StateLoadModel = 2;
        
        // The first load of a character that is not c_None resets it to c_None, hides its avatar
        // badge and saves; later loads skip the save.
        if (SaveGame._this.dataSaveDetail.listCharacterShop[index].status != SaveGame.CharacterShop.enumCharacterStatus.c_None)
        {
            SaveGame._this.dataSaveDetail.listCharacterShop[index].status = SaveGame.CharacterShop.enumCharacterStatus.c_None;
            
            HudAvatarManager._this.listAvatar[index].status.gameObject.SetActive(false);
            
            SaveGame._this.DataSave();
        }
    }

    #region Load skin

    private void Update()
    {
        // Update character model
        if (lastPage != HorizontalScrollSnap._currentPage)
        {
            // The title is refreshed only on a page change, so ChangeTitle's resource loading and
            // saving don't run every frame.
            lastPage = HorizontalScrollSnap._currentPage;
            ChangeTitle(HorizontalScrollSnap._currentPage,
                SaveGame._this.GetCharacterSkinShopChoosingIndex(HorizontalScrollSnap._currentPage));
            HudAvatarManager._this.AvatarConfig(HorizontalScrollSnap._currentPage);
        }

        // Effect Slect Character
        if (HorizontalScrollSnap._pointerDown || Mathf.Abs(HorizontalScrollSnap._scroll_rect.velocity.x) > 20f)
        {
            // Any drag, or horizontal speed above 20, marks the scroll as moving; this is what
            // lets the next settled frame load a model.
            StateLoadModel = 0; // Dang chuyen trang
        }

        // Load Model
        if (CanLoadModel())
        {
            // Loads when the scroll has moved and settled, or when a page set by SetTargetPage is
            // reached; in state 1 or 2 without a matching target nothing reloads.
            if ((StateLoadModel == 0) || TargetPage == HorizontalScrollSnap._currentPage)
            {
                StateLoadModel = 1;
                TargetPage = -1;
                CurrentSkin = SaveGame._this.dataSaveDetail.listCharacterShop[HorizontalScrollSnap._currentPage].indexSkin;
                StartCoroutine(LoadModel(HorizontalScrollSnap._currentPage));
            }
        }
        
        // Update effect
        float screenCentre = Screen.width / 2f;
        for (int i = 0; i < listCharacter.Count; i++)
        {
            float xWorldCorners = listCharacter[i].transform.position.x;
            float wWorldCorners = GetWorldCornersWidth(listCharacter[i].Rect);
            float distance      = Mathf.Abs(xWorldCorners - screenCentre + wWorldCorners / 2f);
            // Scale falls from 1 at distance 0 toward 0.6 at one card width, clamped to 0.6..1;
            // for a 200-wide card, distance 100 gives 0.6 + 0.4 × 0.5 = 0.8.
            float newScale      = 0.6f + 0.4f * ((wWorldCorners - distance) / wWorldCorners);
            if (newScale < 0.6f)
            {
                newScale = 0.6f;
            }

            if (newScale > 1f)
            {
                newScale = 1f;
            }

            listCharacter[i].characterBody.transform.localScale = new Vector3(newScale, newScale, 1f);
            listCharacter[i].characterModel.transform.localScale = new Vector3(newScale, newScale, 1f);

            Color newCol = new Color();
            // Same ratio mapped to 0.7..1 for the tint: distance 100 on a 200-wide card gives
            // 0.85.
            newScale = 0.7f + 0.3f * ((wWorldCorners - distance) / wWorldCorners);
            if (newScale < 0.7f)
            {
                newScale = 0.7f;
            }

            if (newScale > 1f)
            {
                newScale = 1f;
            }

            // Multiplying Color.white scales alpha too, so distant cards are both darker and more
            // transparent.
            newCol                                = Color.white * newScale;
            listCharacter[i].characterBody.color  = newCol;
            listCharacter[i].ColorModel.color     = newCol;
        }
        
        // Update Avatar
        float current = HorizontalScrollSnap._scroll_rect.horizontalNormalizedPosition;
        // The strip keeps its own y and z; only x is driven by the scroll.
        Vector3 pos1 = new Vector3(Screen.width / 2f, HudAvatarManager._this.contentPanel.position.y, HudAvatarManager._this.contentPanel.position.z);
        float wList = HudAvatarManager._this.GetWList();
        // Normalized scroll 0..1 maps to an offset from -wList/2 to +wList/2; at 0.5 the offset is
        // 0 and the strip sits centred on screen, at 0 it is shifted right by wList/2.
        Vector3 pos2 = new Vector3(current * wList - wList / 2f, 0, 0);

        HudAvatarManager._this.contentPanel.position = pos1 - pos2;
    }
    // Lấy tọa độ bên trái của UI 
    private float GetWorldCornersX(RectTransform obj)
    {
        Vector3[] v = new Vector3[4];
        obj.GetWorldCorners(v);
        return v[0].x;
    }

    // Lấy tọa độ bên phải của UI 
    private float GetWorldCornersWidth(RectTransform obj)
    {
        Vector3[] v = new Vector3[4];
        obj.GetWorldCorners(v);
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so corner 2 minus
        // corner 0 in x is the world-space width.
        return v[2].x - v[0].x;
    }

    public void SetStartPos()
    {
        // State 0 lets Update load the model once the scroll is still, and lastPage -1 forces a
        // title refresh on the next frame.
        StateLoadModel = 0;
        TargetPage = -1;

        lastPage = -1;
        HorizontalScrollSnap.StartingScreen = SaveGame._this.GetCharacterShopChoosingIndex();
        CurrentSkin = SaveGame._this.GetCharacterSkinShopChoosingIndex(HorizontalScrollSnap.StartingScreen);
        ChangeTitle(HorizontalScrollSnap.StartingScreen,
            SaveGame._this.GetCharacterSkinShopChoosingIndex(HorizontalScrollSnap.StartingScreen));

        // Same distance scaling as Update, applied to the starting card only so it shows at the
        // right size before the first frame runs.
        float xWorldCorners = listCharacter[HorizontalScrollSnap.StartingScreen].transform.position.x;
        float wWorldCorners =
            GetWorldCornersWidth(listCharacter[HorizontalScrollSnap.StartingScreen].Rect);
        float distance = Mathf.Abs(xWorldCorners - Screen.width / 2f + wWorldCorners / 2f);
        float newScale = 0.6f + 0.4f * ((wWorldCorners - distance) / wWorldCorners);

        if (newScale < 0.6f)
        {
            newScale = 0.6f;
        }

        if (newScale > 1f)
        {
            newScale = 1f;
        }

        listCharacter[HorizontalScrollSnap.StartingScreen].characterBody.transform.localScale =
            new Vector3(newScale, newScale, 1f);
        listCharacter[HorizontalScrollSnap.StartingScreen].characterModel.transform.localScale =
            new Vector3(newScale, newScale, 1f);

        HorizontalScrollSnap.StartScreenChange();

        // The skin list is respawned here only when that manager exists.
        if (HudSkinManager._this != null)
        {
            HudSkinManager._this.SpawnSkin(HorizontalScrollSnap.StartingScreen, true);
        }
    }

    // Hien thi buttin buy or play, lock,unlock
    public void ChangeTitle(int index, int skin)
    {
        // Trophy icons
        Sprite[] sprites = Resources.LoadAll<Sprite>("SceneGameplay/Ui/texture_packer/TrophyHud");

        // Show title & detail skill character
        GameDesign.FileDesign.SheetCharacter.PropertyDetail mPropertyDetail = GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[index];
        Name.text   = mPropertyDetail.name;     // show Name 
        Detail.text = mPropertyDetail.description;
        
        // show avatar skin
        coinBuy =  mPropertyDetail.coinBuy;
        // These are the character's own prices; the switch below overrides them for skins 1 to 5,
        // while skin 0 and any other number keep them.
        trophyBuy = mPropertyDetail.trophyBuy;
        // The sprite is also swapped here so skin changes show on the card before any model load.
        listCharacter[index].characterBody.sprite = listCharacter[index].ListSkin[skin];
        listCharacter[index].characterBody.SetNativeSize();
        
        if (SaveGame._this.dataSaveDetail.listCharacterShop[index].state == SaveGame.CharacterShop.enumCharacterShopState.notBough)
        {
            HudAvatarManager._this.listAvatar[index].ButtonAvatar.image.sprite = HudAvatarManager._this.GetSpriteAvatar(index, skin,HudAvatarManager._this.SpriteAvatarGray);
        }
        else
        {
           HudAvatarManager._this.listAvatar[index].ButtonAvatar.image.sprite = HudAvatarManager._this.GetSpriteAvatar(index, skin,HudAvatarManager._this.SpriteAvatar);
        }
        //model
        HudSkinManager._this.SpawnSkin(index, true);

        switch (skin)
        {
            case 1:
                coinBuy = mPropertyDetail.skin01_coinBuy;
                trophyBuy = mPropertyDetail.skin01_trophyBuy;
                break;
            case 2:
                coinBuy = mPropertyDetail.skin02_coinBuy;
                trophyBuy = mPropertyDetail.skin02_trophyBuy;
                break;
            case 3:
                coinBuy = mPropertyDetail.skin03_coinBuy;
                trophyBuy = mPropertyDetail.skin03_trophyBuy;
                break;
            case 4:
                coinBuy = mPropertyDetail.skin04_coinBuy;
                trophyBuy = mPropertyDetail.skin04_trophyBuy;
                break;
            case 5:
                coinBuy = mPropertyDetail.skin05_coinBuy;
                trophyBuy = mPropertyDetail.skin05_trophyBuy;
                break;
        }

        // "n0" formats with group separators and no decimals, so 12500 becomes "12,500" under a
        // culture using commas.
        BuyValue.text = coinBuy.ToString("n0");
        BuyValueLock.text = coinBuy.ToString("n0");

        // Find troply show char or skin
        StringBuilder stringBuilder = new StringBuilder();
        // Shows trophy progress as current over required, such as "3/10".
        stringBuilder.AppendFormat("{0}/{1}", SaveGame._this.dataSaveDetail.listCharacterShop[index].currentTrophy, trophyBuy);
        TrophyPrice.text = stringBuilder.ToString();
        
        // The trophy icon is picked by character index, so the TrophyHud sheet needs a sprite for
        // each character.
        IconTrophy.sprite = sprites[index];
        
        // All price panels and the button are reset to the buy state before the branches below
        // choose what to show.
        Money.SetActive(false);
        Trophy.SetActive(false);
        CoinBuy.SetActive(false);
        ButtonBuy.interactable = true;
        ButtonBuy.image.sprite = spriteBuy;
        ButtonBuy.image.SetNativeSize();

        bool touch = false;
        for (int i = 0; i < SaveGame._this.dataSaveDetail.listCharacterShop.Count; i++)
        {
            if (SaveGame._this.dataSaveDetail.listCharacterShop[i].state == SaveGame.CharacterShop.enumCharacterShopState.notBough)
            {
                GameDesign.FileDesign.SheetCharacter.PropertyDetail detailProperty = GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[i];
                // Each unbought character with a negative coin price and enough trophies is
                // unlocked across the whole list: marked bought, flagged new and given its first
                // skin; the save happens once after the loop.
                if((detailProperty.coinBuy < 0) && SaveGame._this.dataSaveDetail.listCharacterShop[i].currentTrophy >= detailProperty.trophyBuy)
                {
                    SaveGame._this.dataSaveDetail.listCharacterShop[i].state = SaveGame.CharacterShop.enumCharacterShopState.bough;
                    SaveGame._this.dataSaveDetail.listCharacterShop[i].status = SaveGame.CharacterShop.enumCharacterStatus.c_New;
                    SaveGame._this.dataSaveDetail.listCharacterShop[i].ListSkin[0].state = SaveGame.SkinCharacter.enumSkinState.unLock;
                    touch = true;
                }
            }
        }
        
        if (touch)
        {
              SaveGame._this.DataSave();
        }

        bool haveAction = false;
        // == is Butai
        if (index == 0 && skin == 0)
        {
            haveAction = true;
            ButtonBuy.gameObject.SetActive(true);
            ButtonBuy.interactable = true;
            ButtonBuy.image.sprite = spritePlay;
            ButtonBuy.image.SetNativeSize();
        }
        else if (SaveGame._this.dataSaveDetail.listCharacterShop[index].ListSkin[skin].state == SaveGame.SkinCharacter.enumSkinState.isLock) // Nv chua dc mua
        {
            // A negative coin price means no coin purchase: only the trophy panel shows and the
            // button is disabled and hidden.
            if (coinBuy < 0)
            {
                Trophy.SetActive(true);
                ButtonBuy.interactable = false;
                ButtonBuy.image.gameObject.SetActive(false);
                haveAction = false;
            } else if (SaveGame._this.dataSaveDetail.currentCoin < coinBuy)
            {
                haveAction = false;
                ButtonBuy.gameObject.SetActive(false);
                Money.SetActive(true);
                CoinBuy.SetActive(true);
            }
            else
            {
                haveAction = true;
                ButtonBuy.gameObject.SetActive(true);
                Money.SetActive(true);
            }
        }
        else if (SaveGame._this.dataSaveDetail.listCharacterShop[index].ListSkin[skin].state == SaveGame.SkinCharacter.enumSkinState.unLock)
        {
            haveAction = true;
            ButtonBuy.gameObject.SetActive(true);
            ButtonBuy.interactable = true;
            ButtonBuy.image.sprite = spritePlay;
            ButtonBuy.image.SetNativeSize();
        }
        else
        {
            haveAction = true;
            ButtonBuy.gameObject.SetActive(true);
            ButtonBuy.interactable = true;
            ButtonBuy.image.sprite = spritePlay;
            ButtonBuy.image.SetNativeSize();
        }

        // Non-default skins of an unbought character are overridden by the unlock panel naming the
        // character, hiding the buy controls whatever branch ran above.
        if (SaveGame._this.dataSaveDetail.listCharacterShop[index].state == SaveGame.CharacterShop.enumCharacterShopState.notBough && skin != 0)
        {
            PanelUnlock.SetActive(true);
            NameUnlock.text = mPropertyDetail.name.ToString();
            CoinBuy.SetActive(false);
            ButtonBuy.gameObject.SetActive(false);
        }
        else
        {
            PanelUnlock.SetActive(false);
            if (haveAction)
            {
                ButtonBuy.gameObject.SetActive(true);
            }
        }
    }
    #endregion

    #region Change Character
    IEnumerator PlayNext(int index)
    {
        Loading.gameObject.SetActive(true);
        // The card swap runs in the completion callback of the fade to 0.7 alpha, so it happens
        // behind the overlay.
        LeanTween.alphaCanvas(LoadingCanvar, 0.7f, 0.5f).setEase(LeanTweenType.easeOutQuart).setOnComplete(() =>
        {
            listCharacter[index + 1].characterBody.gameObject.SetActive(false);
            HudCharacter3dModel._this.InitModel(index, SaveGame._this.GetCharacterSkinShopChoosingIndex(index));
            listCharacter[index + 1].characterModel.gameObject.SetActive(true);
        });
        yield return new WaitForSeconds(0.5f);
        LeanTween.alphaCanvas(LoadingCanvar, 0, 0.5f).setEase(LeanTweenType.easeOutQuart).setOnComplete(() =>
        {
            Loading.gameObject.SetActive(false);
        });
        yield return new WaitForSeconds(0.5f);
    }

    #endregion

    #region  For Buy - Choose Character

    public void OnclickButtonBuy() // When click buy character & skin
    {
        // Targets the scrolled page and whichever skin LoadModel, SetTargetPage or LoadSkinInfo
        // last stored.
        HudManager._this.OnButtonCharacterBuyTouch(HorizontalScrollSnap._currentPage,CurrentSkin);
        CharacterSoundPlay._this.PlaySoundButton();
    }

    // If Load not lat and smooth onciton 
    private bool CanLoadModel()
    {
        // Allows loading only when not dragging, not snapping and moving at most 20 horizontally,
        // the same threshold Update uses to mark the scroll as moving.
        return !HorizontalScrollSnap._pointerDown && !HorizontalScrollSnap._lerp && Mathf.Abs(HorizontalScrollSnap._scroll_rect.velocity.x) <= 20f;
    }

    public void SetTargetPage(int index) // GET A ACHARACTER 3
    {
        TargetPage = index;
        // State 1 makes Update wait until the snap reaches this page before loading, instead of
        // loading each page passed on the way.
        StateLoadModel = 1;
        CurrentSkin = SaveGame._this.dataSaveDetail.listCharacterShop[index].indexSkin;
        HorizontalScrollSnap.GoToScreen(TargetPage);
    }

    #endregion

    #region  Load skin and slect skin for character
    public void LoadSkinInfo(int skin) // GET A Skin
    {
        CurrentSkin = skin;
        StartCoroutine(PlayChangeSkin());
    }
    IEnumerator PlayChangeSkin()
    {
        // Called before the fade so the selection shows at once, and again after ChangeTitle,
        // which may have saved new shop state.
        HudSkinManager._this.UpdateSkinSelect(HorizontalScrollSnap._currentPage, CurrentSkin);
        
        Loading.gameObject.SetActive(true);
        LeanTween.alphaCanvas(LoadingCanvar, 1f, 0.5f);
        yield return new WaitForSeconds(0.5f);

        // The model and title are rebuilt while the overlay is fully opaque.
        HudCharacter3dModel._this.InitModel(HorizontalScrollSnap._currentPage,CurrentSkin);
        ChangeTitle(HorizontalScrollSnap._currentPage, CurrentSkin);

        HudSkinManager._this.UpdateSkinSelect(HorizontalScrollSnap._currentPage,CurrentSkin);
        
        LeanTween.alphaCanvas(LoadingCanvar, 0f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        Loading.gameObject.SetActive(false);
        // Ends in the same state as LoadModel, so Update won't reload until the scroll moves.
        TargetPage = -1;
        StateLoadModel = 2;
    }

    #endregion
}

/// <summary>
/// mô tả từng nhân vật
/// </summary>
public class HudCharacterModel : MonoBehaviour
{ 
    /// <summary>
    /// Its world width and position drive the distance scaling and tint in HudCharacterManager.
    /// </summary>
    public RectTransform Rect;
    
    public RectTransform characterModel;            // Body Character

    public Image     characterBody;            // Body Character

    /// <summary>
    /// Given the same tint as the body sprite each frame.
    /// </summary>
    public RawImage  ColorModel;                    // set model to body with color

    /// <summary>
    /// Sprite sheet loaded in Init and indexed by skin number.
    /// </summary>
    public Sprite[] ListSkin; // load skin
}
