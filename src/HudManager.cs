/*
 * Runs every screen of the game's UI from one scene object: it loads design data, quality,
 * purchases, sound and cloud services at start, then cycles through main menu, play, game over,
 * revive or chest rewards, and back to the menu. Almost every transition is a coroutine plus
 * LeanTween tweens that slide panels between local y 0 and ±200 (or x 0 and ±667 for dialogs)
 * while fading their CanvasGroups. The shared IsEffectDoing flag makes menu buttons ignore taps
 * while such a transition runs. ListScreenStatus is a stack of open screens that the back buttons
 * and the Android back key pop. Progress lives in SaveGame._this.dataSaveDetail, which this class
 * reads, changes and writes back through DataSave.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Purchasing;
using Obrenex.Unity;
using GooglePlayGames.BasicApi.SavedGame;
using UnityStandardAssets.ImageEffects;
using System;
using System.IO;
using Obrenex.Util;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Awake stores the instance in the static _this, which is how other scripts reach it; if two
/// instances existed, the later Awake would overwrite the reference.
/// </summary>
public class HudManager : MonoBehaviour
{
    public static HudManager _this;
    /// <summary>
    /// Chooses which cloud the shared sync dialog's No answer uploads to and which title
    /// SynDataFromCloud shows. Awake sets it to GoogleDrive.
    /// </summary>
    enum enumTypeCloud
    {
        none, icloud, GoogleDrive
    }
    enumTypeCloud currentCloudType;
    //main menu hud
    private CanvasGroup _canvasGroupMainMenuHud;
    /// <summary>
    /// Blur component taken from the main camera in Start. It is switched on behind menus, game
    /// over and dialogs, and switched off again when play resumes or a menu closes.
    /// </summary>
    private Blur BlurCamera;
    /// <summary>
    /// In-game score bar. Sub-screens that include it slide it to y 200 and deactivate it, and
    /// ConfigHudDisAppear reactivates it and slides it back to 0.
    /// </summary>
    public RectTransform TopHudRectTransform;

    [Header("Main Menu HUD")]
    public RectTransform MainMenuHud;
    public RectTransform MainMenuTopHud, MainMenuTopHudScore;
    public CanvasGroup MainMenuBottomHud;
    public CanvasGroup MainMenuGroupOpacity;
    public CanvasGroup MainMenuSkydancerText;
    public Image MainMenuNewHighScore;
    public Image MainMenuLogoObrenex;
    public Button MainMenuButtonGameService;

    //setting hud
    private CanvasGroup _canvasGroupSettingHud;
    private CanvasGroup _canvasGroupSettingTopHud;
    private CanvasGroup _canvasGroupSettingBottomHud;

    [Header("Setting HUD")]
    public RectTransform SettingHud;
    public RectTransform SettingTopHud, SettingBottomHud;
    public Image SettingSoundIcon, SettingMusicIcon;
    public RectTransform AboutIntroMask, AboutIntro, SettingButtonIcloud, SettingButtonGroupGameCenter;

    [Header("Challenge HUD")]
    public RectTransform ChallengeHud;
    public RectTransform ChallengeTopHud;
    public RectTransform ChallengeBottomHud;
    public QuestHudManager QuestHudManagerChallenge;
    public Text ChallengeHudScoreMulti;
    public Text ChallengeHudGroupQuestLevel;
    public CanvasGroup ChallengeHudCanvasGroupIcon;
    public CanvasGroup ChallengeHudCanvasGroupText;
    public Button ChallengeHudButtonBack;
    public Button ChallengeHudButtonTapToContinue;

    [HideInInspector]
    public CanvasGroup
        _canvasGroupChallengeHud;

    //character hud
    private CanvasGroup _canvasGroupCharacterHud;
    [Header("Character HUD")]
    public RectTransform CharacterHud;
    public RectTransform CharacterTopHud;
    private CanvasGroup _canvasGroupCharacterTopHud;
    public CanvasGroup _canvasGroupCharacterAvatar;
    public RectTransform CharacterBottomHud;
    public CanvasGroup CharacterNotifyCanvasIcon;
    public CanvasGroup CharacterNotifyCanvasText;
    /// <summary>
    /// Pulse phase of the new-character badge: 0 fades in and 1 fades out. UpdateNotifyCharacter
    /// flips the phase at each end.
    /// </summary>
    private Int32 StateNotify;
    /// <summary>
    /// Holds the last result of checkNewCharacter. Update animates the badge only while this is
    /// true.
    /// </summary>
    private bool hasNotifyCharacter;
    /// <summary>
    /// Character and skin that were selected when the character screen opened.
    /// OnButtonCharactersBack compares them with the current selection to decide whether a teleport
    /// effect is needed.
    /// </summary>
    private int CharacterModelCurrentChoosing;
    private int SkinCurrentChoosing;

    //Quest hud
    [Header("Quest HUD")]
    public RectTransform EffectQuestTopHud;
    public QuestHudManager QuestHudMangerInGame;

    //gameover 1 hud
    private CanvasGroup _canvasGroupGameOver1Hud;

    //gameover 2 hud
    private CanvasGroup _canvasGroupGameOver2Hud;
    [Header("Game Over")]
    public RectTransform GameOver1Hud;
    public RectTransform GameOver1BottomHud;
    public UnityEngine.UI.Text GameOver1TextDie;
    /// <summary>
    /// Handle of the banner coroutine, kept so that DoEventGameOverTapToContinue can stop it when
    /// the player taps before the 3-second wait ends.
    /// </summary>
    Coroutine coroutineGameOver1;

    public RectTransform GameOver2Hud;
    public RectTransform GameOver2TopHud;
    public UnityEngine.UI.Image GameOver2ImageFill;
    public UnityEngine.UI.Image GameOver2ImageFillVideo;
    public UnityEngine.UI.Text GameOver2Coin;
    public UnityEngine.UI.Text GameOverReviveName;
    /// <summary>
    /// Countdown tweens on the two revive fill images. They are stopped by cancelling all tweens on
    /// the images' game objects.
    /// </summary>
    LTDescr LeanTweenStore;
    LTDescr LeanTweenStoreVideo;
    public Button buttonReviveCoin;
    public Button buttonReviveVideo;

    /// <summary>
    /// Revive price, read from the first row of the constant sheet when the revive panel is
    /// prepared. OnButtonReviveCoin deducts exactly this amount.
    /// </summary>
    int _coinRevive;
    /// <summary>
    /// Full-screen fade layer. It is faded to opaque while the level is rebuilt for a revive or a
    /// restart, then faded out again.
    /// </summary>
    public CanvasGroup EffectTransition;

    //skip restart
    [Header("Skip Restart Effect")]
    public CanvasGroup SkipRestartHud;
    public UnityEngine.UI.Image SkipRestartImageEffect;
    public RectTransform SkipRestartTopHud;
    LTDescr LeanTweenSkipRestartEffect;
    /// <summary>
    /// Handle that lets OnButtonRestartNow stop the slide-in before that coroutine starts its own
    /// 2-second countdown.
    /// </summary>
    Coroutine SkipRestartEffectCoroutine;

    //loading hud
    private CanvasGroup _canvasGroupIAPLoadingHud;
    [Header("IAP loading")]
    public RectTransform IAPLoadingHud;

    //dialog buy character
    [Header("Dialog buy character")]
    public RectTransform DialogBuyCharacterHud;
    public Text DialogBuyCharacterTitle;
    public Text DialogBuyCharacterConfirm;
    CanvasGroup _canvasGroupDialogBuyCharacterHud;
    /// <summary>
    /// Character index and skin chosen in the buy dialog. PlayAnimDialogSure charges coins and
    /// unlocks the character using these two values.
    /// </summary>
    private int DialogBuyCharacterIndexBuying;
    private int SkinBuyCharacter;

    //dialog confirm reset progress
    [Header("Dialog confirm reset progress")]
    public CanvasGroup DialogConfirmCharacterHud;

    //ready effect
    [Header("Ready effect")]
    public RectTransform ReadyEffectPannel;
    public Text ReadyEffectText;
    /// <summary>
    /// Kept so that a new countdown, or the back-key dialog, stops a running countdown instead of
    /// running alongside it.
    /// </summary>
    Coroutine ReadyEffectCoroutine;

    //tutorial
    [Header("Turotial HUD")]
    public CanvasGroup TutorialHintJump;
    public CanvasGroup TutorialHintJumpKeyBoard;
    public CanvasGroup TutorialHintJumpAgain;
    public CanvasGroup TutorialHintJumpAgainKeyBoard;
    public CanvasGroup TutorialMoveRight;
    public RectTransform TutorialMoveRightText1;
    public RectTransform TutorialMoveRightText2;
    public RectTransform TutorialMoveRightNotice;
    public RectTransform TutorialMoveRightEffect;
    public UnityEngine.UI.Image TutorialMoveRightEffectImage;
    public CanvasGroup TutorialMoveRightKeyBoard;
    public RectTransform TutorialMoveRightText1KeyBoard;
    public RectTransform TutorialMoveRightText2KeyBoard;
    public RectTransform TutorialMoveRightEffectKeyBoard;
    public UnityEngine.UI.Image TutorialMoveRightEffectImageKeyBoard;
    public CanvasGroup TutorialTurnLeftAtPlatform;
    public RectTransform TutorialTurnLeftAtPlatformNotice;
    public RectTransform TutorialTurnLeftAtPlatformEffect;
    public UnityEngine.UI.Image TutorialTurnLeftAtPlatformEffectImage;
    public CanvasGroup TutorialTurnLeftAtPlatformKeyBoard;
    public RectTransform TutorialTurnLeftAtPlatformEffectKeyBoard;
    public UnityEngine.UI.Image TutorialTurnLeftAtPlatformEffectImageKeyBoard;
    public CanvasGroup TutorialTurnRightAtPlatform;
    public RectTransform TutorialTurnRightAtPlatformNotice;
    public RectTransform TutorialTurnRightAtPlatformEffect;
    public UnityEngine.UI.Image TutorialTurnRightAtPlatformEffectImage;
    public CanvasGroup TutorialTurnRightAtPlatformKeyBoard;
    public RectTransform TutorialTurnRightAtPlatformEffectKeyBoard;
    public UnityEngine.UI.Image TutorialTurnRightAtPlatformEffectImageKeyBoard;
    public CanvasGroup TutorialCollectTrophy;
    public CanvasGroup TutorialTrophyText;
    public CanvasGroup TutorialCollectTrophyKeyBoard;
    public CanvasGroup TutorialComplete;

    public CanvasGroup TutorialHintHighJumpAll;
    public CanvasGroup TutorialHintHighJumpAllKeyBoard;

    //rating dialog
    [Header("Rating Dialog")]
    public CanvasGroup RatingDialogHud;
    public CanvasGroup RatingDialogAnroidHud;

    /// <summary>
    /// Tracks the store-rating round trip. State 0 is idle, 1 means Yes opened the store, and 2
    /// means the app then went to the background, with timePressYes recording when that happened.
    /// </summary>
    struct varRatingConfig
    {
        public int state;
        public DateTime timePressYes;
    }

    varRatingConfig _varRatingConfig;

    /// <summary>
    /// One row of the cumulative weight table built by GetCharReward: the character index, the
    /// skin, and the running weight total multiplied by 1000.
    /// </summary>
    struct listChar
    {
        public int index;
        public int skin;
        public int percent;
    }

    //trophy hud
    [Header("Trophy HUD")]
    public CanvasGroup TrophyHud;
    public CanvasGroup TrophyHudComplete;
    public Text TrophyHudCompleteText;
    public Text TrophyHudCountText;

    //icloud
    [Header("Icloud")]
    public CanvasGroup DialogIcloudSyn;
    public CanvasGroup DialogIcloudSynNotice;
    public Text DialogIcloudSynNoticeText;
    public Text DialogIcloudSynNoticeTitle;
    public Text DialogIcloudSynText;
    /// <summary>
    /// Server save held while the user answers the sync question. A Yes answer installs it as the
    /// live save.
    /// </summary>
    SaveGame.DataSaveDetail _serverSaveGame;
    /// <summary>
    /// Google saved-game snapshot opened by the last Drive check. A No answer writes the local save
    /// back into this same snapshot.
    /// </summary>
    ISavedGameMetadata currentGoogleServerSaveGame;

    //Android back key
    [Header("Adnroid Back key")]
    public CanvasGroup DialogAnroidBackKey;

    /// <summary>
    /// Back-key mode. It is -1 until the opening animation starts and 0 in normal use. It is 100
    /// while an external screen (store, ad, sign-in, boards, browser) is open. It is 2 after the
    /// quit dialog is dismissed, until the 3-2-1 countdown ends and resets it to 0.
    /// </summary>
    [HideInInspector]
    public int DialogAnroidBackKeyState = -1;

    /// <summary>
    /// Time scale and touch permission captured when the quit dialog opens, and restored when it
    /// closes.
    /// </summary>
    float LastTimeScaleBackKey;
    bool LastCanTouchBackKey;

    /// <summary>
    /// Stack of open screens, filled by SetAndroidBackScreenStatus. Respawn pushes SCREEN_DEFAULT,
    /// and each menu, dialog or external screen pushes its own entry on top.
    /// </summary>
    List<ScreenStatus> ListScreenStatus;

    /// <summary>
    /// SCREEN_NONE is pushed when leaving for an external screen, so the back key then does
    /// nothing. LastListScreen also returns it when the stack holds one entry or none.
    /// </summary>
    public enum ScreenStatus
    {
        SCREEN_SETTING,
        SCREEN_SHOP,
        SCREEN_CHARACTER,
        SCREEN_CHALLENGER,
        SCREEN_GOOGLE_SERVICE,
        SCREEN_DIALOG,
        SCREEN_DEFAULT,
        SCREEN_NONE
    }

    //daily quest
    [Header("Daily quest Game play")]
    public CanvasGroup DailyQuestGamePlayHud;
    public Text DailyQuestGamePlayText;
    public Image DailyQuestGamePlayImage;
    public CanvasGroup DailyQuestButtonBoxUpHudPanel;
    public CanvasGroup DailyQuestButtonBoxUpHud;
    public CanvasGroup DailyQuestUnlocked;

    //pause resume
    public RectTransform PanelPause;
    /// <summary>
    /// Resume panel shown by the pause button. Resuming fades it out and then runs the 3-2-1
    /// countdown before play continues.
    /// </summary>
    public CanvasGroup PanelResume;

    //local notify
    public PushLocalNotification pushLocalNotification;


    /// <summary>
    /// Runs before any Start in the scene, so the design sheets are loaded and the screen stack
    /// exists before Start or other scripts read them.
    /// </summary>
    private void Awake()
    {

        DialogAnroidBackKeyState = -1;
        ListScreenStatus = new List<ScreenStatus>();
        _this = this;
        // Design sheets are loaded from the Design/ folder. Start depends on them, because it
        // registers the purchasable products from the IAP sheet.
        GameDesign.Instance.SetPathLoad("Design/");
        GameDesign.Instance.LoadAllData();

        // Turns vSync off, so frame pacing no longer waits for the display refresh.
        QualitySettings.vSyncCount = 0;

        _varRatingConfig.state = 0;
        // Fixes the cloud used by the shared sync Yes/No dialog to Google Drive.
        currentCloudType = enumTypeCloud.GoogleDrive;


        pushLocalNotification = new PushLocalNotification();
    }
    /// <summary>
    /// Applies a quality level with its expensive changes, then lets the character and the smoke
    /// particles adapt to it. It also records the level in the save data, where Start reads it on
    /// the next launch; -1 there means no level was ever stored. The value reaches disk with the
    /// next DataSave.
    /// </summary>
    public void ConfigQualitySetting(int level)
    {
        QualitySettings.SetQualityLevel(level, true);
        MainCharacter._this.OnChangeQualitySetting();
        ParticalCloudSmokeManager._this.OnChangeQualitySetting();
        SaveGame._this.dataSaveDetail.currentQualitySetting = level;
    }
    /// <summary>
    /// Estimates device throughput from shader level, core count and graphics memory, and picks the
    /// highest quality level whose load threshold the estimate still exceeds. Example: shader level
    /// 35 gives 3000, four cores double it to 6000, and 1024 MB of memory doubles it to 12000. On a
    /// 1920×1080 screen fillneed is (960·540+120000)·3e-5 = 19.152. Since 12000 is above even
    /// 19.152·320 ≈ 6129, the loop runs out and the level is 5.
    /// </summary>
    void AndroidQualitySetting(StringBuilder stringBuilder)
    {
        int SS_graphicsShaderLevel = SystemInfo.graphicsShaderLevel;
        int SS_graphicsMemorySize = SystemInfo.graphicsMemorySize;
        int SS_processorCount = SystemInfo.processorCount;

        float fillrate = 0;
        // The base figure comes from four bands of shader level; any level of 30 or more gets the
        // top band.
        if (SS_graphicsShaderLevel < 10)
        {
            fillrate = 1000;
        }
        else if (SS_graphicsShaderLevel < 20)
        {
            fillrate = 1300;
        }
        else if (SS_graphicsShaderLevel < 30)
        {
            fillrate = 2000;
        }
        else if (SS_graphicsShaderLevel >= 30)
        {
            fillrate = 3000;
        }

        // Cores scale the figure: 8 or more multiply it by 4, 6–7 by 3, and 3–5 by 2. Two or fewer
        // cores leave it unchanged.
        if (SS_processorCount >= 8)
            fillrate *= 4;
        else if (SS_processorCount >= 6)
            fillrate *= 3;
        else if (SS_processorCount >= 3)
            fillrate *= 2;

        // At least 512 MB doubles the figure and at most 128 MB halves it. Anything between 129
        // and 511 MB keeps it as it is.
        if (SS_graphicsMemorySize >= 512)
            fillrate *= 2;
        else if (SS_graphicsMemorySize <= 128)
            fillrate /= 2;

        // Half the width and half the height, so the pixel term is a quarter of the full
        // resolution, plus a fixed 120000.
        int Wscreen = Screen.width / 2;
        int Hscreen = Screen.height / 2;

        //fillneed = (S.wedith * S.height + overheat[byScreen]) * 3.0e-5
        double fillneed = (Wscreen * Hscreen + 120000) * 3.0e-5;
        // Each threshold is fillneed times an entry of this table, and the loop compares against
        // entries 1 to 5. With fillneed 19.152 the thresholds are about 575, 1532, 2490, 3830 and
        // 6129. A fill rate of 6000 fails the first four and stops at level 4; a rate of 500 stops
        // at level 0.
        float[] overHeat = { 5, 30, 80, 130, 200, 320 };
        int level = 0;
        for (level = 0; level < 5; level++)
        {
            if (fillrate <= fillneed * overHeat[level + 1])
                break;
        }

        // Diagnostic text is written only when a builder is passed; Start passes null.
        if (stringBuilder != null)
        {
            stringBuilder.AppendFormat("fillneed = {0}, fillrate = {1}, levelDetect = {2}", fillneed, fillrate, level);
            stringBuilder.AppendLine();
        }
        ConfigQualitySetting(level);
    }
    // Use this for initialization
    void Start()
    {
        // Boots the session in a fixed order, and the save must load first because the quality,
        // sound, music, tutorial and intro choices below all read it. Purchases are registered
        // next, then the CanvasGroups are cached, the opening animation is chosen, the level and
        // character are built, and finally Respawn shows the main menu.
        SaveGame._this.DataLoad();
        _goldTreasure = false;

        // In the Windows editor the quality level is left as the project sets it, and no detection
        // runs.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
        }
        else
        {
            // A stored -1 means no level was ever chosen, so the device is detected once, and
            // ConfigQualitySetting records the result for later launches.
            if (SaveGame._this.dataSaveDetail.currentQualitySetting == -1)
            {
                AndroidQualitySetting(null);
            }
            else
            {
                ConfigQualitySetting(SaveGame._this.dataSaveDetail.currentQualitySetting);
            }
        }

        IAPPurchasing._this.Init();

        // Registers every row of the IAP sheet under both its App Store and Google Play IDs. Type
        // 1 makes a product consumable; any other value makes it non-consumable.
        for (int i = 0; i < GameDesign.Instance._FileDesign._SheetIAP.totalData; i++)
        {

            GameDesign.FileDesign.SheetIAP.PropertyDetail data = GameDesign.Instance._FileDesign._SheetIAP._propertyDetail[i];
            ProductType type = ProductType.NonConsumable;
            switch (data.type)
            {
                case 1:
                    type = ProductType.Consumable;
                    break;
            }
            IAPPurchasing._this.AddProduct(data.ID, type,
                new IDs(){
			    {data.Appstore_ID, AppleAppStore.Name},
			    {data.Googleplay_ID, GooglePlay.Name}});
        }

        // Initialisation comes only after every product has been added, so the store catalogue is
        // complete when it is built.
        IAPPurchasing._this.InitializeProductPurchasing();

        // These cached groups are used by every screen method and by the opening coroutines, so
        // they must be set before the animations below start.
        _canvasGroupMainMenuHud = MainMenuHud.GetComponent<CanvasGroup>();
        _canvasGroupSettingHud = SettingHud.GetComponent<CanvasGroup>();
        _canvasGroupChallengeHud = ChallengeHud.GetComponent<CanvasGroup>();
        _canvasGroupCharacterHud = CharacterHud.GetComponent<CanvasGroup>();
        _canvasGroupGameOver1Hud = GameOver1Hud.GetComponent<CanvasGroup>();
        _canvasGroupGameOver2Hud = GameOver2Hud.GetComponent<CanvasGroup>();
        _canvasGroupIAPLoadingHud = IAPLoadingHud.GetComponent<CanvasGroup>();
        _canvasGroupDialogBuyCharacterHud = DialogBuyCharacterHud.GetComponent<CanvasGroup>();
        _canvasGroupCharacterTopHud = CharacterTopHud.GetComponent<CanvasGroup>();
        _canvasGroupSettingTopHud = SettingTopHud.GetComponent<CanvasGroup>();
        _canvasGroupSettingBottomHud = SettingBottomHud.GetComponent<CanvasGroup>();
        CanvasGroupGoogleServiceHud = GoogleServiceHud.GetComponent<CanvasGroup>();
        CanvasGroupShopHud = ShopHud.GetComponent<CanvasGroup>();
        // The blur lives on the camera object, so CameraControl must already exist at this point.
        BlurCamera = CameraControl._this.GetComponent<Blur>();
        QuestHudMangerInGame.InitText();
        // Records each quest row's layout height. The in-game quest effect later slides rows from
        // 200 above that height and back, and restores them to it.
        for (int i = 0; i < QuestHudMangerInGame.listQuestHud.Length; i++)
        {
            QuestHudMangerInGame.listQuestHud[i].CurrentLocalY = QuestHudMangerInGame.listQuestHud[i].transform.localPosition.y;
        }
        MainMenuNewHighScore.gameObject.SetActive(false);
        // Counts the games played in this session; Respawn increments it.
        CountGameHasPlay = 0;
        SoundBackGroundManager._this.SetMusicStatus(SaveGame._this.dataSaveDetail.isMusicOn);
        CharacterSoundPlay._this.SetSoundStatus(SaveGame._this.dataSaveDetail.isSoundOn);
        SoundBackGroundManager._this.SetBackgroundMusicMainMenu();
        IsIntroMode = false;
        TouchControl._this.SetTouchControlCanTouch(true);
        // Record mode plays the normal opening. A forced replay, or a normal launch whose save
        // still needs the intro, plays the logo intro with touch disabled, and that intro then
        // starts a recorded run by itself.
        switch (AutoPlayAction._this.DesignMode)
        {
            case AutoPlayAction.enumDesignMode.ModeRecord:
                IsIntroMode = true;
                StartCoroutine(PlayAnimBeginGame());
                break;
            case AutoPlayAction.enumDesignMode.ModeForcePlayRecord:
                IsIntroMode = true;
                StartCoroutine(PlayAnimBeginIntro());
                TouchControl._this.SetTouchControlCanTouch(false);
                break;
            case AutoPlayAction.enumDesignMode.ModeNormal:
                if (SaveGame._this.IsNeedPlayIntro())
                {
                    IsIntroMode = true;
                    StartCoroutine(PlayAnimBeginIntro());
                    TouchControl._this.SetTouchControlCanTouch(false);
                }
                else
                {
                    StartCoroutine(PlayAnimBeginGame());
                }
                break;
        }

        // The level and the character must exist before Respawn shows the menu over them.
        SegmentManager._this.Init();
        MainCharacter._this.Init();
        Respawn();

        // The game-service button is shown but disabled, and the Game Center and iCloud buttons in
        // settings are hidden.
        MainMenuButtonGameService.gameObject.SetActive(true);
        SettingButtonGroupGameCenter.gameObject.SetActive(false);
        SettingButtonIcloud.gameObject.SetActive(false);
        MainMenuButtonGameService.interactable = false;

        // The button becomes usable once GoogleService.Init reports back, whether or not it
        // succeeded.
        GoogleService._this.Init((bool success) =>
        {
            MainMenuButtonGameService.interactable = true;
        }, true);

        StateNotify = 0;
        // Computes the new-character badge once at launch, which may also unlock trophy
        // characters.
        hasNotifyCharacter = checkNewCharacter();

        //setup local notify
        pushLocalNotification.isCanPush = true;
        pushLocalNotification.EnableLocalNotification();
        // Scheduled local notifications are cleared at every start.
        pushLocalNotification.ClearAllScheduleLocalNotification();
    }
    /// <summary>
    /// True once the in-game quest rows have finished their show-and-hide effect, or the effect was
    /// skipped because a daily quest is running. Respawn clears it.
    /// </summary>
    public bool IsCompleteHudQuest()
    {
        return _completeHudQuest;
    }
    /// <summary>
    /// Shared lock. Each transition sets it while running and clears it when done, and the menu
    /// buttons check it and ignore taps while it is true.
    /// </summary>
    public bool IsEffectDoing = false;
    int CountGameHasPlay;
    /// <summary>
    /// Pause flag exposed to other scripts.
    /// </summary>
    [HideInInspector]
    public bool IsPausingGame;
    /// <summary>
    /// Logo intro for a first launch or a forced replay. The title rises and fades while the logo
    /// drops 200 units and fades. After about 2.25 s the recorded run starts and
    /// OnButtonStartClicked begins play. The menu must be interactable and IsEffectDoing false
    /// again before that call, or the start guard would refuse it.
    /// </summary>
    IEnumerator PlayAnimBeginIntro()
    {
        // The menu is locked and the blur is on for the whole intro; the score bar and menu parts
        // are hidden.
        IsEffectDoing = true;
        _canvasGroupMainMenuHud.interactable = false;
        BlurCamera.enabled = true;

        TopHud._this.canvasGroup.alpha = 0;

        MainMenuBottomHud.alpha = 0;
        MainMenuGroupOpacity.alpha = 0;
        MainMenuLogoObrenex.gameObject.SetActive(true);
        // The title is parked at y 30 for its rise and returned to its layout position at the end.
        Vector3 skydancerTextBaseLocation = MainMenuSkydancerText.transform.localPosition;
        Vector3 newLocation = skydancerTextBaseLocation;
        newLocation.y = 30;
        MainMenuSkydancerText.transform.localPosition = newLocation;

        yield return new WaitForSeconds(0.25f);
        // The back key switches to normal mode once the opening has started.
        DialogAnroidBackKeyState = 0;
        CharacterSoundPlay._this.PlaySoundFlyingLogo();
        LeanTween.moveLocalY(MainMenuSkydancerText.gameObject, 230, 2f).setEase(LeanTweenType.easeInOutQuad);

        yield return new WaitForSeconds(0.5f);

        // The title fades out over 1.5 s while it is still rising to y 230.
        LeanTween.alphaCanvas(MainMenuSkydancerText, 0, 1.5f);
        float targetMove = MainMenuLogoObrenex.transform.localPosition.y - 200f;
        LeanTween.moveLocalY(MainMenuLogoObrenex.gameObject, targetMove, 0.75f).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.alpha(MainMenuLogoObrenex.rectTransform, 0f, 0.75f);

        yield return new WaitForSeconds(1.5f);

        BlurCamera.enabled = false;
        IsEffectDoing = false;
        _canvasGroupMainMenuHud.interactable = true;

        MainMenuSkydancerText.transform.localPosition = skydancerTextBaseLocation;

        // Replay starts before the run begins, so the recorded input drives the character from the
        // first frame.
        AutoPlayAction._this.StartPlayRecord();
        OnButtonStartClicked();
    }
    /// <summary>
    /// Normal opening. It uses the same logo drop as the intro, but the title settles at its layout
    /// height, the score bar drops in from +200 and the menu bottom rises from -200, all fading in
    /// over 0.5 s.
    /// </summary>
    IEnumerator PlayAnimBeginGame()
    {
        IsEffectDoing = true;
        _canvasGroupMainMenuHud.interactable = false;
        BlurCamera.enabled = true;

        TopHud._this.canvasGroup.alpha = 0;

        MainMenuBottomHud.alpha = 0;
        MainMenuGroupOpacity.alpha = 0;
        MainMenuLogoObrenex.gameObject.SetActive(true);
        Vector3 skydancerTextBaseLocation = MainMenuSkydancerText.transform.localPosition;
        Vector3 newLocation = skydancerTextBaseLocation;
        newLocation.y = 30;
        MainMenuSkydancerText.transform.localPosition = newLocation;

        yield return new WaitForSeconds(0.25f);
        DialogAnroidBackKeyState = 0;
        CharacterSoundPlay._this.PlaySoundFlyingLogo();
        LeanTween.moveLocalY(MainMenuSkydancerText.gameObject, skydancerTextBaseLocation.y, 2f).setEase(LeanTweenType.easeInOutQuad);


        yield return new WaitForSeconds(0.5f);

        float targetMove = MainMenuLogoObrenex.transform.localPosition.y - 200f;
        LeanTween.moveLocalY(MainMenuLogoObrenex.gameObject, targetMove, 0.75f).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.alpha(MainMenuLogoObrenex.rectTransform, 0f, 0.75f);

        // The score bar is offset 200 above its current position and slides to 0.
        Vector3 currentPosition = TopHud._this.canvasGroup.transform.localPosition;
        currentPosition.y += 200f;
        TopHud._this.canvasGroup.transform.localPosition = currentPosition;
        LeanTween.moveLocalY(TopHud._this.canvasGroup.gameObject, 0, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.alphaCanvas(TopHud._this.canvasGroup, 1f, 0.5f);

        currentPosition = MainMenuBottomHud.transform.localPosition;
        currentPosition.y -= 200;
        MainMenuBottomHud.transform.localPosition = currentPosition;

        LeanTween.moveLocalY(MainMenuBottomHud.gameObject, 0, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.alphaCanvas(MainMenuBottomHud, 1f, 0.5f);
        LeanTween.alphaCanvas(MainMenuGroupOpacity, 1f, 0.5f);

        yield return new WaitForSeconds(0.5f);

        // The camera orbits only on a normal menu; in intro mode the recorded run drives the view.
        if (!IsIntroMode)
            CameraControl._this.BeginRotate();
        BlurCamera.enabled = false;
        IsEffectDoing = false;
        _canvasGroupMainMenuHud.interactable = true;
    }
    /// <summary>
    /// Time scale to restore when the 3-2-1 countdown ends.
    /// </summary>
    float LastTimeScalePrepare;
    /// <summary>
    /// Freezes the game. It stores the running time scale only when that is not already 0, so a
    /// second pause never records 0 as the value to resume with.
    /// </summary>
    public void SetReadyEffectPrepare()
    {
        if (Time.timeScale != 0)
        {
            LastTimeScalePrepare = Time.timeScale;
        }
        Time.timeScale = 0;
    }
    /// <summary>
    /// Restarts the countdown, stopping any running one, so two countdowns never race to restore
    /// the time scale.
    /// </summary>
    public void SetReadyEffectStart()
    {
        if (ReadyEffectCoroutine != null)
            StopCoroutine(ReadyEffectCoroutine);
        ReadyEffectCoroutine = StartCoroutine(PlayAnimReadyEffectStart());
    }
    /// <summary>
    /// Shows 3, 2, 1 and then "ready!", one real second each. Real-time waits are used because the
    /// time scale is 0 meanwhile. It then restores the stored time scale and gives control back to
    /// the character.
    /// </summary>
    IEnumerator PlayAnimReadyEffectStart()
    {
        MainCharacter._this._isCanControl = false;
        Time.timeScale = 0;
        ReadyEffectPannel.gameObject.SetActive(true);
        ReadyEffectText.text = "3";
        yield return new WaitForSecondsRealtime(1f);
        ReadyEffectText.text = "2";
        yield return new WaitForSecondsRealtime(1f);
        ReadyEffectText.text = "1";
        yield return new WaitForSecondsRealtime(1f);
        ReadyEffectText.text = "ready!";
        yield return new WaitForSecondsRealtime(1f);
        Time.timeScale = LastTimeScalePrepare;
        ReadyEffectPannel.gameObject.SetActive(false);
        MainCharacter._this._isCanControl = true;

        // Back-key state 2, left by dismissing the quit dialog during a run, returns to normal
        // once the countdown has finished.
        if (DialogAnroidBackKeyState == 2)
        {
            DialogAnroidBackKeyState = 0;
        }
    }
    /// <summary>
    /// Brings the menu back after a run. The top and bottom start 200 units off screen and slide to
    /// 0 while the menu fades in; the score bar slides in only if it was hidden. After 0.5 s a new
    /// high score plays a sound, shows the best score with thousands separators, and raises the
    /// banner 100 units while it fades in from transparent.
    /// </summary>
    IEnumerator PlayAnimMainMenuAfterDie()
    {
        IsEffectDoing = true;
        Vector3 currentLocal = MainMenuTopHud.transform.localPosition;
        currentLocal.y = 200;
        MainMenuTopHud.transform.localPosition = currentLocal;

        currentLocal = MainMenuBottomHud.transform.localPosition;
        currentLocal.y = -200;
        MainMenuBottomHud.transform.localPosition = currentLocal;

        MainMenuBottomHud.alpha = 1;
        MainMenuGroupOpacity.alpha = 1;
        MainMenuSkydancerText.alpha = 1;

        // Only a hidden score bar is repositioned, so a visible one does not jump.
        if (TopHud._this.canvasGroup.alpha == 0)
        {
            currentLocal = TopHud._this.canvasGroup.transform.localPosition;
            currentLocal.y = 200;
            TopHud._this.canvasGroup.transform.localPosition = currentLocal;
            TopHud._this.canvasGroup.alpha = 1;
            LeanTween.moveLocalY(TopHud._this.canvasGroup.gameObject, 0, 0.5f);
        }
        LeanTween.moveLocalY(MainMenuTopHud.gameObject, 0, 0.5f);
        LeanTween.moveLocalY(MainMenuBottomHud.gameObject, 0, 0.5f);
        LeanTween.alphaCanvas(_canvasGroupMainMenuHud, 1f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        if (TopHud._this.IsNewHighScore())
        {
            CharacterSoundPlay._this.PlaySoundNewHighScore();
            TopHud._this.highScore.text = SaveGame._this.dataSaveDetail.highScore.ToString("n0");
            MainMenuNewHighScore.gameObject.SetActive(true);
            currentLocal = MainMenuNewHighScore.transform.localPosition;
            currentLocal.y -= 100f;
            MainMenuNewHighScore.transform.localPosition = currentLocal;

            LeanTween.moveLocalY(MainMenuNewHighScore.gameObject, currentLocal.y + 100f, 0.5f).setEase(LeanTweenType.easeInOutQuad);
            Color color = Color.white;
            color.a = 0;
            MainMenuNewHighScore.color = color;
            LeanTween.color(MainMenuNewHighScore.rectTransform, Color.white, 0.5f);
            yield return new WaitForSeconds(0.5f);
            IsEffectDoing = false;
        }
        else
        {
            MainMenuNewHighScore.gameObject.SetActive(false);
            IsEffectDoing = false;
        }
    }
    void CheckAndPlayAdsEachGamePlay()
    {
    }
    /// <summary>
    /// Returns to the main-menu state after a run or a reset. It pushes SCREEN_DEFAULT, counts the
    /// game, advances the rating counter and shows the menu. It also re-applies the tutorial state
    /// and the daily-reward panel from the save. The menu animates in only when it was faded out;
    /// otherwise the lock is released at once.
    /// </summary>
    public void Respawn()
    {
        SetAndroidBackScreenStatus(ScreenStatus.SCREEN_DEFAULT);
        IsEffectDoing = true;
        CountGameHasPlay++;
        // A negative RatingState means rating is finished, so counting stops. Otherwise each
        // return adds one toward the threshold of 10 used by CheckShowRatingDialog.
        if (SaveGame._this.dataSaveDetail.RatingState >= 0)
            SaveGame._this.dataSaveDetail.RatingState++;
        TopHudRectTransform.gameObject.SetActive(true);
        MainMenuHud.gameObject.SetActive(true);
        EffectQuestTopHud.gameObject.SetActive(false);
        _completeHudQuest = false;
        // Alpha 0 means PlayAnimStartGame faded the menu out for a run.
        if (_canvasGroupMainMenuHud.alpha == 0)
        {
            StartCoroutine(PlayAnimMainMenuAfterDie());
        }
        else
        {
            IsEffectDoing = false;
        }
        // The tutorial is switched off only once the save marks it complete.
        if (SaveGame._this.dataSaveDetail.StateTutorial == SaveGame.StateTutorial.Complete)
        {
            TutorialControl._this.ConfigTutorialState(false);
        }
        else
        {
            TutorialControl._this.ConfigTutorialState(true);
        }
        if (MainCharacter._this.dailyQuest.DoingDailyQuest)
        {
            PanelDailyReward.gameObject.SetActive(true);
        }
        else
        {
            PanelDailyReward.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Starts a run only when no transition is running and the menu accepts input. ActionPlay
    /// counts the starts.
    /// </summary>
    public void OnButtonStartClicked()
    {
        if (!IsEffectDoing && _canvasGroupMainMenuHud.interactable)
        {
            SaveGame._this.dataSaveDetail.ActionPlay++;
            StartCoroutine(PlayAnimStartGame());
        }
    }
    /// <summary>
    /// Resets the score, starts the character and the score bar, then slides the menu out: top to
    /// +200 and bottom to -200, with a 0.5 s fade. The positions are saved first and restored after
    /// the menu is hidden, so the next show starts from the layout positions.
    /// </summary>
    IEnumerator PlayAnimStartGame()
    {
        MainCharacter._this.ResetScore();
        TopHud._this.Respawn();
        MainCharacter._this.StartGame();
        if (AutoPlayAction._this.DesignMode == AutoPlayAction.enumDesignMode.ModeRecord)
        {
            AutoPlayAction._this.StartRecord();
        }
        // The quest preview is skipped in intro and tutorial runs.
        if (!IsIntroMode && !TutorialControl._this.IsInTutorialState())
        {
            StartEffectQuestHud();
        }
        TopHud._this.StartGame();
        SoundBackGroundManager._this.SetBackgroundMusicGamePlay();
        Vector3 baseTopHud = MainMenuTopHud.transform.localPosition;
        Vector3 baseBottomHud = MainMenuBottomHud.transform.localPosition;

        LeanTween.alphaCanvas(_canvasGroupMainMenuHud, 0f, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.moveLocalY(MainMenuTopHud.gameObject, MainMenuTopHud.transform.localPosition.y + 200, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.moveLocalY(MainMenuBottomHud.gameObject, MainMenuBottomHud.transform.localPosition.y - 200, 0.5f).setEase(LeanTweenType.easeInOutQuad);

        //Daily quest
        DailyQuestGamePlayHud.gameObject.SetActive(false);
        // The daily-quest bar appears only while the quest is in progress. It starts empty, shows
        // the distance target in its text, and drops from y 200 while it fades in.
        if (MainCharacter._this.dailyQuest.DoingDailyQuest && SaveGame._this.dataSaveDetail.dailyQuest.QuestState == SaveGame.enumQuestState.Doing)
        {
            DailyQuestGamePlayHud.gameObject.SetActive(true);
            DailyQuestGamePlayText.text = string.Format("run {0}m to unlock", MainCharacter._this.dailyQuest.GetCurrentMaxDistance());
            DailyQuestGamePlayImage.fillAmount = 0f;
            Vector3 baseLocation = DailyQuestGamePlayHud.transform.localPosition;
            baseLocation.y = 200;
            DailyQuestGamePlayHud.transform.localPosition = baseLocation;
            DailyQuestGamePlayHud.alpha = 0;
            LeanTween.alphaCanvas(DailyQuestGamePlayHud, 1f, 0.5f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.moveLocalY(DailyQuestGamePlayHud.gameObject, 0f, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        }
        PanelPause.gameObject.SetActive(false);
        // The pause button is shown only during a daily-quest run.
        if (MainCharacter._this.dailyQuest.DoingDailyQuest)
        {
            PanelPause.gameObject.SetActive(true);
        }

        // Waits until the 0.5 s slide is done before restoring positions, so the tweens are not
        // overridden mid-way.
        yield return new WaitForSeconds(0.5f);
        MainMenuTopHud.transform.localPosition = baseTopHud;
        MainMenuBottomHud.transform.localPosition = baseBottomHud;
        MainMenuHud.gameObject.SetActive(false);
    }
    /// <summary>
    /// Opens a sub-screen. Its top part starts at y 200 and its bottom at -200; after 0.1 s both
    /// slide to 0 in 0.4 s as the screen fades in. When the flags ask for it, the menu parts and
    /// the score bar slide away first. On completion the main menu, and the score bar when it is
    /// included, are deactivated and the lock is released.
    /// </summary>
    IEnumerator ConfigHudAppear(RectTransform baseHud, CanvasGroup baseCanvasGroup, RectTransform topHud, RectTransform bottomHud, bool IsIncludeTopHud, bool IsIncludeMainmenu)
    {
        // The character screen also slides the menu's score panel up and hides it; every other
        // screen keeps it visible.
        if (CharacterTopHud == topHud && CharacterHud == baseHud)
        {
            LeanTween.moveLocalY(MainMenuTopHudScore.gameObject, 200, 0.5f).setEase(LeanTweenType.linear).setOnComplete(() =>
            {
                MainMenuTopHudScore.gameObject.SetActive(false);
            });
        }
        else
        {
            MainMenuTopHudScore.gameObject.SetActive(true);
        }
        IsEffectDoing = true;
        BlurCamera.enabled = true;
        Vector3 currentPosition = topHud.localPosition;
        currentPosition.y = 200;
        topHud.localPosition = currentPosition;
        currentPosition = bottomHud.localPosition;
        currentPosition.y = -200;
        bottomHud.localPosition = currentPosition;
        if (IsIncludeMainmenu)
        {
            // The menu top goes to 300 and the bottom to -200, while the menu's faded group goes
            // transparent.
            LeanTween.moveLocalY(MainMenuTopHud.gameObject, 300, 0.5f).setEase(LeanTweenType.linear);
            LeanTween.moveLocalY(MainMenuBottomHud.gameObject, -200, 0.5f).setEase(LeanTweenType.linear);
            LeanTween.alphaCanvas(MainMenuGroupOpacity, 0f, 0.5f).setEase(LeanTweenType.linear);
        }
        if (IsIncludeTopHud)
        {
            LeanTween.moveLocalY(TopHudRectTransform.gameObject, 200, 0.5f).setEase(LeanTweenType.linear);
        }
        // A short delay lets the menu start leaving before the new screen appears.
        yield return new WaitForSeconds(0.1f);
        baseHud.gameObject.SetActive(true);
        LeanTween.moveLocalY(topHud.gameObject, 0, 0.4f).setEase(LeanTweenType.easeOutQuart);
        LeanTween.moveLocalY(bottomHud.gameObject, 0, 0.4f).setEase(LeanTweenType.easeOutQuart);
        LeanTween.alphaCanvas(baseCanvasGroup, 1, 0.4f).setEase(LeanTweenType.easeOutQuart).setOnComplete(() =>
        {
            IsEffectDoing = false;
            MainMenuHud.gameObject.SetActive(false);
            if (IsIncludeTopHud)
            {
                TopHudRectTransform.gameObject.SetActive(false);
            }
        });
        // The character list is initialised after the slide-in has started, and only for the
        // character screen.
        if (CharacterTopHud == topHud && CharacterHud == baseHud)
        {
            HudCharacterManager._this.Init();
        }
    }
    /// <summary>
    /// Closes a sub-screen in two stages. First there is a 0.25 s inward nudge, with the top to -25
    /// and the bottom to +25. Then ConfigHudDisAppearStep2 fades the screen out and brings the menu
    /// back. The score bar is reactivated at once so that it can slide back in.
    /// </summary>
    void ConfigHudDisAppear(RectTransform baseHud, CanvasGroup baseCanvasGroup, RectTransform topHud, RectTransform bottomHud)
    {
        if (CharacterTopHud == topHud && CharacterHud == baseHud)
        {
            MainMenuTopHudScore.gameObject.SetActive(true);
            LeanTween.moveLocalY(MainMenuTopHudScore.gameObject, 0, 0.5f);
        }
        IsEffectDoing = true;
        TopHudRectTransform.gameObject.SetActive(true);
        LeanTween.moveLocalY(topHud.gameObject, -25, 0.25f).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.moveLocalY(bottomHud.gameObject, 25, 0.25f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
        {
            StartCoroutine(ConfigHudDisAppearStep2(baseHud, baseCanvasGroup, topHud, bottomHud));
        });
    }
    /// <summary>
    /// Slides the screen's parts out to ±200 while the menu parts and the score bar return to 0.
    /// The screen is deactivated, the lock released and the blur turned off only when the menu fade
    /// completes. The badge is recomputed because purchases may have changed on the closed screen.
    /// </summary>
    IEnumerator ConfigHudDisAppearStep2(RectTransform baseHud, CanvasGroup baseCanvasGroup, RectTransform topHud, RectTransform bottomHud)
    {
        LeanTween.alphaCanvas(baseCanvasGroup, 0, 0.5f).setEase(LeanTweenType.linear);
        LeanTween.moveLocalY(topHud.gameObject, 200, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.moveLocalY(bottomHud.gameObject, -200, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        yield return new WaitForSeconds(0.05f);
        MainMenuHud.gameObject.SetActive(true);
        if (CharacterTopHud == topHud)
        {
            MainMenuTopHudScore.gameObject.SetActive(true);
            LeanTween.moveLocalY(MainMenuTopHudScore.gameObject, 0, 0.5f).setEase(LeanTweenType.linear);
        }
        LeanTween.moveLocalY(MainMenuTopHud.gameObject, 0, 0.5f).setEase(LeanTweenType.linear);
        LeanTween.moveLocalY(TopHudRectTransform.gameObject, 0, 0.5f).setEase(LeanTweenType.linear);
        LeanTween.moveLocalY(MainMenuBottomHud.gameObject, 0, 0.5f).setEase(LeanTweenType.linear);
        LeanTween.alphaCanvas(MainMenuGroupOpacity, 1, 0.5f).setEase(LeanTweenType.linear).setOnComplete(() =>
        {
            baseHud.gameObject.SetActive(false);
            IsEffectDoing = false;
            BlurCamera.enabled = false;
        });
        // Runs right after the tweens start, not at their end.
        hasNotifyCharacter = checkNewCharacter();
    }
    [Header("GoogleService")]
    public RectTransform GoogleServiceHud, GoogleServiceTopHud, GoogleServiceBottomHud;
    CanvasGroup CanvasGroupGoogleServiceHud;
    [Header("ShopHud")]
    public RectTransform ShopHud, ShopTopHud, ShopBottomHud;
    CanvasGroup CanvasGroupShopHud;
    /// <summary>
    /// IsIntroMode is true while the opening intro or a forced replay is running. It suppresses the
    /// camera orbit and the quest preview.
    /// </summary>
    [Header("Intro Mode")]
    public bool IsIntroMode;
    public CanvasGroup IntroText;
    /// <summary>
    /// The sound and music icons are white when the setting is on and gray when it is off, read
    /// from the save.
    /// </summary>
    void ConfigButtonSoundMusic()
    {
        SaveGame.DataSaveDetail data = SaveGame._this.dataSaveDetail;
        if (data.isSoundOn)
        {
            SettingSoundIcon.color = Color.white;
        }
        else
        {
            SettingSoundIcon.color = Color.gray;
        }
        if (data.isMusicOn)
        {
            SettingMusicIcon.color = Color.white;
        }
        else
        {
            SettingMusicIcon.color = Color.gray;
        }
    }

    /// <summary>
    /// Grants a purchased product by its row position in the IAP sheet. Row 0 sets the double-coin
    /// flag, row 1 is the starter pack, and any other row adds its value in coins, so a row worth
    /// 1000 adds 1000. An ID that matches no row grants nothing, but the save is still written and
    /// the shop notified.
    /// </summary>
    void BuyIAPProduct(string id)
    {
        for (int i = 0; i < GameDesign.Instance._FileDesign._SheetIAP.totalData; i++)
        {
            GameDesign.FileDesign.SheetIAP.PropertyDetail data = GameDesign.Instance._FileDesign._SheetIAP._propertyDetail[i];
            if (data.ID.Equals(id))
            {
                if (i == 0)
                {
                    SaveGame._this.dataSaveDetail.isDoubleCoin = true;
                }
                else if (i == 1)
                {
                    // Starter-pack coins are paid only the first time; after that the flag blocks
                    // repeats, for example during a restore.
                    if (!SaveGame._this.dataSaveDetail.isHasStarterPack)
                        SaveGame._this.dataSaveDetail.currentCoin += GameDesign.Instance._FileDesign._SheetIAP._propertyDetail[i].value;
                    SaveGame._this.dataSaveDetail.isHasStarterPack = true;
                    // The starter pack also unlocks shop character 10 with its first skin and
                    // marks it new, unless it is already bought.
                    if (SaveGame._this.dataSaveDetail.listCharacterShop[10].state == SaveGame.CharacterShop.enumCharacterShopState.notBough)
                    {
                        SaveGame._this.dataSaveDetail.listCharacterShop[10].state = SaveGame.CharacterShop.enumCharacterShopState.bough;
                        SaveGame._this.dataSaveDetail.listCharacterShop[10].ListSkin[0].state = SaveGame.SkinCharacter.enumSkinState.unLock;
                        SaveGame._this.dataSaveDetail.listCharacterShop[10].status = SaveGame.CharacterShop.enumCharacterStatus.c_New;
                    }
                    TopHud._this.UpdateCoin();
                }
                else
                {
                    SaveGame._this.dataSaveDetail.currentCoin += GameDesign.Instance._FileDesign._SheetIAP._propertyDetail[i].value;
                    TopHud._this.UpdateCoin();
                }
                break;
            }
        }
        // Written after every attempt, so the grant survives a restart of the app.
        SaveGame._this.DataSave();
        HudShopManager._this.OnBuyComplete();
    }

    /// <summary>
    /// Locks the menu, fades in the loading overlay, then asks the store for the product. Success
    /// grants the product and fades the overlay out. Failure hides the overlay at once, unlocks the
    /// menu and runs the same fade-out coroutine.
    /// </summary>
    IEnumerator StartIAPLoadingHud(string productBuy)
    {
        _canvasGroupMainMenuHud.interactable = false;
        IAPLoadingHud.gameObject.SetActive(true);
        _canvasGroupIAPLoadingHud.alpha = 0;
        LeanTween.alphaCanvas(_canvasGroupIAPLoadingHud, 1f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        IAPPurchasing._this.BuyProductID(productBuy, (productId) =>
        {
            BuyIAPProduct(productId);
            StartCoroutine(EndIAPLoadingHud());
        }, (productId, reason) =>
        {
            IAPLoadingHud.gameObject.SetActive(false);
            _canvasGroupMainMenuHud.interactable = true;
            StartCoroutine(EndIAPLoadingHud());
        });
    }

    /// <summary>
    /// Fades the overlay over 0.5 s, then unlocks the menu and deactivates the overlay.
    /// </summary>
    IEnumerator EndIAPLoadingHud()
    {
        LeanTween.alphaCanvas(_canvasGroupIAPLoadingHud, 0f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        _canvasGroupMainMenuHud.interactable = true;
        IAPLoadingHud.gameObject.SetActive(false);
    }

    public void OnButtonIAPClicked(string productId)
    {
        // State 100 and SCREEN_NONE make the back key do nothing while the store sheet is open.
        DialogAnroidBackKeyState = 100;
        SetAndroidBackScreenStatus(ScreenStatus.SCREEN_NONE);
        StartCoroutine(StartIAPLoadingHud(productId));
    }
    /// <summary>
    /// Opens settings with the score bar and the menu moved away, and starts the credits scroll.
    /// The scroll handle is stored so the back button can stop it.
    /// </summary>
    public void OnButtonMenuClicked()
    {
        if (!IsEffectDoing)
        {
            ConfigButtonSoundMusic();
            SetAndroidBackScreenStatus(ScreenStatus.SCREEN_SETTING);
            StartCoroutine(ConfigHudAppear(SettingHud, _canvasGroupSettingHud, SettingTopHud, SettingBottomHud, true, true));
            CharacterSoundPlay._this.PlaySoundButton();
            IntroAboutCoroutine = StartCoroutine(PlayIntroAbout());
        }

    }
    /// <summary>
    /// When signed in, this opens the service screen. Otherwise it starts a manual sign-in and
    /// keeps the button disabled until the callback, whatever the result.
    /// </summary>
    public void OnButtonGameServiceClicked()
    {
        if (!IsEffectDoing)
        {
            if (GoogleService._this.IsAuthenticated())
            {
                SetAndroidBackScreenStatus(ScreenStatus.SCREEN_GOOGLE_SERVICE);
                StartCoroutine(ConfigHudAppear(GoogleServiceHud, CanvasGroupGoogleServiceHud, GoogleServiceTopHud, GoogleServiceBottomHud, true, true));
                CharacterSoundPlay._this.PlaySoundButton();
            }
            else
            {
                DialogAnroidBackKeyState = 100;
                SetAndroidBackScreenStatus(ScreenStatus.SCREEN_NONE);
                MainMenuButtonGameService.interactable = false;
                GoogleService._this.SignInManual(delegate (bool success)
                {
                    MainMenuButtonGameService.interactable = true;
                });
            }
        }

    }
    public void OnButtonGoogleServiceAchivement()
    {
        // The high score and achievements are reported first, so the board that opens shows
        // current values.
        GoogleService._this.ReportScore((long)SaveGame._this.dataSaveDetail.highScore, "YOUR_LEADERBOARD_ID");
        AchivementConfig._this.ReportAchivement();
        DialogAnroidBackKeyState = 100;
        SetAndroidBackScreenStatus(ScreenStatus.SCREEN_NONE);
        GoogleService._this.ShowAchievements();
        CharacterSoundPlay._this.PlaySoundButton();
    }
    public void OnButtonGoogleServiceLeaderboard()
    {
        GoogleService._this.ReportScore((long)SaveGame._this.dataSaveDetail.highScore, "YOUR_LEADERBOARD_ID");

        AchivementConfig._this.ReportAchivement();
        DialogAnroidBackKeyState = 100;
        SetAndroidBackScreenStatus(ScreenStatus.SCREEN_NONE);
        GoogleService._this.ShowLeaderBoard();
        CharacterSoundPlay._this.PlaySoundButton();
    }
    /// <summary>
    /// The Drive sync runs behind the loading overlay, and the back key is disabled while it runs.
    /// </summary>
    public void OnButtonGoogleServiceGoogleSync()
    {
        CharacterSoundPlay._this.PlaySoundButton();
        DialogAnroidBackKeyState = 100;
        SetAndroidBackScreenStatus(ScreenStatus.SCREEN_NONE);
        StartCoroutine(PlayAnimGoogleDriveSyn());
    }
    Coroutine IntroAboutCoroutine;
    /// <summary>
    /// Endless credits scroll. After 1 s the text moves up 40 units per second. Once it passes its
    /// own height plus 50, it jumps to 50 units below the mask and scrolls up again. Example: with
    /// text 600 high and a mask 300 high, it wraps at y 650 to y -350. The loop ends only when
    /// OnButtonSettingBack stops the coroutine.
    /// </summary>
    IEnumerator PlayIntroAbout()
    {
        AboutIntro.anchoredPosition = Vector2.zero;
        yield return new WaitForSeconds(1f);
        while (true)
        {
            Vector2 currentPosition = AboutIntro.anchoredPosition;
            currentPosition.y += 40f * Time.deltaTime;
            AboutIntro.anchoredPosition = currentPosition;
            if (currentPosition.y >= AboutIntro.sizeDelta.y + 50)
            {
                Vector2 newPosition = Vector2.zero;
                newPosition.y = -(AboutIntroMask.sizeDelta.y + 50);
                AboutIntro.anchoredPosition = newPosition;
            }

            yield return null;
        }
    }
    /// <summary>
    /// Fills the quest texts, the next score multiplier and the quest group number, and shows Back
    /// rather than Tap to continue, since this is the browse mode.
    /// </summary>
    public void OnButtonChallengesClicked()
    {
        if (!IsEffectDoing)
        {
            QuestHudManagerChallenge.InitText();
            ChallengeHudScoreMulti.text = SaveGame._this.GetNextMultiScore().ToString();
            // Quest groups are stored from 0, so the shown number adds 1.
            ChallengeHudGroupQuestLevel.text = (SaveGame._this.dataSaveDetail.currentQuestGroup + 1).ToString();
            ChallengeHudButtonBack.gameObject.SetActive(true);
            ChallengeHudButtonTapToContinue.gameObject.SetActive(false);
            SetAndroidBackScreenStatus(ScreenStatus.SCREEN_CHALLENGER);
            StartCoroutine(ConfigHudAppear(ChallengeHud, _canvasGroupChallengeHud, ChallengeTopHud, ChallengeBottomHud, true, true));
            CharacterSoundPlay._this.PlaySoundButton();
        }
    }
    /// <summary>
    /// Toggles sound, applies it and saves at once. The level segments also reconfigure their own
    /// sounds.
    /// </summary>
    public void OnButtonSoundClicked()
    {
        CharacterSoundPlay._this.PlaySoundButton();
        SaveGame._this.dataSaveDetail.isSoundOn = !SaveGame._this.dataSaveDetail.isSoundOn;
        CharacterSoundPlay._this.SetSoundStatus(SaveGame._this.dataSaveDetail.isSoundOn);
        SaveGame._this.DataSave();
        ConfigButtonSoundMusic();
        SegmentManager._this.ConfigSoundForDecord();
    }
    public void OnButtonMusicClicked()
    {
        CharacterSoundPlay._this.PlaySoundButton();
        SaveGame._this.dataSaveDetail.isMusicOn = !SaveGame._this.dataSaveDetail.isMusicOn;
        SoundBackGroundManager._this.SetMusicStatus(SaveGame._this.dataSaveDetail.isMusicOn);
        SaveGame._this.DataSave();
        ConfigButtonSoundMusic();
    }
    /// <summary>
    /// Pops the challenge entry only when it is on top. When the back key has already popped it,
    /// this check fails and nothing is removed twice.
    /// </summary>
    public void OnButtonChallengesBack()
    {
        if (!IsEffectDoing)
        {
            if (LastListScreen() == ScreenStatus.SCREEN_CHALLENGER)
            {

                ListScreenStatus.RemoveAt(ListScreenStatus.Count - 1);
            }

            ConfigHudDisAppear(ChallengeHud, _canvasGroupChallengeHud, ChallengeTopHud, ChallengeBottomHud);
            CharacterSoundPlay._this.PlaySoundButton();
        }
    }
    public void OnButtonGoogleServiceBack()
    {
        if (!IsEffectDoing)
        {
            if (LastListScreen() == ScreenStatus.SCREEN_GOOGLE_SERVICE)
            {

                ListScreenStatus.RemoveAt(ListScreenStatus.Count - 1);
            }
            ConfigHudDisAppear(GoogleServiceHud, CanvasGroupGoogleServiceHud, GoogleServiceTopHud, GoogleServiceBottomHud);
            CharacterSoundPlay._this.PlaySoundButton();
        }
    }

    /// <summary>
    /// Closes the quest-complete screen that follows game over, using the same two-stage slide. It
    /// restores the screen's alpha to 1 for the next opening, then continues as CheckCompleteQuest
    /// does: more than 3 restarts go straight to the camera death effect, otherwise the restart-now
    /// offer is shown.
    /// </summary>
    public void OnButtonChallengeTapToContinue()
    {
        if (!IsEffectDoing)
        {
            IsEffectDoing = true;
            LeanTween.moveLocalY(ChallengeTopHud.gameObject, -25, 0.25f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.moveLocalY(ChallengeBottomHud.gameObject, 25, 0.25f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
            {

                LeanTween.alphaCanvas(_canvasGroupChallengeHud, 0, 0.5f).setEase(LeanTweenType.linear);
                LeanTween.moveLocalY(ChallengeTopHud.gameObject, 200, 0.5f).setEase(LeanTweenType.easeInOutQuad);
                LeanTween.moveLocalY(ChallengeBottomHud.gameObject, -200, 0.5f).setEase(LeanTweenType.easeInOutQuad).setOnComplete(() =>
                {
                    IsEffectDoing = false;
                    _canvasGroupChallengeHud.alpha = 1;
                    ChallengeHud.gameObject.SetActive(false);
                    if (MainCharacter._this.NumRestarNow > 3)
                    {
                        BeginEffectCameraDie();
                    }
                    else
                    {
                        BeginEffectSkipRestartEffect();
                    }
                });
            });
            CharacterSoundPlay._this.PlaySoundButton();
        }
    }
    /// <summary>
    /// Logs the shop opening with the current coin count, refreshes the shop buttons if the shop
    /// exists, and opens the shop with the score bar kept in place.
    /// </summary>
    public void OnButtonShopClicked()
    {
        if (!IsEffectDoing)
        {
            UnityAnalyticsObrenexHelper.AnalyticUserOpenShop(SaveGame._this.dataSaveDetail.currentCoin);
            if (HudShopManager._this != null)
                HudShopManager._this.ConfigButton();
            SetAndroidBackScreenStatus(ScreenStatus.SCREEN_SHOP);
            StartCoroutine(ConfigHudAppear(ShopHud, CanvasGroupShopHud, ShopTopHud, ShopBottomHud, false, true));
            CharacterSoundPlay._this.PlaySoundButton();
        }
    }
    public void OnButtonShopBack()
    {
        if (!IsEffectDoing)
        {
            if (LastListScreen() == ScreenStatus.SCREEN_SHOP)
            {

                ListScreenStatus.RemoveAt(ListScreenStatus.Count - 1);
            }

            ConfigHudDisAppear(ShopHud, CanvasGroupShopHud, ShopTopHud, ShopBottomHud);
            CharacterSoundPlay._this.PlaySoundButton();
        }
    }
    /// <summary>
    /// Remembers the current character and skin, so that closing the screen can tell whether the
    /// choice changed.
    /// </summary>
    public void OnButtonCharactersClicked()
    {
        if (!IsEffectDoing)
        {
            if (HudCharacterManager._this != null)
                HudCharacterManager._this.SetStartPos();
            CharacterModelCurrentChoosing = SaveGame._this.GetCharacterShopChoosingIndex();
            SkinCurrentChoosing = SaveGame._this.GetCharacterSkinShopChoosingIndex();
            SetAndroidBackScreenStatus(ScreenStatus.SCREEN_CHARACTER);
            StartCoroutine(ConfigHudAppear(CharacterHud, _canvasGroupCharacterHud, CharacterTopHud, CharacterBottomHud, false, true));
            CharacterSoundPlay._this.PlaySoundButton();
        }
    }
    public void OnButtonCharactersBack()
    {
        if (!IsEffectDoing)
        {
            // A changed character or skin locks the menu and plays the teleport effect for the new
            // model.
            if (SaveGame._this.GetCharacterShopChoosingIndex() != CharacterModelCurrentChoosing || SaveGame._this.GetCharacterSkinShopChoosingIndex() != SkinCurrentChoosing)
            {
                SetMainmenuInteractable(false);
                EffectTeleport._this.StartEffect(SaveGame._this.GetCharacterShopChoosingIndex());
            }

            if (LastListScreen() == ScreenStatus.SCREEN_CHARACTER)
            {

                ListScreenStatus.RemoveAt(ListScreenStatus.Count - 1);
            }

            ConfigHudDisAppear(CharacterHud, _canvasGroupCharacterHud, CharacterTopHud, CharacterBottomHud);
            CharacterSoundPlay._this.PlaySoundButton();
            // The character screen's loading indicator is hidden when the screen closes.
            HudCharacterManager._this.Loading.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Ignored while the teleport effect runs. An owned skin (chossing or unLock) is selected and
    /// the screen closes. A locked skin with enough coins for HudCharacterManager.coinBuy opens the
    /// confirm dialog. With too few coins nothing happens.
    /// </summary>
    public void OnButtonCharacterBuyTouch(int index, int skin)
    {
        if (!EffectTeleport._this.IsEffectDoing())
        {
            if (SaveGame._this.dataSaveDetail.listCharacterShop[index].ListSkin[skin].state == SaveGame.SkinCharacter.enumSkinState.chossing || SaveGame._this.dataSaveDetail.listCharacterShop[index].ListSkin[skin].state == SaveGame.SkinCharacter.enumSkinState.unLock)
            {
                SaveGame._this.SetCharacterChoosing(index, skin);
                OnButtonCharactersBack();
            }
            else if (SaveGame._this.dataSaveDetail.listCharacterShop[index].ListSkin[skin].state == SaveGame.SkinCharacter.enumSkinState.isLock && SaveGame._this.dataSaveDetail.currentCoin >= HudCharacterManager._this.coinBuy)
            {
                DialogBuyCharacterIndexBuying = index;
                SkinBuyCharacter = skin;
                // The character screen is locked until the dialog closes; the cancel and confirm
                // animations unlock it again.
                _canvasGroupCharacterHud.interactable = false;
                _canvasGroupDialogBuyCharacterHud.interactable = true;
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendFormat("Unlock {0}", GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[index].name);
                DialogBuyCharacterTitle.text = stringBuilder.ToString();
                stringBuilder = new StringBuilder();
                stringBuilder.AppendFormat("Are you sure you want to unlock {0}? This costs {1} coins.", GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[index].name, HudCharacterManager._this.coinBuy);
                DialogBuyCharacterConfirm.text = stringBuilder.ToString();
                StartCoroutine(PlayAnimDialogUnlockCharacter());
            }
        }
    }
    /// <summary>
    /// The top part slides right to 667 and fades out with the avatar. The dialog then enters from
    /// -667 with an overshoot and becomes interactable only after it settles.
    /// </summary>
    IEnumerator PlayAnimDialogUnlockCharacter()
    {
        int targetRight = 667;
        int targetLeft = -667;
        Vector3 currentLocal = DialogBuyCharacterHud.transform.localPosition;
        currentLocal.x = targetLeft;
        DialogBuyCharacterHud.transform.localPosition = currentLocal;
        _canvasGroupDialogBuyCharacterHud.alpha = 0;
        LeanTween.alphaCanvas(_canvasGroupCharacterTopHud, 0, 0.5f);
        LeanTween.moveLocalX(CharacterTopHud.gameObject, targetRight, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.alphaCanvas(_canvasGroupCharacterAvatar, 0, 0.5f);
        yield return new WaitForSeconds(0.5f);
        DialogBuyCharacterHud.gameObject.SetActive(true);
        LeanTween.alphaCanvas(_canvasGroupDialogBuyCharacterHud, 1f, 1f);
        LeanTween.moveLocalX(DialogBuyCharacterHud.gameObject, 0, 1f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(1f);
        _canvasGroupDialogBuyCharacterHud.interactable = true;
    }
    /// <summary>
    /// Reverses the dialog entry: the dialog leaves to -667, then the top part and avatar return,
    /// and the character screen is unlocked 1 s later.
    /// </summary>
    IEnumerator PlayAnimDialogCancel()
    {
        int targetLeft = -667;
        _canvasGroupDialogBuyCharacterHud.interactable = false;
        LeanTween.alphaCanvas(_canvasGroupDialogBuyCharacterHud, 0f, 0.5f);
        LeanTween.moveLocalX(DialogBuyCharacterHud.gameObject, targetLeft, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        yield return new WaitForSeconds(0.5f);
        _canvasGroupDialogBuyCharacterHud.interactable = true;
        DialogBuyCharacterHud.gameObject.SetActive(false);

        LeanTween.alphaCanvas(_canvasGroupCharacterTopHud, 1f, 1f);
        LeanTween.alphaCanvas(_canvasGroupCharacterAvatar, 1f, 1.5f);
        LeanTween.moveLocalX(CharacterTopHud.gameObject, 0, 1f).setEase(LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(1f);
        _canvasGroupCharacterHud.interactable = true;
    }
    public void OnButtonDialogBuyCharacterCancel()
    {
        StartCoroutine(PlayAnimDialogCancel());
        CharacterSoundPlay._this.PlaySoundButton();
    }
    /// <summary>
    /// Charges coinBuy, marks the character bought and selects the chosen skin, then refreshes the
    /// avatar, the title and the coin display. After that it plays the same exit animation as
    /// cancel.
    /// </summary>
    IEnumerator PlayAnimDialogSure()
    {
        string buyingName = GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[DialogBuyCharacterIndexBuying].name;
        UnityAnalyticsObrenexHelper.AnalyticUserBuyCharacter(buyingName);
        int targetLeft = -667;
        SaveGame._this.dataSaveDetail.currentCoin -= HudCharacterManager._this.coinBuy;
        SaveGame._this.dataSaveDetail.listCharacterShop[DialogBuyCharacterIndexBuying].state = SaveGame.CharacterShop.enumCharacterShopState.bough;
        SaveGame._this.SetCharacterChoosing(DialogBuyCharacterIndexBuying, SkinBuyCharacter);
        HudSkinManager._this.UpdateAvatarSkin(DialogBuyCharacterIndexBuying);
        HudCharacterManager._this.ChangeTitle(DialogBuyCharacterIndexBuying, SkinBuyCharacter);
        TopHud._this.UpdateCoin();
        _canvasGroupDialogBuyCharacterHud.interactable = false;
        LeanTween.alphaCanvas(_canvasGroupDialogBuyCharacterHud, 0f, 0.5f);
        LeanTween.moveLocalX(DialogBuyCharacterHud.gameObject, targetLeft, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        yield return new WaitForSeconds(0.5f);
        _canvasGroupDialogBuyCharacterHud.interactable = true;
        DialogBuyCharacterHud.gameObject.SetActive(false);
        LeanTween.alphaCanvas(_canvasGroupCharacterTopHud, 1f, 1f);
        LeanTween.moveLocalX(CharacterTopHud.gameObject, 0, 1f).setEase(LeanTweenType.easeOutBack);
        LeanTween.alphaCanvas(_canvasGroupCharacterAvatar, 1f, 1f);
        yield return new WaitForSeconds(1f);
        _canvasGroupCharacterHud.interactable = true;
    }
    public void OnButtonDialogBuyCharacterSure()
    {
        // Counts the purchase as an action, like starting a run.
        SaveGame._this.dataSaveDetail.ActionPlay++;
        StartCoroutine(PlayAnimDialogSure());
        CharacterSoundPlay._this.PlaySoundButton();
    }
    public void SetMainmenuInteractable(bool interactable)
    {
        _canvasGroupMainMenuHud.interactable = interactable;
    }
    public void StartEffectQuestHud()
    {
        StartCoroutine(CoroutineStartEffectQuestHud());
    }
    /// <summary>
    /// After 1 s, unless a daily quest is running, the quest rows drop from 200 above their
    /// recorded height one by one, from the last row to the first, 0.1 s apart. They stay for 5 s
    /// and then leave upward, first row to last. _completeHudQuest becomes true in both cases.
    /// </summary>
    IEnumerator CoroutineStartEffectQuestHud()
    {
        QuestHudMangerInGame.InitText();
        yield return new WaitForSeconds(1f);

        if (SaveGame._this.dataSaveDetail.dailyQuest.QuestState != SaveGame.enumQuestState.Doing)
        {
            EffectQuestTopHud.gameObject.SetActive(true);
            for (int i = 0; i < QuestHudMangerInGame.listQuestHud.Length; i++)
            {
                Vector3 currentPosition = QuestHudMangerInGame.listQuestHud[i].transform.localPosition;
                currentPosition.y = QuestHudMangerInGame.listQuestHud[i].CurrentLocalY + 200;
                QuestHudMangerInGame.listQuestHud[i].transform.localPosition = currentPosition;
                QuestHudMangerInGame.listQuestHud[i].canvasGroup.alpha = 0;
            }


            for (int i = QuestHudMangerInGame.listQuestHud.Length - 1; i >= 0; i--)
            {
                LeanTween.moveLocalY(QuestHudMangerInGame.listQuestHud[i].gameObject, QuestHudMangerInGame.listQuestHud[i].CurrentLocalY, 0.5f).setEase(LeanTweenType.easeOutBack);
                LeanTween.alphaCanvas(QuestHudMangerInGame.listQuestHud[i].canvasGroup, 1f, 0.5f).setEase(LeanTweenType.linear);
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(5f);
            for (int i = 0; i < QuestHudMangerInGame.listQuestHud.Length; i++)
            {

                LeanTween.moveLocalY(QuestHudMangerInGame.listQuestHud[i].gameObject, QuestHudMangerInGame.listQuestHud[i].CurrentLocalY + 200, 0.5f).setEase(LeanTweenType.easeInOutQuad);
                LeanTween.alphaCanvas(QuestHudMangerInGame.listQuestHud[i].canvasGroup, 0f, 0.5f).setEase(LeanTweenType.linear);

                yield return new WaitForSeconds(0.1f);
            }
        }
        _completeHudQuest = true;
    }
    bool _completeHudQuest;
    /// <summary>
    /// Shows the game-over banner with a random line from the sheet that matches the death type;
    /// any other type keeps the enum name as its text. The banner coroutine handle is kept so that
    /// a tap can end it early.
    /// </summary>
    public void StartGameOver(MainCharacter.enumTypeDie typeDie)
    {
        PanelPause.gameObject.SetActive(false);
        GameOver1TextDie.text = typeDie.ToString();
        int index = 0;
        switch (typeDie)
        {
            case MainCharacter.enumTypeDie.HitObstacleWhenRun:
                // Random.Range with int arguments excludes its maximum, so any row from 0 to
                // totalData-1 can come up.
                index = UnityEngine.Random.Range(0, GameDesign.Instance._FileText._SheetDie_RunToRock.totalData);
                GameOver1TextDie.text = GameDesign.Instance._FileText._SheetDie_RunToRock._propertyDetail[index].Text;
                break;
            case MainCharacter.enumTypeDie.HitObstacleWhenLongJump:
                index = UnityEngine.Random.Range(0, GameDesign.Instance._FileText._SheetDie_HighJump.totalData);
                GameOver1TextDie.text = GameDesign.Instance._FileText._SheetDie_HighJump._propertyDetail[index].Text;
                break;
            case MainCharacter.enumTypeDie.HitObstacleWhenShortJump:
                index = UnityEngine.Random.Range(0, GameDesign.Instance._FileText._SheetDie_HitWall.totalData);
                GameOver1TextDie.text = GameDesign.Instance._FileText._SheetDie_HitWall._propertyDetail[index].Text;

                break;
            case MainCharacter.enumTypeDie.MissThePlatform:
                index = UnityEngine.Random.Range(0, GameDesign.Instance._FileText._SheetDie_MissPlatform.totalData);
                GameOver1TextDie.text = GameDesign.Instance._FileText._SheetDie_MissPlatform._propertyDetail[index].Text;
                break;
        }
        coroutineGameOver1 = StartCoroutine(CoroutineStartGameOver());
    }
    /// <summary>
    /// The banner drops from 200 with the blur on, and after 3 s it advances by itself as if
    /// tapped.
    /// </summary>
    IEnumerator CoroutineStartGameOver()
    {
        GameOver1Hud.gameObject.SetActive(true);
        _canvasGroupGameOver1Hud.alpha = 0;
        Vector3 currentPosition = GameOver1BottomHud.localPosition;
        currentPosition.y = 200;
        GameOver1BottomHud.localPosition = currentPosition;
        BlurCamera.enabled = true;
        LeanTween.moveLocalY(GameOver1BottomHud.gameObject, 0, 0.5f).setEase(LeanTweenType.easeOutQuart);
        LeanTween.alphaCanvas(_canvasGroupGameOver1Hud, 1f, 0.5f).setEase(LeanTweenType.linear);
        yield return new WaitForSeconds(3f);
        DoEventGameOverTapToContinue();
    }
    /// <summary>
    /// Hides the banner, then decides whether to offer a revive. The character must have revives
    /// left, coins or a loaded rewarded video must be available, and the run must have scored 500
    /// or more. If any of these fails, or the 5-second countdown runs out, the flow goes on to the
    /// daily reward check.
    /// </summary>
    private void DoEventGameOverTapToContinue()
    {
        StopCoroutine(coroutineGameOver1);
        _canvasGroupGameOver1Hud.interactable = false;
        LeanTween.moveLocalY(GameOver1BottomHud.gameObject, 200, 0.5f).setEase(LeanTweenType.easeOutQuart);
        LeanTween.alphaCanvas(_canvasGroupGameOver1Hud, 0f, 0.5f).setEase(LeanTweenType.linear).setOnComplete(() =>
        {
            _canvasGroupGameOver1Hud.interactable = true;
            GameOver1Hud.gameObject.SetActive(false);
            _coinRevive = GameDesign.Instance._FileDesign._SheetConstant._propertyDetail[0].revive_coin;
            bool canShowCoin = false;
            bool canShowVideo = false;
            bool isRun500 = false;
            // Example: a run of 480 never gets a revive offer, even with coins and a video
            // available.
            if (MainCharacter._this.GetCurrentScore() >= 500)
            {
                isRun500 = true;
            }
            if (SaveGame._this.dataSaveDetail.currentCoin >= _coinRevive)
            {
                canShowCoin = true;
            }
            if (UnityAdsController._this.IsHaveAds("rewardedVideo"))
            {
                canShowVideo = true;
            }
            if (MainCharacter._this.GetReviveTimes() < MainCharacter._this.TimesRevive)
            {
                if (canShowCoin || canShowVideo)
                {
                    if (isRun500)
                    {
                        _canvasGroupGameOver2Hud.interactable = true;
                        BlurCamera.enabled = true;
                        // Each revive button is first enabled and white, then grayed out if its
                        // option is unavailable. At least one of the two is available in this
                        // branch.
                        buttonReviveCoin.interactable = true;
                        buttonReviveCoin.image.color = Color.white;
                        GameOver2ImageFill.color = Color.white;
                        if (!canShowCoin)
                        {
                            buttonReviveCoin.interactable = false;
                            buttonReviveCoin.image.color = Color.gray;
                            GameOver2ImageFill.color = Color.gray;
                        }
                        buttonReviveVideo.interactable = true;
                        buttonReviveVideo.image.color = Color.white;
                        GameOver2ImageFillVideo.color = Color.white;
                        if (!canShowVideo)
                        {
                            buttonReviveVideo.interactable = false;
                            buttonReviveVideo.image.color = Color.gray;
                            GameOver2ImageFillVideo.color = Color.gray;
                        }
                        GameOver2Coin.text = _coinRevive.ToString();
                        // The revive panel names the currently selected character from the
                        // character sheet.
                        GameOverReviveName.text = GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[SaveGame._this.GetCharacterShopChoosingIndex()].name;
                        GameOver2Hud.gameObject.SetActive(true);
                        _canvasGroupGameOver2Hud.alpha = 0;
                        Vector3 currentLocation = GameOver2TopHud.localPosition;
                        currentLocation.y = 200;
                        GameOver2TopHud.localPosition = currentLocation;
                        GameOver2ImageFill.fillAmount = 1f;
                        GameOver2ImageFillVideo.fillAmount = 1f;
                        // The coin fill drains from 1 to 0 over 5 s. When it completes it closes
                        // the panel, first ending the daily-quest HUD if no reward is due. The
                        // video fill drains in parallel but has no completion of its own.
                        LeanTweenStore = LeanTween.value(GameOver2ImageFill.gameObject, UpdateGameOverCooldown, 1f, 0f, 5f).setOnComplete(() =>
                        {
                            if (!MainCharacter._this.dailyQuest.CheckGetReward())
                            {
                                MainCharacter._this.dailyQuest.RunOutHudDailyQuest();
                            }
                            DoEventButtonGameOverClose();
                        });
                        LeanTweenStoreVideo = LeanTween.value(GameOver2ImageFillVideo.gameObject, UpdateGameOverCooldownVideo, 1f, 0f, 5f);
                        LeanTween.moveLocalY(GameOver2TopHud.gameObject, 0, 0.5f).setEase(LeanTweenType.easeOutQuart);
                        LeanTween.alphaCanvas(_canvasGroupGameOver2Hud, 1f, 0.5f).setEase(LeanTweenType.linear);
                    }
                    else
                    {
                        CheckCollectDailyReward();
                    }
                }
                else
                {
                    CheckCollectDailyReward();
                }
            }
            else
            {
                CheckCollectDailyReward();
            }
        });
    }
    public void OnGameOverTapToContinue()
    {
        DoEventGameOverTapToContinue();
    }

    /// <summary>
    /// Continues after game over. With no daily reward due, it goes on to the rating check. A due
    /// reward opens chests instead: quest index 0–1 gives one white chest, 2–3 gives two white
    /// chests, and 4 or more gives one gold chest. OpenDailyQuest makes these chests free, and
    /// closing the last one completes the quest.
    /// </summary>
    private void CheckCollectDailyReward()
    {
        if (!MainCharacter._this.dailyQuest.CheckGetReward())
        {
            // No
            MainCharacter._this.dailyQuest.RunOutHudDailyQuest();
            CheckShowRatingDialog();
        }
        else
        {
            // Yes
            OpenDailyQuest = true;
            _goldTreasure = false;
            if (SaveGame._this.dataSaveDetail.dailyQuest.CurrentIndex <= 1)
            {
                numTreasure = 1;
            }
            else if (SaveGame._this.dataSaveDetail.dailyQuest.CurrentIndex <= 3)
            {
                numTreasure = 2;
            }
            else
            {
                numTreasure = 1;
                _goldTreasure = true;
            }
            // Opens the first chest at once; PlayEffectRewardClose chains any further ones.
            OnButtonTreasureStart();
        }
    }
    /// <summary>
    /// The rating dialog appears after at least 10 counted games and a run of 700 or more;
    /// otherwise the flow goes straight to the quest check.
    /// </summary>
    void CheckShowRatingDialog()
    {
        if (SaveGame._this.dataSaveDetail.RatingState >= 10 && MainCharacter._this.GetCurrentScore() >= 700)
            StartCoroutine(PlayAnimShowRatingDialog());
        else
        {
            CheckCompleteQuest();
        }
    }
    IEnumerator PlayAnimShowRatingDialog()
    {
        int targetLeft = -667;
        // The rating dialog enters from -667 and becomes interactable after its 1 s entry.
        CanvasGroup _dialogHud = RatingDialogAnroidHud;
        _dialogHud.alpha = 0;
        Vector3 currentLocal = _dialogHud.transform.localPosition;
        currentLocal.x = targetLeft;
        _dialogHud.transform.localPosition = currentLocal;
        _dialogHud.interactable = false;
        _dialogHud.gameObject.SetActive(true);
        LeanTween.alphaCanvas(_dialogHud, 1f, 1f);
        LeanTween.moveLocalX(_dialogHud.gameObject, 0, 1f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(1f);
        _dialogHud.interactable = true;
    }
    /// <summary>
    /// Leaves to the right, then resumes the game-over chain with CheckCompleteQuest.
    /// </summary>
    IEnumerator PlayAnimRatingDialogGoOut()
    {
        int targetRight = 667;
        CanvasGroup _dialogHud = RatingDialogAnroidHud;
        _dialogHud.interactable = false;
        LeanTween.alphaCanvas(_dialogHud, 0, 0.5f);
        LeanTween.moveLocalX(_dialogHud.gameObject, targetRight, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        yield return new WaitForSeconds(0.5f);
        _dialogHud.interactable = true;
        _dialogHud.gameObject.SetActive(false);
        CheckCompleteQuest();
    }
    /// <summary>
    /// Opens this app's store page through the market: scheme built from the bundle identifier, and
    /// arms the round trip that OnApplicationPause completes.
    /// </summary>
    public void OnButtonRatingYes()
    {
        StringBuilder urlRating = new StringBuilder();
        urlRating.AppendFormat("market://details?id={0}", Application.bundleIdentifier);
        Application.OpenURL(urlRating.ToString());
        _varRatingConfig.state = 1;
    }

    /// <summary>
    /// A rating counts only if the user really left the app for more than 3 seconds after Yes.
    /// Leaving records the time. Returning more than 3 s later sets RatingState to -1, which stops
    /// Respawn counting so the dialog never returns, logs the rating and closes the dialog. A
    /// quicker return only resets the round trip and keeps the dialog open.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        if (_varRatingConfig.state == 1 && isPause)
        {
            _varRatingConfig.timePressYes = DateTime.UtcNow;
            _varRatingConfig.state = 2;
        }
        else if (_varRatingConfig.state == 2 && !isPause)
        {
            if ((DateTime.UtcNow - _varRatingConfig.timePressYes).TotalSeconds > 3)
            {
                SaveGame._this.dataSaveDetail.RatingState = -1;
                UnityAnalyticsObrenexHelper.AnalyticUserRate();
                StartCoroutine(PlayAnimRatingDialogGoOut());
            }
            _varRatingConfig.state = 0;
        }
    }

    /// <summary>
    /// Restarts the count from 0, so the dialog can return after another 10 games with a run of 700
    /// or more.
    /// </summary>
    public void OnButtonRatingNo()
    {
        SaveGame._this.dataSaveDetail.RatingState = 0;
        StartCoroutine(PlayAnimRatingDialogGoOut());
    }
    /// <summary>
    /// Completed quests open the challenge screen in complete mode, without moving the menu or the
    /// score bar, and with Tap to continue in place of Back. Otherwise the restart choice follows.
    /// </summary>
    void CheckCompleteQuest()
    {
        if (MainCharacter._this.CheckQuestComplete())
        {
            QuestHudManagerChallenge.InitTextComplete();
            StartCoroutine(ConfigHudAppear(ChallengeHud, _canvasGroupChallengeHud, ChallengeTopHud, ChallengeBottomHud, false, false));
            ChallengeHudButtonBack.gameObject.SetActive(false);
            ChallengeHudButtonTapToContinue.gameObject.SetActive(true);
        }
        else
        {
            // More than 3 restarts in this session skip the restart-now offer and end on the
            // camera death effect.
            if (MainCharacter._this.NumRestarNow > 3)
            {
                BeginEffectCameraDie();
            }
            else
            {
                BeginEffectSkipRestartEffect();
            }
        }

    }

    void BeginEffectSkipRestartEffect()
    {
        SkipRestartEffectCoroutine = StartCoroutine(PlayAnimEffectBeginSkipRestartEffect());
    }
    void EndEffectSkipRestartEffect()
    {
        StartCoroutine(PlayAnimEffectEndSkipRestartEffect());
    }
    void UpdateSkipRestartEffectCooldown(float value)
    {
        SkipRestartImageEffect.fillAmount = value;
    }
    /// <summary>
    /// The panel drops from 200 and fades in. Its fill then drains from 1 to 0 in 2 s, and when the
    /// fill is empty the panel closes into the camera death effect.
    /// </summary>
    IEnumerator PlayAnimEffectBeginSkipRestartEffect()
    {
        SkipRestartHud.alpha = 0;
        SkipRestartHud.gameObject.SetActive(true);
        SkipRestartImageEffect.fillAmount = 1f;

        Vector3 currentLocation = SkipRestartTopHud.transform.localPosition;
        currentLocation.y = 200;
        SkipRestartTopHud.transform.localPosition = currentLocation;

        LeanTween.alphaCanvas(SkipRestartHud, 1f, 0.5f);
        LeanTween.moveLocalY(SkipRestartTopHud.gameObject, 0f, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        yield return new WaitForSeconds(0.5f);

        LeanTweenSkipRestartEffect = LeanTween.value(SkipRestartImageEffect.gameObject, UpdateSkipRestartEffectCooldown, 1f, 0f, 2f).setOnComplete(() =>
        {
            EndEffectSkipRestartEffect();

        });

    }
    /// <summary>
    /// Fades the panel out to 200 and then starts the final death effect.
    /// </summary>
    IEnumerator PlayAnimEffectEndSkipRestartEffect()
    {
        SkipRestartHud.interactable = false;
        LeanTween.alphaCanvas(SkipRestartHud, 0f, 0.5f);
        LeanTween.moveLocalY(SkipRestartTopHud.gameObject, 200, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        yield return new WaitForSeconds(0.5f);
        SkipRestartHud.interactable = true;
        SkipRestartHud.gameObject.SetActive(false);
        BeginEffectCameraDie();
    }
    public void OnButtonRestartNow()
    {
        // Tapped while the panel still slides in, its countdown must not start afterwards.
        if (SkipRestartEffectCoroutine != null)
            StopCoroutine(SkipRestartEffectCoroutine);
        // Cancelling the fill tween also drops its completion callback, so the panel does not
        // close into the death effect as well.
        LeanTween.cancel(SkipRestartImageEffect.gameObject);
        StartCoroutine(PlayAnimRestartNow());
    }
    /// <summary>
    /// Restarts the run on the spot behind a full-screen fade. With the time scale at 0, it
    /// respawns the character, the sun and the camera followers, resets the world and effects
    /// without the menu, and restarts the score bar. One frame later the character gets its restart
    /// state. The fade back and the final wait use real time because the time scale is still 0, and
    /// the time scale then returns to 1.
    /// </summary>
    IEnumerator PlayAnimRestartNow()
    {
        SkipRestartHud.interactable = false;
        EffectTransition.gameObject.SetActive(true);
        EffectTransition.alpha = 0;

        LeanTween.alphaCanvas(EffectTransition, 1f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        SkipRestartHud.interactable = true;
        SkipRestartHud.gameObject.SetActive(false);
        TopHud._this.OnGameOver();
        // Time is frozen while the level is rebuilt, so nothing moves during the reset.
        Time.timeScale = 0;
        MainCharacter._this.Respawn();
        SunFollow._this.Respawn();
        SunFollow._this.SetFollow(true);
        for (int i = 0; i < CameraControl._this.listFollowChar.Length; i++)
        {
            CameraControl._this.listFollowChar[i].SetFollow(true);
        }
        ResetAll(false);
        CameraControl._this.SetRevive();
        TopHud._this.Respawn();
        TopHud._this.StartGame();
        BlurCamera.enabled = false;
        // Waits one frame so the respawned objects exist before SetRestartNow runs.
        yield return null;
        MainCharacter._this.SetRestartNow();
        SoundBackGroundManager._this.SetBackgroundMusicGamePlay();
        LeanTween.alphaCanvas(EffectTransition, 0, 0.5f).setUseEstimatedTime(true);

        yield return new WaitForSecondsRealtime(0.5f);
        Time.timeScale = 1;
        EffectTransition.gameObject.SetActive(false);
        StartEffectQuestHud();
    }

    /// <summary>
    /// Final death path: ends the score, sets NumRestarNow to -1 and hands control to the camera
    /// death effect.
    /// </summary>
    void BeginEffectCameraDie()
    {
        TopHud._this.OnGameOver();
        MainCharacter._this.NumRestarNow = -1;
        BlurCamera.enabled = false;
        CameraControl._this.StartEffectDie();
    }
    /// <summary>
    /// Respawns input, level segments and effect pools. With IncludeHud set, it also returns the UI
    /// to the menu through Respawn.
    /// </summary>
    public void ResetAll(bool IncludeHud)
    {
        BlurCamera.enabled = false;
        TouchControl._this.Respawn();
        SegmentManager._this.Respawn();
        ParticalFootManager._this.Respawn();
        CoinEatingEffectManager._this.Respawn();
        EffectFlyingCoin._this.Respawn();
        EffectCoinAdd._this.Respawn();
        if (IncludeHud)
        {
            Respawn();
        }
    }
    void DoEventButtonGameOverClose()
    {

        GoBackToMainMenu();
    }

    public void OnButtonReviveCoin()
    {
        UnityAnalyticsObrenexHelper.AnalyticUserReviveWithGold(_coinRevive);
        // Charges exactly the price shown on the button, then starts the revive transition.
        SaveGame._this.dataSaveDetail.currentCoin -= _coinRevive;
        CharacterSoundPlay._this.PlaySoundButton();
        StartCoroutine(PlayScreenTransitionClose());
    }
    /// <summary>
    /// Cancelling both fills also drops the coin fill's completion callback, so the panel closes
    /// only once, through this call.
    /// </summary>
    public void OnButtonTapToSkip()
    {
        LeanTween.cancel(GameOver2ImageFill.gameObject);
        LeanTween.cancel(GameOver2ImageFillVideo.gameObject);
        DoEventButtonGameOverClose();
    }
    /// <summary>
    /// Ends the restart-now countdown early and closes the panel into the camera death effect.
    /// </summary>
    public void OnButtonTapToMainMenu()
    {
        LeanTween.cancel(SkipRestartImageEffect.gameObject);
        EndEffectSkipRestartEffect();
    }
    /// <summary>
    /// Locks the panel and stops both countdowns before the ad. A finished ad revives the
    /// character; a skipped ad, a failure or the error callback unlocks the panel again. The
    /// countdowns are not restarted, so the player must then pick a button.
    /// </summary>
    public void OnButtonReviveVideos()
    {
        UnityAnalyticsObrenexHelper.AnalyticUserReviveWithAds();
        _canvasGroupGameOver2Hud.interactable = false;
        LeanTween.cancel(GameOver2ImageFill.gameObject);
        LeanTween.cancel(GameOver2ImageFillVideo.gameObject);
        DialogAnroidBackKeyState = 100;
        SetAndroidBackScreenStatus(ScreenStatus.SCREEN_NONE);
        UnityAdsController._this.ShowAds("rewardedVideo", (ShowResult result) =>
        {
            if (result == ShowResult.Finished)
            {
                StartCoroutine(PlayScreenTransitionClose());
            }
            else
            {
                DialogAnroidBackKeyState = 0;
                _canvasGroupGameOver2Hud.interactable = true;
            }
        }, () =>
        {
            DialogAnroidBackKeyState = 0;
            _canvasGroupGameOver2Hud.interactable = true;
        });
        CharacterSoundPlay._this.PlaySoundButton();
    }
    /// <summary>
    /// Slides the revive panel out and continues with CheckCollectDailyReward when the fade ends.
    /// The badge is recomputed at once.
    /// </summary>
    void GoBackToMainMenu()
    {
        _canvasGroupGameOver2Hud.interactable = false;
        LeanTween.moveLocalY(GameOver2TopHud.gameObject, 200, 0.5f).setEase(LeanTweenType.easeOutQuart);
        LeanTween.alphaCanvas(_canvasGroupGameOver2Hud, 0f, 0.5f).setEase(LeanTweenType.linear).setOnComplete(() =>
        {
            _canvasGroupGameOver2Hud.interactable = true;
            GameOver2Hud.gameObject.SetActive(false);
            CheckCollectDailyReward();
        });
        hasNotifyCharacter = checkNewCharacter();
    }

    void UpdateGameOverCooldown(float value)
    {
        GameOver2ImageFill.fillAmount = value;
    }
    void UpdateGameOverCooldownVideo(float value)
    {
        GameOver2ImageFillVideo.fillAmount = value;
    }
    /// <summary>
    /// Closes settings, and also stops the credits scroll and clears its handle so a later opening
    /// starts a fresh one.
    /// </summary>
    public void OnButtonSettingBack()
    {
        if (!IsEffectDoing)
        {
            CharacterSoundPlay._this.PlaySoundButton();
            if (LastListScreen() == ScreenStatus.SCREEN_SETTING)
            {

                ListScreenStatus.RemoveAt(ListScreenStatus.Count - 1);
            }

            ConfigHudDisAppear(SettingHud, _canvasGroupSettingHud, SettingTopHud, SettingBottomHud);
            if (IntroAboutCoroutine != null)
            {
                StopCoroutine(IntroAboutCoroutine);
                IntroAboutCoroutine = null;
            }
        }
    }

    /// <summary>
    /// Builds a mailto link with an escaped subject and a body that asks the user not to edit the
    /// device model and OS lines below it, then hands the link to the mail app.
    /// </summary>
    public void OnButtonSettingContactUs()
    {
        string email = "support@studio.example";
        StringBuilder stringBuilderSubject = new StringBuilder();
        stringBuilderSubject.AppendFormat("[{0} - {1}]", "Sky Dancer", "Google Play");
        string subject = StaticFunction.EscapeUrlForMail(stringBuilderSubject.ToString());
        StringBuilder stringBuilderBody = new StringBuilder();
        stringBuilderBody.AppendLine("Please Enter your message here");
        stringBuilderBody.AppendLine("________");
        stringBuilderBody.AppendLine("Please Do Not Modify This");
        stringBuilderBody.AppendLine("________");
        stringBuilderBody.AppendFormat("Model : {0}", SystemInfo.deviceModel);
        stringBuilderBody.AppendLine();
        stringBuilderBody.AppendFormat("OS : {0}", SystemInfo.operatingSystem);
        stringBuilderBody.AppendLine();

        StringBuilder stringbuilderMail = new StringBuilder();
        stringbuilderMail.AppendFormat("mailto:{0}?subject={1}&body={2}", email, subject, StaticFunction.EscapeUrlForMail(stringBuilderBody.ToString()));
        CharacterSoundPlay._this.PlaySoundButton();
        Application.OpenURL(stringbuilderMail.ToString());
    }

    /// <summary>
    /// Each restored product is granted again through BuyIAPProduct. Per-product failures are
    /// ignored, and the overlay closes on the overall result or on an error.
    /// </summary>
    IEnumerator StartIAPRestorePurchase()
    {
        _canvasGroupMainMenuHud.interactable = false;
        IAPLoadingHud.gameObject.SetActive(true);
        _canvasGroupIAPLoadingHud.alpha = 0;
        LeanTween.alphaCanvas(_canvasGroupIAPLoadingHud, 1f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        IAPPurchasing._this.RestorePurchases((productId) =>
        {
            BuyIAPProduct(productId);
        }, (productId, reason) =>
        {

        }, (result) =>
        {
            StartCoroutine(EndIAPLoadingHud());
        }, (errorMessage) =>
        {
            StartCoroutine(EndIAPLoadingHud());
        });
    }

    public void OnButtonSettingRestorePurchase()
    {
        StartCoroutine(StartIAPRestorePurchase());
    }
    /// <summary>
    /// Reports the high score, the best distance and the one-based quest group to three boards,
    /// plus the achievements, before showing the board.
    /// </summary>
    public void OnButtonSettingGameCenterAchivement()
    {
        CharacterSoundPlay._this.PlaySoundButton();
        IOSGameCenter._this.ReportScore((long)SaveGame._this.dataSaveDetail.highScore, "SD_01");
        IOSGameCenter._this.ReportScore((long)SaveGame._this.dataSaveDetail.bestDistance, "SD_02");
        IOSGameCenter._this.ReportScore(SaveGame._this.dataSaveDetail.currentQuestGroup + 1, "SD_03");
        AchivementConfig._this.ReportAchivement();
        IOSGameCenter._this.ShowAchivementBoard();
    }
    public void OnButtonSettingGameCenterLeaderBoard()
    {
        CharacterSoundPlay._this.PlaySoundButton();
        IOSGameCenter._this.ReportScore((long)SaveGame._this.dataSaveDetail.highScore, "SD_01");
        IOSGameCenter._this.ReportScore((long)SaveGame._this.dataSaveDetail.bestDistance, "SD_02");
        IOSGameCenter._this.ReportScore(SaveGame._this.dataSaveDetail.currentQuestGroup + 1, "SD_03");
        AchivementConfig._this.ReportAchivement();
        IOSGameCenter._this.ShowLeaderBoard("SD_01");
    }
    public void OnButtonSettingFaceBook()
    {
        // State 100 disables the back key while the browser page is open.
        DialogAnroidBackKeyState = 100;
        CharacterSoundPlay._this.PlaySoundButton();
        Application.OpenURL("https://www.facebook.com/ExampleStudio");
    }
    public void OnButtonSettingTwitter()
    {
        CharacterSoundPlay._this.PlaySoundButton();
        Application.OpenURL("https://twitter.com/ExampleStudio");
    }
    public void OnButtonSettingIcloudSyn()
    {
        StartCoroutine(PlayAnimIcloudSynStart());
    }
    /// <summary>
    /// iCloud check behind the loading overlay. SynOk just closes the overlay. No server data leads
    /// to an upload of the serialised local save. Server data is deserialised and compared with
    /// SaveGame.CheckSyn: a newer server copy asks the user, and a newer local copy is uploaded.
    /// </summary>
    IEnumerator PlayAnimIcloudSynStart()
    {
        _canvasGroupIAPLoadingHud.alpha = 0;
        IAPLoadingHud.gameObject.SetActive(true);
        LeanTween.alphaCanvas(_canvasGroupIAPLoadingHud, 1f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        IOSIcloud._this.CheckDataFromCloud((result, data) =>
        {
            if (result == SaveGame.SynResult.SynOk)
            {
                StartCoroutine(PlayAnimIcloudSynEnd());
            }
            else if (result == SaveGame.SynResult.NotDataInServer)
            {
                // BinaryFormatter writes the whole DataSaveDetail object; the server copy is read
                // back with the same formatter, so both sides use the same type.
                MemoryStream memoryStreamWrite = new MemoryStream();
                BinaryFormatter binaryWrite = new BinaryFormatter();
                binaryWrite.Serialize(memoryStreamWrite, SaveGame._this.dataSaveDetail);
                byte[] dataBinary = memoryStreamWrite.ToArray();
                IOSIcloud._this.SynDataToCloud(dataBinary, (complete) =>
                {
                    DialogIcloudSynNoticeTitle.text = "iCloud Sync";
                    DialogIcloudSynNoticeText.text = "Your progress is uploaded to iCloud!";
                    StartCoroutine(PlayAnimIcloudSynNotice());
                });
                memoryStreamWrite.Close();
            }
            else if (result == SaveGame.SynResult.HasDataInServer)
            {
                MemoryStream memoryStreamRead = new MemoryStream(data);
                BinaryFormatter binaryRead = new BinaryFormatter();
                // This local shadows the field of the same name; the field is set, through this,
                // only when the user is asked.
                SaveGame.DataSaveDetail _serverSaveGame = (SaveGame.DataSaveDetail)binaryRead.Deserialize(memoryStreamRead);
                memoryStreamRead.Close();
                SaveGame.SynResult synResult = SaveGame._this.CheckSyn(_serverSaveGame, SaveGame._this.dataSaveDetail);
                if (synResult == SaveGame.SynResult.ServerIsNew)
                {
                    this._serverSaveGame = _serverSaveGame;
                    DialogIcloudSynText.text = "We found a newer data of your progress on iCloud. Do you want to use this data?";
                    StartCoroutine(PlayAnimDialogIcloudSyn());
                }
                else if (synResult == SaveGame.SynResult.LocalIsNew)
                {
                    MemoryStream memoryStreamWrite = new MemoryStream();
                    BinaryFormatter binaryWrite = new BinaryFormatter();
                    binaryWrite.Serialize(memoryStreamWrite, SaveGame._this.dataSaveDetail);
                    byte[] dataBinary = memoryStreamWrite.ToArray();
                    IOSIcloud._this.SynDataToCloud(dataBinary, (complete) =>
                    {
                        DialogIcloudSynNoticeTitle.text = "iCloud Sync";
                        DialogIcloudSynNoticeText.text = "Your progress is uploaded to iCloud!";
                        StartCoroutine(PlayAnimIcloudSynNotice());
                    });
                    memoryStreamWrite.Close();
                }
            }
        });
    }
    /// <summary>
    /// Swaps the loading overlay for the question dialog, which enters from -667. The overlay is
    /// deactivated after the 1 s entry.
    /// </summary>
    IEnumerator PlayAnimDialogIcloudSyn()
    {
        LeanTween.alphaCanvas(_canvasGroupIAPLoadingHud, 0f, 0.5f);
        DialogIcloudSyn.alpha = 0;
        int targetLeft = -667;
        Vector3 currentLocal = DialogIcloudSyn.transform.localPosition;
        currentLocal.x = targetLeft;
        DialogIcloudSyn.transform.localPosition = currentLocal;

        DialogIcloudSyn.gameObject.SetActive(true);
        LeanTween.alphaCanvas(DialogIcloudSyn, 1f, 1f);
        LeanTween.moveLocalX(DialogIcloudSyn.gameObject, 0, 1f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(1f);

        IAPLoadingHud.gameObject.SetActive(false);
    }
    /// <summary>
    /// Closes the loading overlay without any message.
    /// </summary>
    IEnumerator PlayAnimIcloudSynEnd()
    {
        LeanTween.alphaCanvas(_canvasGroupIAPLoadingHud, 0f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        IAPLoadingHud.gameObject.SetActive(false);
    }
    /// <summary>
    /// Shows the result notice from -667 while the overlay fades out; the notice title and text are
    /// set by the caller before this runs.
    /// </summary>
    IEnumerator PlayAnimIcloudSynNotice()
    {
        LeanTween.alphaCanvas(_canvasGroupIAPLoadingHud, 0f, 0.5f);
        DialogIcloudSynNotice.alpha = 0;

        Vector3 currentLocal = DialogIcloudSynNotice.transform.localPosition;
        currentLocal.x = -667;
        DialogIcloudSynNotice.transform.localPosition = currentLocal;

        DialogIcloudSynNotice.gameObject.SetActive(true);
        LeanTween.alphaCanvas(DialogIcloudSynNotice, 1f, 1f);
        LeanTween.moveLocalX(DialogIcloudSynNotice.gameObject, 0, 1f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(1f);

        IAPLoadingHud.gameObject.SetActive(false);
    }
    public void OnButtonDialogIcloudSynNoticeOk()
    {
        CharacterSoundPlay._this.PlaySoundButton();
        StartCoroutine(PlayAnimIcloudSynNoticeOk());
    }
    private IEnumerator PlayAnimIcloudSynNoticeOk()
    {
        LeanTween.alphaCanvas(DialogIcloudSynNotice, 0f, 0.5f);
        LeanTween.moveLocalX(DialogIcloudSynNotice.gameObject, 667, 0.5f).setEase(LeanTweenType.easeInQuad);
        yield return new WaitForSeconds(0.5f);
        DialogIcloudSynNotice.gameObject.SetActive(false);
    }
    public void OnButtonDialogIcloudSynYes()
    {
        CharacterSoundPlay._this.PlaySoundButton();
        StartCoroutine(PlayAnimIcloudSynYes());
    }
    /// <summary>
    /// The dialog leaves to the right while the overlay returns, then the server save replaces the
    /// local one.
    /// </summary>
    IEnumerator PlayAnimIcloudSynYes()
    {
        LeanTween.alphaCanvas(DialogIcloudSyn, 0f, 0.5f);
        LeanTween.moveLocalX(DialogIcloudSyn.gameObject, 667, 0.5f).setEase(LeanTweenType.easeInQuad);
        _canvasGroupIAPLoadingHud.alpha = 0;
        LeanTween.alphaCanvas(_canvasGroupIAPLoadingHud, 1f, 0.5f).setEase(LeanTweenType.easeInQuad);
        yield return new WaitForSeconds(0.5f);
        IAPLoadingHud.gameObject.SetActive(true);
        SynDataFromCloud();
    }
    /// <summary>
    /// Installs the stored server save as the live save, writes it and loads it, then rebuilds
    /// everything that depends on it: the character model and skin, the score bar values, the
    /// tutorial state and the character respawn. The notice title follows currentCloudType.
    /// </summary>
    private void SynDataFromCloud()
    {
        SaveGame._this.dataSaveDetail = _serverSaveGame;
        SaveGame._this.DataSave();
        SaveGame._this.DataLoad();
        MainCharacter._this.InitModel(SaveGame._this.GetCharacterShopChoosingIndex(), SaveGame._this.GetCharacterSkinShopChoosingIndex());
        TopHud._this.SynNewValue();
        if (SaveGame._this.dataSaveDetail.StateTutorial == SaveGame.StateTutorial.Complete)
        {
            TutorialControl._this.ConfigTutorialState(false);
        }
        else
        {
            TutorialControl._this.ConfigTutorialState(true);
        }
        MainCharacter._this.Respawn();
        switch (currentCloudType)
        {
            case enumTypeCloud.icloud:
                DialogIcloudSynNoticeTitle.text = "iCloud Sync";
                break;
            case enumTypeCloud.GoogleDrive:
                DialogIcloudSynNoticeTitle.text = "Google Drive Sync";
                break;
        }

        DialogIcloudSynNoticeText.text = "Sync Completed!";
        StartCoroutine(PlayAnimIcloudSynNotice());
    }
    public void OnButtonDialogIcloudSynNo()
    {
        CharacterSoundPlay._this.PlaySoundButton();
        StartCoroutine(PlayAnimIcloudSynNo());
    }
    /// <summary>
    /// Keeps the local data. It serialises the live save and uploads it to the selected cloud,
    /// replacing the server copy; the Drive path writes into the snapshot opened by the last check.
    /// </summary>
    IEnumerator PlayAnimIcloudSynNo()
    {
        LeanTween.alphaCanvas(DialogIcloudSyn, 0f, 0.5f);
        LeanTween.moveLocalX(DialogIcloudSyn.gameObject, 667, 0.5f).setEase(LeanTweenType.easeInQuad);
        _canvasGroupIAPLoadingHud.alpha = 0;
        LeanTween.alphaCanvas(_canvasGroupIAPLoadingHud, 1f, 0.5f).setEase(LeanTweenType.easeInQuad);
        yield return new WaitForSeconds(0.5f);
        IAPLoadingHud.gameObject.SetActive(true);
        MemoryStream memoryStreamWrite = new MemoryStream();
        BinaryFormatter binaryWrite = new BinaryFormatter();
        binaryWrite.Serialize(memoryStreamWrite, SaveGame._this.dataSaveDetail);
        byte[] dataBinary = memoryStreamWrite.ToArray();

        switch (currentCloudType)
        {
            case enumTypeCloud.icloud:
                IOSIcloud._this.SynDataToCloud(dataBinary, (complete) =>
                {
                    DialogIcloudSynNoticeTitle.text = "iCloud Sync";
                    DialogIcloudSynNoticeText.text = "Your progress is uploaded to iCloud!";
                    StartCoroutine(PlayAnimIcloudSynNotice());
                });
                break;
            case enumTypeCloud.GoogleDrive:
                GoogleService._this.SynDataToCloud(currentGoogleServerSaveGame, dataBinary, (writeStatus, gameWrite) =>
                {
                    DialogIcloudSynNoticeTitle.text = "Google Drive Sync";
                    DialogIcloudSynNoticeText.text = "Your progress is uploaded to Google Drive!";
                    StartCoroutine(PlayAnimIcloudSynNotice());
                });
                break;
        }
        memoryStreamWrite.Close();
    }

    public void OnButtonSettingResetProgress()
    {
        CharacterSoundPlay._this.PlaySoundButton();
        StartCoroutine(PlayAnimDialogConfirmResetProgress());
    }
    /// <summary>
    /// The settings top and bottom slide right to 667 and fade, and the confirm dialog enters from
    /// -667. Settings stay non-interactable until the dialog is answered.
    /// </summary>
    IEnumerator PlayAnimDialogConfirmResetProgress()
    {
        _canvasGroupSettingHud.interactable = false;
        DialogConfirmCharacterHud.interactable = false;
        int targetRight = 667;
        int targetLeft = -667;
        Vector3 currentLocal = DialogConfirmCharacterHud.transform.localPosition;
        currentLocal.x = targetLeft;
        DialogConfirmCharacterHud.transform.localPosition = currentLocal;
        DialogConfirmCharacterHud.alpha = 0;
        LeanTween.alphaCanvas(_canvasGroupSettingTopHud, 0, 0.5f);
        LeanTween.moveLocalX(SettingTopHud.gameObject, targetRight, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.alphaCanvas(_canvasGroupSettingBottomHud, 0, 0.5f);
        LeanTween.moveLocalX(SettingBottomHud.gameObject, targetRight, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        yield return new WaitForSeconds(0.5f);
        DialogConfirmCharacterHud.gameObject.SetActive(true);
        LeanTween.alphaCanvas(DialogConfirmCharacterHud, 1f, 1f);
        LeanTween.moveLocalX(DialogConfirmCharacterHud.gameObject, 0, 1f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(1f);
        DialogConfirmCharacterHud.interactable = true;
    }
    /// <summary>
    /// Resets and saves progress first, then rebuilds the default character (index 0, skin 0), the
    /// score bar and the trophies, and hides the high-score banner. After that it slides the dialog
    /// out and brings the settings back.
    /// </summary>
    IEnumerator PlayAnimDialogConfirmResetProgressSure()
    {
        SaveGame._this.ResetProcess();
        SaveGame._this.DataSave();

        //Reset character
        MainCharacter._this.InitModel(0, 0);

        //Reset Score all
        TopHud._this.Respawn();

        //Reset trophy
        TrophyManager._this.ReSpawn();

        //Reset new high score
        MainMenuNewHighScore.gameObject.SetActive(false);

        int targetLeft = -667;
        DialogConfirmCharacterHud.interactable = false;
        LeanTween.alphaCanvas(DialogConfirmCharacterHud, 0f, 0.5f);
        LeanTween.moveLocalX(DialogConfirmCharacterHud.gameObject, targetLeft, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        yield return new WaitForSeconds(0.5f);
        DialogConfirmCharacterHud.interactable = true;
        DialogConfirmCharacterHud.gameObject.SetActive(false);

        LeanTween.alphaCanvas(_canvasGroupSettingTopHud, 1f, 1f);
        LeanTween.moveLocalX(SettingTopHud.gameObject, 0, 1f).setEase(LeanTweenType.easeOutBack);
        LeanTween.alphaCanvas(_canvasGroupSettingBottomHud, 1f, 1f);
        LeanTween.moveLocalX(SettingBottomHud.gameObject, 0, 1f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(1f);
        _canvasGroupSettingHud.interactable = true;
    }
    public void OnButtonDialogConfirmResetProgressSure()
    {
        StartCoroutine(PlayAnimDialogConfirmResetProgressSure());
        CharacterSoundPlay._this.PlaySoundButton();
    }
    /// <summary>
    /// Same exit as the confirm path, without touching any progress.
    /// </summary>
    IEnumerator PlayAnimDialogConfirmResetProgressCancel()
    {
        int targetLeft = -667;
        DialogConfirmCharacterHud.interactable = false;
        LeanTween.alphaCanvas(DialogConfirmCharacterHud, 0f, 0.5f);
        LeanTween.moveLocalX(DialogConfirmCharacterHud.gameObject, targetLeft, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        yield return new WaitForSeconds(0.5f);
        DialogConfirmCharacterHud.interactable = true;
        DialogConfirmCharacterHud.gameObject.SetActive(false);

        LeanTween.alphaCanvas(_canvasGroupSettingTopHud, 1f, 1f);
        LeanTween.moveLocalX(SettingTopHud.gameObject, 0, 1f).setEase(LeanTweenType.easeOutBack);
        LeanTween.alphaCanvas(_canvasGroupSettingBottomHud, 1f, 1f);
        LeanTween.moveLocalX(SettingBottomHud.gameObject, 0, 1f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(1f);
        _canvasGroupSettingHud.interactable = true;
    }
    public void OnButtonDialogConfirmResetProgressCancel()
    {
        StartCoroutine(PlayAnimDialogConfirmResetProgressCancel());
        CharacterSoundPlay._this.PlaySoundButton();
    }

    //android back key
    public void OnButtonAndroidBackKey()
    {
        // Reads the top screen, pops it unless it is the last entry, then runs the matching back
        // action. Because the top is already popped, that action's own LastListScreen check no
        // longer matches, so nothing is removed twice. Example: with the stack DEFAULT, SETTING,
        // SETTING is read and removed, and OnButtonSettingBack then sees one entry, gets
        // SCREEN_NONE and closes settings without popping again.
        ScreenStatus currentScreen = ListScreenStatus[ListScreenStatus.Count - 1];
        if (ListScreenStatus.Count > 1)
        {
            ListScreenStatus.RemoveAt(ListScreenStatus.Count - 1);
        }

        switch (currentScreen)
        {
            case ScreenStatus.SCREEN_SETTING:
                OnButtonSettingBack();
                break;
            case ScreenStatus.SCREEN_SHOP:
                OnButtonShopBack();
                break;
            case ScreenStatus.SCREEN_CHARACTER:
                OnButtonCharactersBack();
                break;
            case ScreenStatus.SCREEN_CHALLENGER:
                OnButtonChallengesBack();
                break;
            case ScreenStatus.SCREEN_GOOGLE_SERVICE:
                OnButtonGoogleServiceBack();
                break;
            case ScreenStatus.SCREEN_DIALOG:
                OnButtonDialogAnroidBackKeyNo();
                break;
            // During play or on the menu, the back key opens the quit dialog, saving the time
            // scale first so closing can restore it.
            case ScreenStatus.SCREEN_DEFAULT:
                LastTimeScaleBackKey = Time.timeScale;
                // The dialog stops a 3-2-1 countdown that is still running.
                if (ReadyEffectCoroutine != null)
                    StopCoroutine(ReadyEffectCoroutine);
                SetAndroidBackScreenStatus(ScreenStatus.SCREEN_DIALOG);
                StartCoroutine(PlayAnimDialogAnroidBackKey());
                break;
            // External screens and locked states ignore the key.
            case ScreenStatus.SCREEN_NONE:
                break;
        }
    }

    /// <summary>
    /// Freezes time, remembers whether touch was allowed and then disables it. The entry uses
    /// real-time tweens and waits, because the time scale is 0.
    /// </summary>
    private IEnumerator PlayAnimDialogAnroidBackKey()
    {
        int targetLeft = -667;
        Time.timeScale = 0;
        LastCanTouchBackKey = TouchControl._this.IsCanTouch;
        TouchControl._this.SetTouchControlCanTouch(false);
        DialogAnroidBackKey.interactable = false;
        Vector3 currentLocal = DialogAnroidBackKey.transform.localPosition;
        currentLocal.x = targetLeft;
        DialogAnroidBackKey.transform.localPosition = currentLocal;
        DialogAnroidBackKey.alpha = 0;
        DialogAnroidBackKey.gameObject.SetActive(true);
        LeanTween.alphaCanvas(DialogAnroidBackKey, 1f, 0.5f).setUseEstimatedTime(true);
        LeanTween.moveLocalX(DialogAnroidBackKey.gameObject, 0, 0.5f).setEase(LeanTweenType.easeInOutQuad).setUseEstimatedTime(true);
        yield return new WaitForSecondsRealtime(0.5f);
        DialogAnroidBackKey.interactable = true;
    }

    /// <summary>
    /// Yes quits the application.
    /// </summary>
    public void OnButtonDialogAnroidBackKeyYes()
    {
        UnityEngine.Application.Quit();
    }
    public void OnButtonDialogAnroidBackKeyNo()
    {
        // State 2 marks the dialog as dismissed until the countdown resets it; the dialog entry is
        // popped only if it is still on top.
        DialogAnroidBackKeyState = 2;

        if (LastListScreen() == ScreenStatus.SCREEN_DIALOG)
        {

            ListScreenStatus.RemoveAt(ListScreenStatus.Count - 1);
        }
        StartCoroutine(PlayAnimDialogAnroidBackKeyDisappear());
    }

    /// <summary>
    /// After the exit animation, touch is restored to its earlier state. During a run the game
    /// resumes through the 3-2-1 countdown, using the time scale from before the dialog unless that
    /// was 0, in which case the earlier stored value is kept. Outside a run the time scale is
    /// restored directly and the state returns to 0.
    /// </summary>
    private IEnumerator PlayAnimDialogAnroidBackKeyDisappear()
    {
        int targetRight = 667;
        DialogAnroidBackKey.interactable = false;
        LeanTween.alphaCanvas(DialogAnroidBackKey, 0f, 0.5f).setUseEstimatedTime(true);
        LeanTween.moveLocalX(DialogAnroidBackKey.gameObject, targetRight, 0.5f).setEase(LeanTweenType.easeInOutQuad).setUseEstimatedTime(true);
        yield return new WaitForSecondsRealtime(0.5f);
        DialogAnroidBackKey.interactable = true;
        DialogAnroidBackKey.gameObject.SetActive(false);
        TouchControl._this.SetTouchControlCanTouch(LastCanTouchBackKey);
        if (MainCharacter._this.IsPlayingGame())
        {
            if (LastTimeScaleBackKey != 0)
                LastTimeScalePrepare = LastTimeScaleBackKey;
            SetReadyEffectStart();
        }
        else
        {
            Time.timeScale = LastTimeScaleBackKey;
            DialogAnroidBackKeyState = 0;
        }
    }

    //Daily quest
    public void OnButtonDailyQuestBoxUpOk()
    {
        StartCoroutine(PlayAnimDailyQuestButtonBoxUpOff());
    }
    /// <summary>
    /// Fades the daily-quest popup out to the right in real time, then deactivates it and its
    /// backing panel.
    /// </summary>
    private IEnumerator PlayAnimDailyQuestButtonBoxUpOff()
    {
        int targetRight = 667;

        DailyQuestButtonBoxUpHudPanel.gameObject.SetActive(true);
        LeanTween.alphaCanvas(DailyQuestButtonBoxUpHudPanel, 0f, 0.5f);
        DailyQuestButtonBoxUpHud.interactable = false;
        LeanTween.alphaCanvas(DailyQuestButtonBoxUpHud, 0f, 0.5f).setUseEstimatedTime(true);
        LeanTween.moveLocalX(DailyQuestButtonBoxUpHud.gameObject, targetRight, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        yield return new WaitForSecondsRealtime(0.5f);
        DailyQuestButtonBoxUpHud.interactable = true;
        DailyQuestButtonBoxUpHud.gameObject.SetActive(false);
        DailyQuestButtonBoxUpHudPanel.gameObject.SetActive(false);
    }


    /// <summary>
    /// Google Drive counterpart of the iCloud check. It opens the saved-game snapshot and reads it.
    /// A non-empty server save is compared with the local one: a newer server copy asks the user,
    /// and a newer local copy is uploaded. An empty snapshot simply receives the local save. Any
    /// failed open, read or write just closes the overlay.
    /// </summary>
    private IEnumerator PlayAnimGoogleDriveSyn()
    {
        IAPLoadingHud.gameObject.SetActive(true);
        _canvasGroupIAPLoadingHud.alpha = 0;
        LeanTween.alphaCanvas(_canvasGroupIAPLoadingHud, 1f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        GoogleService._this.CheckDataFromCloud((status, game) =>
        {
            if (status == SavedGameRequestStatus.Success)
            {
                GoogleService._this.ReadDataFromCloud(game, (readStatus, data) =>
                {
                    // The snapshot is kept for the No answer, which writes back into it.
                    currentGoogleServerSaveGame = game;
                    if (readStatus == SavedGameRequestStatus.Success)
                    {
                        // Zero bytes means the snapshot has never been written, so the local save
                        // is uploaded without asking.
                        if (data.Length > 0)
                        {
                            //Sync
                            MemoryStream memoryStreamRead = new MemoryStream(data);
                            BinaryFormatter binaryRead = new BinaryFormatter();
                            SaveGame.DataSaveDetail _serverSaveGame = (SaveGame.DataSaveDetail)binaryRead.Deserialize(memoryStreamRead);
                            memoryStreamRead.Close();
                            SaveGame.SynResult synResult = SaveGame._this.CheckSyn(_serverSaveGame, SaveGame._this.dataSaveDetail);
                            if (synResult == SaveGame.SynResult.ServerIsNew)
                            {
                                this._serverSaveGame = _serverSaveGame;
                                DialogIcloudSynText.text = "We found a newer data of your progress on Google Drive. Do you want to use this data?";
                                StartCoroutine(PlayAnimDialogIcloudSyn());
                            }
                            else if (synResult == SaveGame.SynResult.LocalIsNew)
                            {
                                MemoryStream memoryStreamWrite = new MemoryStream();
                                BinaryFormatter binaryWrite = new BinaryFormatter();
                                binaryWrite.Serialize(memoryStreamWrite, SaveGame._this.dataSaveDetail);
                                byte[] dataBinary = memoryStreamWrite.ToArray();
                                GoogleService._this.SynDataToCloud(game, dataBinary, (writeStatus, gameWrite) =>
                                {
                                    if (writeStatus != SavedGameRequestStatus.Success)
                                    {
                                        StartCoroutine(PlayAnimIcloudSynEnd());
                                        return;
                                    }
                                    DialogIcloudSynNoticeTitle.text = "Google Drive Sync";
                                    DialogIcloudSynNoticeText.text = "Your progress is uploaded to Google Drive!";
                                    StartCoroutine(PlayAnimIcloudSynNotice());
                                });
                                memoryStreamWrite.Close();
                            }
                        }
                        else
                        {
                            //Sync
                            MemoryStream memoryStreamWrite = new MemoryStream();
                            BinaryFormatter binaryWrite = new BinaryFormatter();
                            binaryWrite.Serialize(memoryStreamWrite, SaveGame._this.dataSaveDetail);
                            byte[] dataBinary = memoryStreamWrite.ToArray();
                            GoogleService._this.SynDataToCloud(game, dataBinary, (writeStatus, gameWrite) =>
                            {
                                if (writeStatus != SavedGameRequestStatus.Success)
                                {
                                    StartCoroutine(PlayAnimIcloudSynEnd());
                                    return;
                                }
                                DialogIcloudSynNoticeTitle.text = "Google Drive Sync";
                                DialogIcloudSynNoticeText.text = "Your progress is uploaded to Google Drive!";
                                StartCoroutine(PlayAnimIcloudSynNotice());
                            });
                            memoryStreamWrite.Close();
                        }
                    }
                    else
                    {
                        StartCoroutine(PlayAnimIcloudSynEnd());
                    }
                });
            }
            else
            {
                StartCoroutine(PlayAnimIcloudSynEnd());
            }
        });
    }
    /// <summary>
    /// Revive transition. It stops both countdowns, hides the revive panel behind a full-screen
    /// fade, and rebuilds the level for the revive. It then fades back in real time and resumes
    /// through the 3-2-1 countdown, which freezes time until the countdown ends.
    /// </summary>
    private IEnumerator PlayScreenTransitionClose()
    {
        BlurCamera.enabled = false;
        _canvasGroupGameOver2Hud.interactable = false;
        LeanTween.cancel(GameOver2ImageFill.gameObject);
        LeanTween.cancel(GameOver2ImageFillVideo.gameObject);
        LeanTween.moveLocalY(GameOver2TopHud.gameObject, 200, 0.5f).setEase(LeanTweenType.easeOutQuart);
        LeanTween.alphaCanvas(_canvasGroupGameOver2Hud, 0f, 0.5f);

        EffectTransition.gameObject.SetActive(true);
        EffectTransition.alpha = 0;
        LeanTween.alphaCanvas(EffectTransition, 1f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        SegmentManager._this.SetRevive();
        LeanTween.alphaCanvas(EffectTransition, 0, 0.5f).setUseEstimatedTime(true);
        yield return new WaitForSecondsRealtime(0.5f);
        // The countdown sets the time scale to 0 and later restores LastTimeScalePrepare.
        SetReadyEffectStart();
        EffectTransition.gameObject.SetActive(false);
        _canvasGroupGameOver2Hud.gameObject.SetActive(false);
    }
    /// <summary>
    /// Pushes a screen onto the back-key stack.
    /// </summary>
    void SetAndroidBackScreenStatus(ScreenStatus status)
    {
        ListScreenStatus.Add(status);
    }
    /// <summary>
    /// Returns the top of the stack, but SCREEN_NONE while the stack holds one entry or none, so
    /// the back buttons never remove the bottom entry.
    /// </summary>
    public ScreenStatus LastListScreen()
    {
        if (ListScreenStatus.Count > 1)
            return ListScreenStatus[ListScreenStatus.Count - 1];
        return ScreenStatus.SCREEN_NONE;
    }

    /// <summary>
    /// Unlocks trophy characters that have reached their goal and reports whether the character
    /// badge should show. A character with a negative coinBuy is earned with trophies: once
    /// currentTrophy reaches trophyBuy, it is clamped to trophyBuy (12 of 10 becomes 10), bought,
    /// marked new and given its first skin, and the save is written. Returns true if any
    /// character's status is not c_None or an unowned coin character is affordable; otherwise it
    /// hides the badge and returns false.
    /// </summary>
    public bool checkNewCharacter()
    {
        bool checkTrophy = false;
        bool checkCoin = false;
        for (int i = 0; i < SaveGame._this.dataSaveDetail.listCharacterShop.Count; i++)
        {
            if (SaveGame._this.dataSaveDetail.listCharacterShop[i].state == SaveGame.CharacterShop.enumCharacterShopState.notBough)
            {

                GameDesign.FileDesign.SheetCharacter.PropertyDetail detail = GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[i];
                if (detail.coinBuy < 0)
                {
                    if (SaveGame._this.dataSaveDetail.listCharacterShop[i].currentTrophy >= detail.trophyBuy)
                    {
                        SaveGame._this.dataSaveDetail.listCharacterShop[i].currentTrophy = detail.trophyBuy;
                        SaveGame._this.dataSaveDetail.listCharacterShop[i].state = SaveGame.CharacterShop.enumCharacterShopState.bough;
                        SaveGame._this.dataSaveDetail.listCharacterShop[i].status = SaveGame.CharacterShop.enumCharacterStatus.c_New;
                        SaveGame._this.dataSaveDetail.listCharacterShop[i].ListSkin[0].state = SaveGame.SkinCharacter.enumSkinState.unLock;
                        checkTrophy = true;
                    }
                }
                else
                {
                    if (SaveGame._this.dataSaveDetail.currentCoin >= detail.coinBuy)
                    {
                        checkCoin = true;
                    }
                }
            }
        }
        if (checkTrophy)
        {
            SaveGame._this.DataSave();
        }
        for (int i = 0; i < SaveGame._this.dataSaveDetail.listCharacterShop.Count; i++)
        {
            if (SaveGame._this.dataSaveDetail.listCharacterShop[i].status != SaveGame.CharacterShop.enumCharacterStatus.c_None)
            {
                return true;
            }
        }
        // Affordability alone keeps the badge pulsing even when nothing is marked new.
        if (checkCoin)
            return true;
        CharacterNotifyCanvasIcon.alpha = 0;
        CharacterNotifyCanvasText.alpha = 0;
        return false;
    }
    void Update()
    {
        if (hasNotifyCharacter)
        {
            UpdateNotifyCharacter();
        }
    }
    /// <summary>
    /// Pulses the badge icon and text together by 0.035 alpha per frame, so each half cycle takes
    /// about 29 frames (1 / 0.035 ≈ 28.6).
    /// </summary>
    void UpdateNotifyCharacter()
    {
        switch (StateNotify)
        {
            case 0:
                CharacterNotifyCanvasIcon.alpha += 0.035f;
                if (CharacterNotifyCanvasIcon.alpha >= 1)
                {
                    CharacterNotifyCanvasIcon.alpha = 1;
                    StateNotify = 1;
                }
                CharacterNotifyCanvasText.alpha = CharacterNotifyCanvasIcon.alpha;
                break;
            case 1:
                CharacterNotifyCanvasIcon.alpha -= 0.035f;
                if (CharacterNotifyCanvasIcon.alpha <= 0)
                {
                    CharacterNotifyCanvasIcon.alpha = 0;
                    StateNotify = 0;
                }
                CharacterNotifyCanvasText.alpha = CharacterNotifyCanvasIcon.alpha;
                break;
        }
    }
    //Daily quest
    [Header("Daily Reward")]
    public RectTransform PanelDailyReward;
    /// <summary>
    /// Panel, quest text and tap-to-start prompt that ConfigDailyReward toggles between the
    /// in-progress and complete states.
    /// </summary>
    public CanvasGroup PanelDailyCanvas;
    public Text TextQuest;
    public RectTransform TapToStart;

    //Treasure box
    [Header("Treasure Box")]
    public RectTransform EffectTreasureBox;
    public CanvasGroup EffectTreasureCanvas;
    public Animator AnimTreasureWhite;
    public Animator AnimTreasureGold;
    public RectTransform ParticalHightlight;
    public RectTransform ParticalHightlight_2;
    public CanvasGroup ButtonOpenCanvas;
    public RectTransform PanelTreasure;
    public RectTransform PanelResult;
    public CanvasGroup PanelResultCanvas;
    public RectTransform PanelEffect;
    public CanvasGroup PanelEffectCanvas;

    // Reward
    [Header("Treasure Reward")]
    public GameObject RewardCoin;
    public GameObject RewardTrophy;
    public Text textTitle;
    public Text textCharacterName;
    public Text textCoinReward;
    public Text textTrophyReward;
    public Image iconTrophyReward;
    public RectTransform PanelButtonVideos;
    public RectTransform PanelCharacter;
    public Button ButtonTreasureVideo;
    public Image TreasureFillVideo;
    public CanvasGroup TreasureRewardCanvas;

    /// <summary>
    /// Row of the gift-box sheet drawn for a white chest; rows 0–4 pay coins and higher rows pay
    /// trophies.
    /// </summary>
    private int _indexTreasure;
    /// <summary>
    /// Unowned trophy character that receives a trophy reward. It also selects the trophy icon
    /// sprite.
    /// </summary>
    private int _indexCharRewardTrophy;
    /// <summary>
    /// Pending chest reward in coins or trophies. A finished video doubles it, and
    /// DoEventTreasureRewardClose adds it to the save.
    /// </summary>
    private double _rewardValue;
    /// <summary>
    /// Selects the gold-chest path: character or skin unlock, with a coin fallback.
    /// </summary>
    private bool _goldTreasure;

    /// <summary>
    /// True while the chests come from the daily quest. They are then free, and closing the last
    /// one completes the quest.
    /// </summary>
    public bool OpenDailyQuest;
    /// <summary>
    /// Chests left in the current sequence. Opening one decrements it, and the next chest starts
    /// while it is above 0.
    /// </summary>
    public int numTreasure;

    /// <summary>
    /// Rolls the daily quest over once its reset time has passed. A completed quest keeps its index
    /// and starts again; an unfinished one restarts from index 0 and is saved. The next reset time
    /// is then set. Finally the panel shows the quest text while the quest is in progress and
    /// tap-to-start when it is complete.
    /// </summary>
    public void ConfigDailyReward()
    {
        PanelDailyReward.gameObject.SetActive(true);

        SaveGame.DailyQuest data = SaveGame._this.dataSaveDetail.dailyQuest;
        DateTime curTime = DateTime.Now;
        // Local time is compared with the stored reset time.
        if (curTime > data.TimeToReset)
        {
            if (data.QuestState == SaveGame.enumQuestState.Complete)
            {
                data.QuestState = SaveGame.enumQuestState.Doing;
            }
            else
            {
                data.QuestState = SaveGame.enumQuestState.Doing;
                data.CurrentIndex = 0;
                SaveGame._this.DataSave();
            }
            data.SetNextTimeReset();
        }

        if (data.QuestState == SaveGame.enumQuestState.Complete)
        {
            TextQuest.gameObject.SetActive(false);
            TapToStart.gameObject.SetActive(true);
        }
        else if (data.QuestState == SaveGame.enumQuestState.Doing)
        {
            TextQuest.gameObject.SetActive(true);
            TapToStart.gameObject.SetActive(false);
        }
    }

    public void DailyRewardUnlocked()
    {
        StartCoroutine(PlayDailyRewardUnlocked());
    }

    /// <summary>
    /// An unlock banner drops from y 400 to 275, stays for 1 s and returns, holding the lock the
    /// whole time.
    /// </summary>
    private IEnumerator PlayDailyRewardUnlocked()
    {
        IsEffectDoing = true;
        DailyQuestUnlocked.gameObject.SetActive(true);
        Vector3 baseLocation = DailyQuestUnlocked.transform.localPosition;
        baseLocation.y = 400;
        DailyQuestUnlocked.transform.localPosition = baseLocation;
        DailyQuestUnlocked.alpha = 0;
        LeanTween.alphaCanvas(DailyQuestUnlocked, 1f, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.moveLocalY(DailyQuestUnlocked.gameObject, 275, 0.5f).setEase(LeanTweenType.easeInOutQuad);

        yield return new WaitForSeconds(0.5f + 1f);

        LeanTween.alphaCanvas(DailyQuestUnlocked, 0f, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.moveLocalY(DailyQuestUnlocked.gameObject, 400, 0.5f).setEase(LeanTweenType.easeInOutQuad);
        yield return new WaitForSeconds(0.5f);
        IsEffectDoing = false;
        DailyQuestUnlocked.gameObject.SetActive(false);
    }

    public void OnButtonPauseClick()
    {
        StartCoroutine(PlayEffectPauseGame());
    }

    /// <summary>
    /// Freezes the game through SetReadyEffectPrepare and fades the resume panel in using real
    /// time.
    /// </summary>
    private IEnumerator PlayEffectPauseGame()
    {
        SetReadyEffectPrepare();
        PanelResume.gameObject.SetActive(true);
        LeanTween.alphaCanvas(PanelResume, 1f, 0.5f).setUseEstimatedTime(true);
        yield return new WaitForSecondsRealtime(0.5f);
    }

    public void OnButtonResume()
    {
        StartCoroutine(PlayEffectResume());
    }

    /// <summary>
    /// Fades the resume panel out in real time, then resumes through the 3-2-1 countdown.
    /// </summary>
    private IEnumerator PlayEffectResume()
    {
        LeanTween.alphaCanvas(PanelResume, 0f, 0.5f).setUseEstimatedTime(true);
        yield return new WaitForSecondsRealtime(0.5f);
        PanelResume.gameObject.SetActive(false);
        SetReadyEffectStart();
    }

    public void OnButtonOpenTreasure()
    {
        if (!IsEffectDoing)
        {
            StartCoroutine(PlayEffectOpenTreasure());
        }
    }

    /// <summary>
    /// A chest bought outside the daily quest costs 500 coins, taken before the animation;
    /// daily-quest chests are free.
    /// </summary>
    public void OnButtonTreasureStart()
    {
        if (!IsEffectDoing)
        {
            if (!OpenDailyQuest)
            {
                SaveGame._this.dataSaveDetail.currentCoin -= 500;
                TopHud._this.UpdateCoin();
            }

            StartCoroutine(PlayEffectTreasureStart());
        }
    }

    /// <summary>
    /// Chooses the gold or white chest art and title, and resets the result panels and the video
    /// fill. The chest then drops from y 550 to 70, and the Open button fades in before the lock is
    /// released.
    /// </summary>
    private IEnumerator PlayEffectTreasureStart()
    {
        if (_goldTreasure)
        {
            AnimTreasureWhite.gameObject.SetActive(false);
            AnimTreasureGold.gameObject.SetActive(true);
            textTitle.text = "You Unlocked";
        }
        else
        {
            AnimTreasureWhite.gameObject.SetActive(true);
            AnimTreasureGold.gameObject.SetActive(false);
            textTitle.text = "You Got";
        }

        PanelCharacter.gameObject.SetActive(false);
        PanelTreasure.gameObject.SetActive(true);
        PanelResult.gameObject.SetActive(false);
        RewardCoin.SetActive(false);
        RewardTrophy.SetActive(false);
        TreasureFillVideo.fillAmount = 1f;
        PanelResultCanvas.alpha = 1f;

        IsEffectDoing = true;
        EffectTreasureBox.gameObject.SetActive(true);
        EffectTreasureCanvas.alpha = 0f;
        if (_goldTreasure)
        {
            Vector3 currentLocal = AnimTreasureGold.transform.localPosition;
            currentLocal.y = 550f;
            AnimTreasureGold.transform.localPosition = currentLocal;
        }
        else
        {
            Vector3 currentLocal = AnimTreasureWhite.transform.localPosition;
            currentLocal.y = 550f;
            AnimTreasureWhite.transform.localPosition = currentLocal;
        }

        LeanTween.alphaCanvas(EffectTreasureCanvas, 1f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        if (_goldTreasure)
        {
            LeanTween.moveLocalY(AnimTreasureGold.gameObject, 70, 0.5f).setEase(LeanTweenType.easeOutQuad);
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            LeanTween.moveLocalY(AnimTreasureWhite.gameObject, 70, 0.5f).setEase(LeanTweenType.easeOutQuad);
            yield return new WaitForSeconds(0.5f);
        }
        LeanTween.alphaCanvas(ButtonOpenCanvas, 1f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        IsEffectDoing = false;
    }

    /// <summary>
    /// Weighted pick for the gold chest among locked rewards. Each unowned character adds its base
    /// skin with weight percent; each owned character adds each still-locked skin 1–5 with weights
    /// percent01–percent05. Weights are accumulated and stored as ints after multiplying by 1000. A
    /// random number from 1 to the last total picks the first entry whose total reaches it.
    /// Example: weights 0.5, 1.5 and 2 give 500, 2000 and 4000, and a roll of 1700 picks the second
    /// entry. With nothing locked, indexChar stays -1.
    /// </summary>
    private void GetCharReward()
    {

        // A character contributes at most five entries, so five slots per sheet row are always
        // enough.
        listChar[] listCharSort = new listChar[GameDesign.Instance._FileDesign._SheetCharacter.totalData * 5];
        int total = 0;
        float totalPercent = 0;
        for (int i = 0; i < GameDesign.Instance._FileDesign._SheetCharacter.totalData; i++)
        {
            GameDesign.FileDesign.SheetCharacter.PropertyDetail data = GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[i];
            if (SaveGame._this.dataSaveDetail.listCharacterShop[i].state == SaveGame.CharacterShop.enumCharacterShopState.notBough)
            {
                listCharSort[total].index = i;
                listCharSort[total].skin = 0;
                totalPercent += data.percent;
                // Truncation to int means a weight below 0.001 adds nothing to the running total.
                listCharSort[total].percent = (int)(totalPercent * 1000);
                total++;
            }
            else
            {
                for (int j = 1; j < SaveGame._this.dataSaveDetail.listCharacterShop[i].ListSkin.Count; j++)
                    switch (j)
                    {
                        case 1:
                            if (SaveGame._this.dataSaveDetail.listCharacterShop[i].ListSkin[j].state == SaveGame.SkinCharacter.enumSkinState.isLock)
                            {
                                listCharSort[total].index = i;
                                listCharSort[total].skin = j;
                                totalPercent += data.percent01;
                                listCharSort[total].percent = (int)(totalPercent * 1000);
                                total++;
                            }
                            break;
                        case 2:
                            if (SaveGame._this.dataSaveDetail.listCharacterShop[i].ListSkin[j].state == SaveGame.SkinCharacter.enumSkinState.isLock)
                            {
                                listCharSort[total].index = i;
                                listCharSort[total].skin = j;
                                totalPercent += data.percent02;
                                listCharSort[total].percent = (int)(totalPercent * 1000);
                                total++;
                            }
                            break;
                        case 3:
                            if (SaveGame._this.dataSaveDetail.listCharacterShop[i].ListSkin[j].state == SaveGame.SkinCharacter.enumSkinState.isLock)
                            {
                                listCharSort[total].index = i;
                                listCharSort[total].skin = j;
                                totalPercent += data.percent03;
                                listCharSort[total].percent = (int)(totalPercent * 1000);
                                total++;
                            }
                            break;
                        case 4:
                            if (SaveGame._this.dataSaveDetail.listCharacterShop[i].ListSkin[j].state == SaveGame.SkinCharacter.enumSkinState.isLock)
                            {
                                listCharSort[total].index = i;
                                listCharSort[total].skin = j;
                                totalPercent += data.percent04;
                                listCharSort[total].percent = (int)(totalPercent * 1000);
                                total++;
                            }
                            break;
                        case 5:
                            if (SaveGame._this.dataSaveDetail.listCharacterShop[i].ListSkin[j].state == SaveGame.SkinCharacter.enumSkinState.isLock)
                            {
                                listCharSort[total].index = i;
                                listCharSort[total].skin = j;
                                totalPercent += data.percent05;
                                listCharSort[total].percent = (int)(totalPercent * 1000);
                                total++;
                            }
                            break;
                    }
            }
        }

        indexChar = -1;
        if (total > 0)
        {
            // Random.Range excludes its int maximum, so adding 1 makes the last total reachable.
            int random = UnityEngine.Random.Range(1, listCharSort[total - 1].percent + 1);
            for (int i = 0; i < total; i++)
            {
                if (random <= listCharSort[i].percent)
                {
                    indexChar = listCharSort[i].index;
                    indexSkin = listCharSort[i].skin;
                    break;
                }
            }
        }
    }

    private int indexChar = -1;
    private int indexSkin;
    /// <summary>
    /// A successful pick shows the 3D model and the name without the video button. No pick falls
    /// back to a coin amount from the gold-box sheet, which the video can double.
    /// </summary>
    private void SetCharacterReward()
    {
        GetCharReward();
        if (indexChar != -1)
        {
            PanelButtonVideos.gameObject.SetActive(false);
            PanelCharacter.gameObject.SetActive(true);
            HudCharacter3dModel._this.InitModel(indexChar, indexSkin);
            GameDesign.FileDesign.SheetCharacter.PropertyDetail detail = GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[indexChar];

            textCharacterName.text = detail.name.ToString();
        }
        else
        {
            _rewardValue = GetCoinTreasureGold();
            PanelButtonVideos.gameObject.SetActive(true);
            ButtonTreasureVideo.interactable = true;
            textTitle.text = "You Got";
            RewardCoin.SetActive(true);
            textCoinReward.text = ((int)_rewardValue).ToString("n0");
        }
    }

    /// <summary>
    /// Applies the same cumulative weighting, multiplied by 1000, over the gold-box sheet and
    /// returns the coin value of the chosen row. Row 0 is used if no row matches.
    /// </summary>
    private double GetCoinTreasureGold()
    {
        int[] ListChance = new int[GameDesign.Instance._FileSkyDance_GiftBox._SheetGold_Box.totalData];
        float totalPercent = 0f;

        for (int i = 0; i < GameDesign.Instance._FileSkyDance_GiftBox._SheetGold_Box.totalData; i++)
        {
            var data = GameDesign.Instance._FileSkyDance_GiftBox._SheetGold_Box._propertyDetail[i];
            totalPercent += data.percent;
            ListChance[i] = (int)(totalPercent * 1000);
        }

        var randomValue = UnityEngine.Random.Range(1, ListChance[GameDesign.Instance._FileSkyDance_GiftBox._SheetGold_Box.totalData - 1] + 1);
        var index = 0;
        for (int i = 0; i < GameDesign.Instance._FileSkyDance_GiftBox._SheetGold_Box.totalData; i++)
        {
            if (randomValue <= ListChance[i])
            {
                index = i;
                break;
            }
        }

        return GameDesign.Instance._FileSkyDance_GiftBox._SheetGold_Box._propertyDetail[index].coin;
    }

    /// <summary>
    /// Sets up the white chest result. The gift-box row comes from MainCharacter. Rows 0–4 pay
    /// coins; higher rows pay trophies to a random unowned trophy character, or a flat 200 coins
    /// once all trophies are collected. The trophy icon is the sprite at that character's index.
    /// The video button is enabled only when a rewarded ad is loaded.
    /// </summary>
    private void SetRewardValue()
    {
        // Set GiftBox
        _indexTreasure = MainCharacter._this.GetGiftBoxReward();
        var sheetDetail = GameDesign.Instance._FileSkyDance_GiftBox._SheetGift_Box._propertyDetail[_indexTreasure];

        var trophySprites = Resources.LoadAll<Sprite>("SceneGameplay/Ui/texture_packer/TrophyHud");

        _indexCharRewardTrophy = 0;

        int[] listCharSort = new int[SaveGame._this.dataSaveDetail.listCharacterShop.Count];
        int total = 0;
        for (int i = 0; i < SaveGame._this.dataSaveDetail.listCharacterShop.Count; i++)
        {
            GameDesign.FileDesign.SheetCharacter.PropertyDetail data = GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[i];
            if (data.coinBuy < 0 && SaveGame._this.dataSaveDetail.listCharacterShop[i].state == SaveGame.CharacterShop.enumCharacterShopState.notBough)
            {
                listCharSort[total] = i;
                total++;
            }
        }

        // With no unowned trophy character, total is 0, Random.Range(0, 0) returns 0, and the pick
        // is listCharSort[0], which is still 0.
        _indexCharRewardTrophy = listCharSort[UnityEngine.Random.Range(0, total)];

        _rewardValue = sheetDetail.value;

        if (_indexTreasure <= 4)
        {
            RewardCoin.SetActive(true);
            textCoinReward.text = ((int)_rewardValue).ToString("n0");
        }
        else
        {
            if (MainCharacter._this.CompleteCollectTrophy())
            {
                _rewardValue = 200;
                RewardCoin.SetActive(true);
                textCoinReward.text = ((int)_rewardValue).ToString("n0");
            }
            else
            {
                RewardTrophy.SetActive(true);
                textTrophyReward.text = ((int)_rewardValue).ToString("n0");
                iconTrophyReward.sprite = trophySprites[_indexCharRewardTrophy];
            }
        }

        PanelButtonVideos.gameObject.SetActive(true);
        TreasureFillVideo.color = Color.gray;
        ButtonTreasureVideo.interactable = false;

        if (UnityAdsController._this.IsHaveAds("rewardedVideo"))
        {
            TreasureFillVideo.color = Color.white;
            ButtonTreasureVideo.interactable = true;
        }

        TreasureFillVideo.fillAmount = 1f;
    }

    /// <summary>
    /// Uses up one chest and restarts both highlight particles from time 0, then hides the Open
    /// button. After 1 s the chest's open animation plays with a sound, followed by a 0.65 s flash.
    /// The chest animators are then reset and the result is shown, filled by SetCharacterReward for
    /// gold or SetRewardValue for white.
    /// </summary>
    private IEnumerator PlayEffectOpenTreasure()
    {
        numTreasure--;
        IsEffectDoing = true;
        ParticalHightlight.gameObject.SetActive(true);
        ParticalHightlight.gameObject.GetComponent<ParticleSystem>().Simulate(0, true);
        ParticalHightlight.gameObject.GetComponent<ParticleSystem>().Play(true);
        ParticalHightlight_2.gameObject.SetActive(true);
        ParticalHightlight_2.gameObject.GetComponent<ParticleSystem>().Simulate(0, true);
        ParticalHightlight_2.gameObject.GetComponent<ParticleSystem>().Play(true);

        LeanTween.alphaCanvas(ButtonOpenCanvas, 0f, 0.5f);
        yield return new WaitForSeconds(1f);

        if (_goldTreasure)
        {
            AnimTreasureGold.SetTrigger("open");
        }
        else
        {
            AnimTreasureWhite.SetTrigger("open");
        }
        CharacterSoundPlay._this.PlaySoundOpenChest();
        yield return new WaitForSeconds(1f);

        PanelEffect.gameObject.SetActive(true);
        LeanTween.alphaCanvas(PanelEffectCanvas, 1f, 0.65F).setEase(LeanTweenType.easeOutQuad);
        yield return new WaitForSeconds(0.65f);

        ParticalHightlight.gameObject.SetActive(false);
        ParticalHightlight_2.gameObject.SetActive(false);

        if (_goldTreasure)
        {
            AnimTreasureGold.SetTrigger("default");
        }
        else
        {
            AnimTreasureWhite.SetTrigger("default");
        }
        AnimTreasureWhite.gameObject.SetActive(false);
        AnimTreasureGold.gameObject.SetActive(false);

        PanelResult.gameObject.SetActive(true);
        if (_goldTreasure)
        {
            SetCharacterReward();
        }
        else
        {
            SetRewardValue();
        }

        LeanTween.alphaCanvas(PanelEffectCanvas, 0f, 0.5f).setEase(LeanTweenType.easeInOutQuad);

        yield return new WaitForSeconds(0.5f);
        IsEffectDoing = false;
    }

    /// <summary>
    /// Applies the shown reward to the save. A gold chest gives coins when no character came up;
    /// otherwise it unlocks the character with skin 0, or the rolled skin of an owned character. A
    /// white chest gives coins for rows 0–4 and trophies or coins for higher rows, matching what
    /// SetRewardValue displayed. The save is written and the shop refreshed before the close
    /// animation starts.
    /// </summary>
    private void DoEventTreasureRewardClose()
    {
        if (_goldTreasure)
        {
            if (indexChar == -1)
            {
                SaveGame._this.dataSaveDetail.currentCoin += _rewardValue;
            }
            else if (SaveGame._this.dataSaveDetail.listCharacterShop[indexChar].state == SaveGame.CharacterShop.enumCharacterShopState.notBough)
            {
                SaveGame._this.dataSaveDetail.listCharacterShop[indexChar].state = SaveGame.CharacterShop.enumCharacterShopState.bough;
                SaveGame._this.dataSaveDetail.listCharacterShop[indexChar].status = SaveGame.CharacterShop.enumCharacterStatus.c_New;
                SaveGame._this.dataSaveDetail.listCharacterShop[indexChar].indexSkin = 0;
                SaveGame._this.dataSaveDetail.listCharacterShop[indexChar].ListSkin[0].state = SaveGame.SkinCharacter.enumSkinState.unLock;
            }
            else
            {
                if (SaveGame._this.dataSaveDetail.listCharacterShop[indexChar].ListSkin[indexSkin].state == SaveGame.SkinCharacter.enumSkinState.isLock)
                {
                    SaveGame._this.dataSaveDetail.listCharacterShop[indexChar].ListSkin[indexSkin].state = SaveGame.SkinCharacter.enumSkinState.unLock;
                }
            }
        }
        else if (_indexTreasure <= 4)
        {
            SaveGame._this.dataSaveDetail.currentCoin += _rewardValue;
        }
        else
        {
            if (!MainCharacter._this.CompleteCollectTrophy())
            {
                SaveGame._this.dataSaveDetail.listCharacterShop[_indexCharRewardTrophy].currentTrophy += (int)_rewardValue;
            }
            else
            {
                SaveGame._this.dataSaveDetail.currentCoin += _rewardValue;
            }
        }

        TopHud._this.UpdateCoin();
        SaveGame._this.DataSave();
        if (HudShopManager._this != null)
        {
            HudShopManager._this.ConfigButton();
        }

        StartCoroutine(PlayEffectRewardClose());
    }

    /// <summary>
    /// After the fade, the next chest starts while numTreasure is above 0. After the last
    /// daily-quest chest, the rating check runs, the quest is marked rewarded and saved, and both
    /// flags reset.
    /// </summary>
    private IEnumerator PlayEffectRewardClose()
    {
        IsEffectDoing = true;

        LeanTween.alphaCanvas(EffectTreasureCanvas, 0f, 0.5f);
        LeanTween.alphaCanvas(PanelResultCanvas, 0f, 0.5f);

        yield return new WaitForSeconds(0.5f);

        IsEffectDoing = false;
        EffectTreasureBox.gameObject.SetActive(false);
        hasNotifyCharacter = checkNewCharacter();

        if (numTreasure > 0)
        {
            OnButtonTreasureStart();
        }
        else if (OpenDailyQuest)
        {
            CheckShowRatingDialog();
            MainCharacter._this.dailyQuest.OnGetRewardComplete();
            SaveGame._this.DataSave();
            OpenDailyQuest = false;
            _goldTreasure = false;
        }
    }

    /// <summary>
    /// Plays a rewarded ad; only a finished ad doubles the reward, and any other result restores
    /// back-key state 0.
    /// </summary>
    public void OnButtonTreasureVideos()
    {
        if (!IsEffectDoing)
        {
            LeanTween.cancel(TreasureFillVideo.gameObject);
            DialogAnroidBackKeyState = 100;
            SetAndroidBackScreenStatus(ScreenStatus.SCREEN_NONE);
            UnityAdsController._this.ShowAds("rewardedVideo", (ShowResult result) =>
            {
                if (result == ShowResult.Finished)
                {
                    RewardDouble();
                }
                else
                {
                    DialogAnroidBackKeyState = 0;
                }
            }, () =>
            {
                DialogAnroidBackKeyState = 0;
            });
        }
    }

    public void OnButtonTapTreasureContinue()
    {
        if (!IsEffectDoing)
        {
            DoEventTreasureRewardClose();
        }
    }

    private void UpdateTreasureCooldownVideo(float value)
    {
        TreasureFillVideo.fillAmount = value;
    }

    /// <summary>
    /// Doubles the pending reward once, since the button is disabled, and counts the label up from
    /// the old value. Example: 300 coins become 600.
    /// </summary>
    private void RewardDouble()
    {
        ButtonTreasureVideo.interactable = false;
        _currentReward = _rewardValue;
        _rewardValue = _rewardValue * 2;
        if (_goldTreasure && indexChar == -1)
        {
            textCoinReward.text = ((int)_rewardValue).ToString("n0");
        }
        else if (_indexTreasure <= 4)
        {
            textCoinReward.text = ((int)_rewardValue).ToString("n0");
        }
        else if (MainCharacter._this.CompleteCollectTrophy())
        {
            textCoinReward.text = ((int)_rewardValue).ToString("n0");
        }
        else
        {
            textTrophyReward.text = ((int)_rewardValue).ToString("n0");
        }
        StartCoroutine(PlayUpdateDouble());
    }

    private double _currentReward;
    /// <summary>
    /// Tweens whichever label shows the reward from the old value to the new one over 0.5 s, then
    /// hides the video button.
    /// </summary>
    private IEnumerator PlayUpdateDouble()
    {
        IsEffectDoing = true;

        if (_goldTreasure && indexChar == -1)
        {
            LeanTween.value(textCoinReward.gameObject, UpdateDoubleValue, (float)_currentReward, (float)_rewardValue, 0.5f);
        }
        else if (_indexTreasure <= 4)
        {
            LeanTween.value(textCoinReward.gameObject, UpdateDoubleValue, (float)_currentReward, (float)_rewardValue, 0.5f);
        }
        else if (MainCharacter._this.CompleteCollectTrophy())
        {
            LeanTween.value(textCoinReward.gameObject, UpdateDoubleValue, (float)_currentReward, (float)_rewardValue, 0.5f);
        }
        else
        {
            LeanTween.value(textTrophyReward.gameObject, UpdateDoubleValue, (float)_currentReward, (float)_rewardValue, 0.5f);
        }

        yield return new WaitForSeconds(0.5f);

        PanelButtonVideos.gameObject.SetActive(false);
        IsEffectDoing = false;
    }

    /// <summary>
    /// Writes the tweened value into the coin or trophy label, chosen by the white-chest row and
    /// the trophy state.
    /// </summary>
    private void UpdateDoubleValue(float value)
    {
        if (_indexTreasure <= 4)
        {
            textCoinReward.text = ((int)value).ToString("n0");
        }
        else if (MainCharacter._this.CompleteCollectTrophy())
        {
            textCoinReward.text = ((int)value).ToString("n0");
        }
        else
        {
            textTrophyReward.text = ((int)value).ToString("n0");
        }
    }
}
