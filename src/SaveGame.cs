/*
 * Holds the player's whole saved state in one serializable DataSaveDetail and keeps it on disk as
 * a single binary file. Awake builds an empty object and the save path. DataLoad then either reads
 * the file and repairs it against the current design tables, or fills defaults and writes a new
 * file. In both cases it rebuilds the cached values that other methods read: the chosen character,
 * the score multipliers and the current 15-minute slot. Shop, quest and reset methods change
 * dataSaveDetail in place; some write the file at once, others leave saving to DataSave. The
 * nested classes and enums are the saved record types.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using static GameDesign;

public class SaveGame : MonoBehaviour
{
    /// <summary>
    /// Single instance, set in Awake; other scripts reach the save data through it.
    /// </summary>
    public static SaveGame _this;

    #region VAR
    public string SavePath = string.Empty;

    /// <summary>
    /// The object that DataSave writes and DataLoad replaces, so any reference taken before
    /// DataLoad still points to the empty instance built in Awake.
    /// </summary>
    public DataSaveDetail dataSaveDetail;

    /// <summary>
    /// Cached by ConfigCurrentMultiScore from the quest design rows; both stay at 1 until it runs.
    /// </summary>
    float CurrentMultiScore = 1, NextMultiScore = 1;
    #endregion

    /// <summary>
    /// Index of the first character in the chossing state, or -1 when none.
    /// ConfigCharacterShopChoosingIndex rebuilds it and SetCharacterChoosing moves it.
    /// </summary>
    int characterShopChoosingIndex = 0;

    /// <summary>
    /// Slot in listQuestScoreIn15MinDetail that receives the next score; it is rebuilt from the
    /// saved slots on load and on reset.
    /// </summary>
    int currentIndexOfStoreQuest15MinScore = 0;

    /// <summary>
    /// Set only when DataLoad found no save file and wrote a new one.
    /// </summary>
    bool isNeedPlayIntro = false;

    // Use this for initialization
    void Awake ()
    {
        _this = this;
        dataSaveDetail = new DataSaveDetail();
        // Three quest slots for the current quest group; the loops in the quest methods follow
        // this array's length.
        dataSaveDetail.questState = new enumQuestState[3];
        // The file lives in Unity's per-user persistent data folder, so it survives app restarts.
        SavePath = Application.persistentDataPath + "/" + "data.obrenex";
    }

    #region Skin Quest
    /// <summary>
    /// Extends a character's skin list to match its design row and reports whether the saved entry
    /// changed. Skins are added in order: each check only runs when the count equals its slot, so
    /// the first slot whose coin and trophy prices are both -1 ends the chain. Example: empty list,
    /// base and skin01 priced, skin02 both -1: two skins are added, the count stays 2, and skins 03
    /// to 05 are never checked. Returns true when skins were added or when a bought character's
    /// base skin had to be unlocked.
    /// </summary>
    bool LoadNewCharacterSkin(int index)
    {
        GameDesign.FileDesign.SheetCharacter.PropertyDetail tempProperty = GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[index];

        // Count before any skins are added; it is compared at the end to tell whether the list
        // grew.
        int currentTotalSkin = dataSaveDetail.listCharacterShop[index].ListSkin.Count;

        if (dataSaveDetail.listCharacterShop[index].ListSkin.Count == 0)
        {
            if (tempProperty.coinBuy != -1 || tempProperty.trophyBuy != -1)
            {
                SkinCharacter tempSkin = new SkinCharacter();
                // A new base skin for a character that is already owned or in use starts as the
                // chosen skin instead of locked.
                if(dataSaveDetail.listCharacterShop[index].state == CharacterShop.enumCharacterShopState.chossing || dataSaveDetail.listCharacterShop[index].state == CharacterShop.enumCharacterShopState.bough)
                {
                    tempSkin.state = SkinCharacter.enumSkinState.chossing;
                }
                dataSaveDetail.listCharacterShop[index].ListSkin.Add(tempSkin);
            }
        }

        if (dataSaveDetail.listCharacterShop[index].ListSkin.Count == 1)
        {
            if (tempProperty.skin01_coinBuy != -1 || tempProperty.skin01_trophyBuy != -1)
            {
                dataSaveDetail.listCharacterShop[index].ListSkin.Add(new SkinCharacter());
            }
        }

        if (dataSaveDetail.listCharacterShop[index].ListSkin.Count == 2)
        {
            if (tempProperty.skin02_coinBuy != -1 || tempProperty.skin02_trophyBuy != -1)
            {
                dataSaveDetail.listCharacterShop[index].ListSkin.Add(new SkinCharacter());
            }
        }

        if (dataSaveDetail.listCharacterShop[index].ListSkin.Count == 3)
        {
            if (tempProperty.skin03_coinBuy != -1 || tempProperty.skin03_trophyBuy != -1)
            {
                dataSaveDetail.listCharacterShop[index].ListSkin.Add(new SkinCharacter());
            }
        }

        if (dataSaveDetail.listCharacterShop[index].ListSkin.Count == 4)
        {
            if (tempProperty.skin04_coinBuy != -1 || tempProperty.skin04_trophyBuy != -1)
            {
                dataSaveDetail.listCharacterShop[index].ListSkin.Add(new SkinCharacter());
            }
        }

        if (dataSaveDetail.listCharacterShop[index].ListSkin.Count == 5)
        {
            if (tempProperty.skin05_coinBuy != -1 || tempProperty.skin05_trophyBuy != -1)
            {
                dataSaveDetail.listCharacterShop[index].ListSkin.Add(new SkinCharacter());
            }
        }

        // Reads ListSkin[0], so a bought character needs at least one skin by this point.
        if(dataSaveDetail.listCharacterShop[index].state == CharacterShop.enumCharacterShopState.bough && dataSaveDetail.listCharacterShop[index].ListSkin[0].state == SkinCharacter.enumSkinState.isLock) //Nếu đã mua mà skin cơ bản đang still lock thì unlock sẽ và chuyển trạng thái mới
        {
            dataSaveDetail.listCharacterShop[index].ListSkin[0].state = SkinCharacter.enumSkinState.unLock;
            dataSaveDetail.listCharacterShop[index].status = CharacterShop.enumCharacterStatus.c_New;
            return true;
        }

        // Apart from the unlock case above, true means at least one skin was appended.
        return (dataSaveDetail.listCharacterShop[index].ListSkin.Count > currentTotalSkin);
    }
    #endregion

    #region Load
    /// <summary>
    /// Fills a first-run save. It sets a starting coin of 2000, one shop entry per design character
    /// with skins from LoadNewCharacterSkin, and character 0 with its base skin as the chosen pair.
    /// All counters start at zero, with 15 empty 15-minute slots and one achievement entry per
    /// design row. It relies on Awake having created questState and on the DataSaveDetail
    /// constructor having created both lists.
    /// </summary>
    void DataDefault()
    {
        dataSaveDetail.version = 0;
        dataSaveDetail.highScore = 0;
        dataSaveDetail.bestDistance = 0;
        dataSaveDetail.currentCoin = 2000;
        //Load Character Shop
        for (int i = 0; i < Instance._FileDesign._SheetCharacter.totalData; i++)
        {
            dataSaveDetail.listCharacterShop.Add(new CharacterShop());

            // Status is cast straight from the design row's number, so the design uses the
            // enumCharacterStatus numbering.
            dataSaveDetail.listCharacterShop[i].status = (CharacterShop.enumCharacterStatus)Instance._FileDesign._SheetCharacter._propertyDetail[i].status;
            // Runs while the entry is still notBough, so every base skin starts locked until the
            // lines below choose character 0.
            LoadNewCharacterSkin(i);
        }
        //Default:
        dataSaveDetail.listCharacterShop[0].state = CharacterShop.enumCharacterShopState.chossing;
        // Assumes character 0 received a base skin from LoadNewCharacterSkin.
        dataSaveDetail.listCharacterShop[0].ListSkin[0].state = SkinCharacter.enumSkinState.chossing;
        //Other
        dataSaveDetail.isSoundOn = true;
        dataSaveDetail.isMusicOn = true;
        dataSaveDetail.localNotificationState = 0;
        dataSaveDetail.isPremium = false;
        dataSaveDetail.RatingState = 0;
        dataSaveDetail.ActionPlay = 0;
        dataSaveDetail.isHasStarterPack = false;
        dataSaveDetail.isDoubleCoin = false;
        //Quest Data
        dataSaveDetail.currentQuestGroup = 0;
        for (int i = 0; i < dataSaveDetail.questState.Length; i++)
        {
            dataSaveDetail.questState[i] = enumQuestState.Doing;
        }

        dataSaveDetail.countPerfectLanding = 0;

        dataSaveDetail.totalScorePoint = 0;
        dataSaveDetail.countPerfectJump = 0;
        dataSaveDetail.countLandingWhileDrivingLeft = 0;
        dataSaveDetail.countLandingWhileDrivingRight = 0;
        dataSaveDetail.countPerfectLandingWhileDrivingLeft = 0;
        dataSaveDetail.countPerfectLandingWhileDrivingRight = 0;
        dataSaveDetail.totalCoinCollect = 0;
        dataSaveDetail.totalCoinCollectWhileJumping = 0;
        dataSaveDetail.countPerfectGrinds = 0;
        dataSaveDetail.countDiveAcrossChasm = 0;
        dataSaveDetail.countTrophyTake = 0;
        dataSaveDetail.countComboJumpAfterLanding = 0;
        dataSaveDetail.countMomentLandJump = 0;
        dataSaveDetail.countPerfectMomentLandJump = 0;
        dataSaveDetail.countComboCharmLand = 0;
        dataSaveDetail.countHitSandFall = 0;
        dataSaveDetail.countHitSandFallOnAir = 0;
        dataSaveDetail.countTrophyTakeAtNight = 0;
        dataSaveDetail.countZicZac = 0;

        dataSaveDetail.bonusScorePoint = 0;

        dataSaveDetail.listQuestScoreIn15MinDetail = new List<QuestScoreIn15MinDetail>();
        // Fifteen slots, each later holding up to 60 seconds of score; the 15-minute quest methods
        // work with this fixed count.
        for(int i =0;i < 15;i++)
        {
            QuestScoreIn15MinDetail tempScoreIn15MinQuest = new QuestScoreIn15MinDetail();
            tempScoreIn15MinQuest.SecondEnd = 0;
            tempScoreIn15MinQuest.ScoreGet = 0;
            dataSaveDetail.listQuestScoreIn15MinDetail.Add(tempScoreIn15MinQuest);
        }

        for (int i = 0; i < Instance._FileSkyDance_Challenges._Sheetachievements.totalData; i++)
        {
            dataSaveDetail.listAchivementDetail.Add(new AchivementDetail());
        }
        dataSaveDetail.achivementScorePoint = 0;
        dataSaveDetail.achivementCountPerfectJump = 0;
        dataSaveDetail.achivementCountPerfectLanding = 0;
        dataSaveDetail.achivementScorePointOnAir = 0;
        dataSaveDetail.achivementCoinCollect = 0;
        dataSaveDetail.achivementTrophyTake = 0;
        dataSaveDetail.achivementSecondPlay = 0;

        dataSaveDetail.dailyQuest = new DailyQuest();
        // InitValue also sets the next 06:00 reset and sends the starting group to analytics.
        dataSaveDetail.dailyQuest.InitValue();
    }

    /// <summary>
    /// Writes the whole dataSaveDetail with BinaryFormatter, replacing any existing file because
    /// File.Create truncates it. Changes made without a later call to this are not on disk.
    /// </summary>
    public void DataSave()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream fs = File.Create(SavePath);
        bf.Serialize(fs, dataSaveDetail);
        fs.Close();
    }

    /// <summary>
    /// Reads the save file or creates it, and returns true only when a new save was made. An
    /// existing file is deserialized into a fresh object and then repaired against the design
    /// tables. A missing file gets defaults and is written at once. ConfigForUtil runs on both
    /// paths because the cached indices depend on the data just loaded.
    /// </summary>
    public bool DataLoad()
    {
        bool ret = false;
        if (File.Exists(SavePath))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream fss = File.Open(SavePath, FileMode.Open);
            // The finally block closes the stream even if deserializing throws; the exception
            // still leaves DataLoad.
            try
            {
                dataSaveDetail = (DataSaveDetail)bf.Deserialize(fss);
            }
            finally
            {
                fss.Close();
            }
            ret = false; //Have data already, no need to fill serial
            // The loaded object replaces the one built in Awake, so design rows added since the
            // file was written are filled in here.
            SynDataSaveFromDesign();
        }
        else
        {
            DataDefault();
            DataSave();
            ret = true;
            isNeedPlayIntro = true;
        }
        ConfigForUtil();
        return ret;
    }

    /// <summary>
    /// Brings a loaded save up to date with the design tables. It appends missing characters with
    /// their design status, makes sure every skin list exists, and grows each list through
    /// LoadNewCharacterSkin. It also appends missing achievement entries and creates a daily quest
    /// if absent. Entries are only added, never removed, and the file is written once at the end,
    /// only if something changed.
    /// </summary>
    void SynDataSaveFromDesign()
    {
        bool isNeedSave = false;

        #region Character
        int totalDataInDesign = Instance._FileDesign._SheetCharacter.totalData;
        if (dataSaveDetail.listCharacterShop.Count < totalDataInDesign)
        {
            for (int i = dataSaveDetail.listCharacterShop.Count; i < totalDataInDesign; i++)
            {
                dataSaveDetail.listCharacterShop.Add(new CharacterShop());

                dataSaveDetail.listCharacterShop[i].status = (CharacterShop.enumCharacterStatus)Instance._FileDesign._SheetCharacter._propertyDetail[i].status;
            }
            isNeedSave = true;
        }

        // Loops over design rows, not saved rows; the append step above makes the saved list at
        // least this long.
        for (int i = 0; i < totalDataInDesign; i++)
        {
            // A loaded entry may lack its skin list, and LoadNewCharacterSkin needs one to count.
            if(dataSaveDetail.listCharacterShop[i].ListSkin == null)
            {
                dataSaveDetail.listCharacterShop[i].ListSkin = new List<SkinCharacter>();
            }

            if (LoadNewCharacterSkin(i))
            {
                isNeedSave = true;
            }
        }
        #endregion

        #region Achivement
        if (dataSaveDetail.listAchivementDetail == null)
        {
            dataSaveDetail.listAchivementDetail = new List<AchivementDetail>();
        }

        int totalAchivementDesign = Instance._FileSkyDance_Challenges._Sheetachievements.totalData;
        if (dataSaveDetail.listAchivementDetail.Count < totalAchivementDesign)
        {
            for (int i = dataSaveDetail.listAchivementDetail.Count; i < totalAchivementDesign; i++)
            {
                dataSaveDetail.listAchivementDetail.Add(new AchivementDetail());
            }
            isNeedSave = true;
        }
        #endregion

        if (dataSaveDetail.dailyQuest == null)
        {
            dataSaveDetail.dailyQuest = new DailyQuest();
            dataSaveDetail.dailyQuest.InitValue();
            isNeedSave = true;
        }

        if (isNeedSave)
        {
            DataSave();
        }
    }
    #endregion

    #region ConfigUtil
    /// <summary>
    /// Rebuilds the three cached values from dataSaveDetail; call it after any load or bulk change
    /// to the save.
    /// </summary>
    void ConfigForUtil()
    {
        ConfigCharacterShopChoosingIndex();
        ConfigCurrentMultiScore();
        ConfigIndexOfStoreQuest15Min();
    }
    #endregion

    #region Character Shop Util
    public void ConfigCharacterShopChoosingIndex()
    {
        // Stays -1 when no character is in the chossing state; the getters below index with this
        // value, so they need a chosen character.
        characterShopChoosingIndex = -1;
        for (int i = 0; i < dataSaveDetail.listCharacterShop.Count; i++)
        {
            if (dataSaveDetail.listCharacterShop[i].state == CharacterShop.enumCharacterShopState.chossing)
            {
                characterShopChoosingIndex = i;
                break;
            }
        }
    }

    public int GetCharacterShopChoosingIndex()
    {
        return characterShopChoosingIndex;
    }

    /// <summary>
    /// Skin index of the character cached by ConfigCharacterShopChoosingIndex.
    /// </summary>
    public int GetCharacterSkinShopChoosingIndex()
    {
        return dataSaveDetail.listCharacterShop[characterShopChoosingIndex].indexSkin;
    }

    public int GetCharacterSkinShopChoosingIndex(int index)
    {
        return dataSaveDetail.listCharacterShop[index].indexSkin;
    }

    /// <summary>
    /// Makes index the chosen character and skin, and saves at once. The previous choice drops back
    /// to bough, so characterShopChoosingIndex must point to a real character before the call.
    /// Among the new character's skins, skin becomes chossing, other unlocked ones become unLock
    /// and locked ones stay locked. Example: states [chossing, unLock, isLock] with skin 1 become
    /// [unLock, chossing, isLock].
    /// </summary>
    public void SetCharacterChoosing(int index, int skin)
    {
        // When index equals the current choice, this sets bough and the next line sets chossing
        // back.
        dataSaveDetail.listCharacterShop[characterShopChoosingIndex].state = CharacterShop.enumCharacterShopState.bough;

        dataSaveDetail.listCharacterShop[index].state = CharacterShop.enumCharacterShopState.chossing;
        characterShopChoosingIndex = index;

        for (int i = 0; i < dataSaveDetail.listCharacterShop[index].ListSkin.Count; i++)
        {
            if (i == skin)
            {
                dataSaveDetail.listCharacterShop[index].ListSkin[i].state = SkinCharacter.enumSkinState.chossing;
            }
            else
            {
                if (dataSaveDetail.listCharacterShop[index].ListSkin[i].state != SkinCharacter.enumSkinState.isLock)
                {
                    dataSaveDetail.listCharacterShop[index].ListSkin[i].state = SkinCharacter.enumSkinState.unLock;
                }
            }
        }
        dataSaveDetail.listCharacterShop[index].indexSkin = skin;

        DataSave();
    }

    /// <summary>
    /// Adds one trophy to a character and buys it once the count reaches the design trophyBuy,
    /// marking it new and unlocking its base skin. Example: with trophyBuy 3 and currentTrophy 2,
    /// the call makes 3 and the character becomes bough. Only notBough characters change state, and
    /// nothing is saved here.
    /// </summary>
    public void AddTrophyStock(int index)
    {
        dataSaveDetail.listCharacterShop[index].currentTrophy++;
        if (dataSaveDetail.listCharacterShop[index].state == CharacterShop.enumCharacterShopState.notBough && dataSaveDetail.listCharacterShop[index].currentTrophy >= Instance._FileDesign._SheetCharacter._propertyDetail[index].trophyBuy)
        {
            dataSaveDetail.listCharacterShop[index].state = CharacterShop.enumCharacterShopState.bough;
            dataSaveDetail.listCharacterShop[index].status = CharacterShop.enumCharacterStatus.c_New;
            dataSaveDetail.listCharacterShop[index].ListSkin[0].state = SkinCharacter.enumSkinState.unLock;
        }
    }
    #endregion

    #region Quest
    public float GetCurrentMultiScore()
    {
        return CurrentMultiScore;
    }

    public float GetNextMultiScore()
    {
        return NextMultiScore;
    }

    /// <summary>
    /// Reads multipliers from the quest design table, where each group uses three rows and row
    /// group*3 holds its multiplier. Next is the current group's value. Current is 1 for group 0,
    /// otherwise the previous group's value; on the last group both equal that group's value.
    /// Example with 15 rows (5 groups): group 2 takes current from row 3 and next from row 6, and
    /// group 4 takes both from row 12.
    /// </summary>
    public void ConfigCurrentMultiScore()
    {
        int multiIndex = dataSaveDetail.currentQuestGroup * 3;

        // Row group*3 must exist, so currentQuestGroup has to stay below the group count;
        // CompleteAllQuest clamps it there.
        NextMultiScore = Instance._FileSkyDance_Challenges._Sheetquest_design._propertyDetail[multiIndex].score_multiplier;

        if (dataSaveDetail.currentQuestGroup == 0)
        {
            CurrentMultiScore = 1;
        }
        else
        {
            if (IsOnLastQuestGroup())
            {
                CurrentMultiScore = NextMultiScore;
            }
            else
            {
                int preMultiIndex = (dataSaveDetail.currentQuestGroup - 1) * 3;
                CurrentMultiScore = Instance._FileSkyDance_Challenges._Sheetquest_design._propertyDetail[preMultiIndex].score_multiplier;
            }
        }

        // When group 0 is also the last group, the first branch set current to 1 and this makes
        // next 1 as well.
        if(IsOnLastQuestGroup())
        {
            NextMultiScore = CurrentMultiScore;
        }
        else
        {
            NextMultiScore = Instance._FileSkyDance_Challenges._Sheetquest_design._propertyDetail[multiIndex].score_multiplier;
        }
    }

    /// <summary>
    /// Groups are whole sets of three design rows; integer division drops a partial set, so 16 rows
    /// still give 5 groups and group 4 is the last.
    /// </summary>
    public bool IsOnLastQuestGroup()
    {
        int totalDesignCount = Instance._FileSkyDance_Challenges._Sheetquest_design.totalData / 3;
        return (dataSaveDetail.currentQuestGroup >= (totalDesignCount - 1));
    }

    /// <summary>
    /// Moves to the next quest group, clamped at the last one so that group repeats, then resets
    /// all three quest states and the quest counters. Nothing is saved and the cached multipliers
    /// are not recomputed here; ConfigCurrentMultiScore has to run for them to follow.
    /// </summary>
    public void CompleteAllQuest()
    {
        dataSaveDetail.currentQuestGroup++;
        int totalDesignCount = (Instance._FileSkyDance_Challenges._Sheetquest_design.totalData / 3);
        if (dataSaveDetail.currentQuestGroup >= totalDesignCount)
        {
            dataSaveDetail.currentQuestGroup = totalDesignCount - 1; //Replay last quest
        }
        for (int i = 0; i < dataSaveDetail.questState.Length; i++)
        {
            dataSaveDetail.questState[i] = enumQuestState.Doing;
        }
        ResetQuestVar();
    }

    /// <summary>
    /// Zeroes the per-group quest counters and clears the 15 slots in place, keeping their count.
    /// High score, achievement totals and the cached slot index are left as they are.
    /// </summary>
    public void ResetQuestVar()
    {
        dataSaveDetail.countDiveAcrossChasm = 0;
        dataSaveDetail.countPerfectGrinds = 0;
        dataSaveDetail.countPerfectJump = 0;
        dataSaveDetail.countPerfectLanding = 0;
        dataSaveDetail.countLandingWhileDrivingLeft = 0;
        dataSaveDetail.countLandingWhileDrivingRight = 0;
        dataSaveDetail.countPerfectLandingWhileDrivingLeft = 0;
        dataSaveDetail.countPerfectLandingWhileDrivingRight = 0;
        dataSaveDetail.totalScorePoint = 0;
        dataSaveDetail.totalCoinCollect = 0;
        dataSaveDetail.totalCoinCollectWhileJumping = 0;
        dataSaveDetail.countTrophyTake = 0;
        dataSaveDetail.countTrophyTakeAtNight = 0;
        dataSaveDetail.countComboJumpAfterLanding = 0;
        dataSaveDetail.countMomentLandJump = 0;
        dataSaveDetail.countPerfectMomentLandJump = 0;
        dataSaveDetail.countComboCharmLand = 0;
        dataSaveDetail.countHitSandFall = 0;
        dataSaveDetail.countHitSandFallOnAir = 0;
        dataSaveDetail.countZicZac = 0;

        dataSaveDetail.bonusScorePoint = 0;

        for (int i = 0; i < dataSaveDetail.listQuestScoreIn15MinDetail.Count; i++)
        {
            dataSaveDetail.listQuestScoreIn15MinDetail[i].ScoreGet = 0;
            dataSaveDetail.listQuestScoreIn15MinDetail[i].SecondEnd = 0;
        }
    }
    #endregion

    #region Quest 15min
    /// <summary>
    /// Picks the first slot not yet full (SecondEnd below 60), or the last slot when all are full.
    /// Example: slots 0 to 4 at 60 and slot 5 at 23.5 give index 5.
    /// </summary>
    void ConfigIndexOfStoreQuest15Min()
    {
        currentIndexOfStoreQuest15MinScore = dataSaveDetail.listQuestScoreIn15MinDetail.Count - 1;
        for(int i =0;i < dataSaveDetail.listQuestScoreIn15MinDetail.Count;i++)
        {
            if(dataSaveDetail.listQuestScoreIn15MinDetail[i].SecondEnd < 60)
            {
                currentIndexOfStoreQuest15MinScore = i;
                break;
            }
        }
    }

    public int GetCurrentIndexOfStoreQuest15Min()
    {
        return currentIndexOfStoreQuest15MinScore;
    }

    /// <summary>
    /// Returns 0 until the index reaches the last slot; from then on it sums ScoreGet over every
    /// slot. Example: 15 slots of 1000 each give 15000.
    /// </summary>
    public double GetCurrentQuest15MinScoreTotalScore()
    {
        if(currentIndexOfStoreQuest15MinScore < dataSaveDetail.listQuestScoreIn15MinDetail.Count - 1)
        {
            return 0;
        }
        double totalScore = dataSaveDetail.listQuestScoreIn15MinDetail[0].ScoreGet;
        for(int i = 1; i < dataSaveDetail.listQuestScoreIn15MinDetail.Count;i++)
        {
            totalScore += dataSaveDetail.listQuestScoreIn15MinDetail[i].ScoreGet;
        }
        return totalScore;
    }

    /// <summary>
    /// Records a finished 60-second slot. Before the last slot, it stores the score, marks the slot
    /// full and moves on. On the last slot, it stores the score, totals all slots, drops the
    /// oldest, appends an empty one and passes the total to onCompleteWithScore. From then on the
    /// index stays on the last slot, and each completion reports the sum of the latest fifteen
    /// slots.
    /// </summary>
    public void OnCompleteIndexOfStorePool(double scoreComplete,Action<double> onCompleteWithScore)
    {
        if (currentIndexOfStoreQuest15MinScore < dataSaveDetail.listQuestScoreIn15MinDetail.Count - 1)
        {
            dataSaveDetail.listQuestScoreIn15MinDetail[currentIndexOfStoreQuest15MinScore].ScoreGet = scoreComplete;
            dataSaveDetail.listQuestScoreIn15MinDetail[currentIndexOfStoreQuest15MinScore].SecondEnd = 60f;
            currentIndexOfStoreQuest15MinScore++;
        }
        else
        {
            dataSaveDetail.listQuestScoreIn15MinDetail[currentIndexOfStoreQuest15MinScore].ScoreGet = scoreComplete;
            double totalScore = GetCurrentQuest15MinScoreTotalScore();
            // Removing the head shifts every slot down one, so the score just recorded moves to
            // the second-to-last place.
            dataSaveDetail.listQuestScoreIn15MinDetail.RemoveAt(0);
            QuestScoreIn15MinDetail tempScoreIn15MinQuest = new QuestScoreIn15MinDetail();
            tempScoreIn15MinQuest.ScoreGet = 0;
            tempScoreIn15MinQuest.SecondEnd = 0;
            dataSaveDetail.listQuestScoreIn15MinDetail.Add(tempScoreIn15MinQuest);

            currentIndexOfStoreQuest15MinScore = dataSaveDetail.listQuestScoreIn15MinDetail.Count - 1;
            onCompleteWithScore(totalScore);
        }
    }
    
    /// <summary>
    /// Stores the score reached when the character dies in the current slot and caps the time at
    /// 60, so 75 becomes 60. The index does not move; a slot stored at 60 counts as full the next
    /// time ConfigIndexOfStoreQuest15Min runs.
    /// </summary>
    public void Quest15MinScoreEventCharacterDie(double scoreComplete, float secondEnd)
    {
        dataSaveDetail.listQuestScoreIn15MinDetail[currentIndexOfStoreQuest15MinScore].ScoreGet = scoreComplete;
        if (secondEnd > 60f)
        {
            secondEnd = 60f;
        }
        dataSaveDetail.listQuestScoreIn15MinDetail[currentIndexOfStoreQuest15MinScore].SecondEnd = secondEnd;

    }
    #endregion

    #region ResetGame
    /// <summary>
    /// Restarts progress while keeping settings and purchase flags. Coins go back to 2000, every
    /// character becomes unbought with locked skins except character 0 and its base skin, the quest
    /// group returns to 0 and the tutorial to Begin. ActionPlay is increased so CheckSyn ranks this
    /// save newer. Starter pack owners get IAP row 1's value added to their coins again. The save
    /// is written before the tutorial, main character and segments are respawned.
    /// </summary>
    public void ResetProcess()
    {
        dataSaveDetail.ActionPlay++;
        dataSaveDetail.highScore = 0;
        dataSaveDetail.bestDistance = 0;
        dataSaveDetail.currentCoin = 2000;

        for(int i = 0;i < dataSaveDetail.listCharacterShop.Count;i++)
        {
            dataSaveDetail.listCharacterShop[i].state = CharacterShop.enumCharacterShopState.notBough;
            dataSaveDetail.listCharacterShop[i].currentTrophy = 0;
            dataSaveDetail.listCharacterShop[i].indexSkin = 0;
            for (int j = 0; j < dataSaveDetail.listCharacterShop[i].ListSkin.Count; j++)
            {
                dataSaveDetail.listCharacterShop[i].ListSkin[j].state = SkinCharacter.enumSkinState.isLock;
            }
        }

        dataSaveDetail.listCharacterShop[0].state = CharacterShop.enumCharacterShopState.chossing;
        // Requires character 0 to have at least one skin.
        dataSaveDetail.listCharacterShop[0].ListSkin[0].state = SkinCharacter.enumSkinState.chossing;

        dataSaveDetail.currentQuestGroup = 0;
        for (int i = 0; i < dataSaveDetail.questState.Length; i++)
        {
            dataSaveDetail.questState[i] = enumQuestState.Doing;
        }

        dataSaveDetail.StateTutorial = StateTutorial.Begin;

        if (dataSaveDetail.isHasStarterPack)
        {
            dataSaveDetail.currentCoin += GameDesign.Instance._FileDesign._SheetIAP._propertyDetail[1].value;
        }

        ResetQuestVar();
        // Runs after the resets, so the cached choice becomes character 0, the multipliers match
        // group 0 and the slot index returns to 0.
        ConfigForUtil();

        DataSave();

        #region Tutorial Part
        TutorialControl._this.ConfigTutorialState(true);
        #endregion
        MainCharacter._this.Respawn();
        SegmentManager._this.Respawn();
    }
    #endregion

    #region Syn
    /// <summary>
    /// Compares two save data and tells which one has more action plays
    /// </summary>
    public SynResult CheckSyn(DataSaveDetail server,DataSaveDetail local)
    {
        // Ties go to the local save; this method returns only these two results.
        if(server.ActionPlay > local.ActionPlay)
        {
            return SynResult.ServerIsNew;
        }
        return SynResult.LocalIsNew;
    }
    #endregion

    public bool IsNeedPlayIntro()
    {
        return isNeedPlayIntro;
    }

    #region Enum
    /// <summary>
    /// Saved shop record of one character, kept in the order of the design character rows. state
    /// moves from notBough to bough by purchase or trophies, and ConfigCharacterShopChoosingIndex
    /// uses the first entry in chossing. indexSkin is the chosen position in ListSkin.
    /// </summary>
    [Serializable]
    public class CharacterShop
    {
        public enum enumCharacterShopState
        {
            notBough = 0,
            bough = 1,
            chossing = 2,
        }

        public enum enumCharacterStatus
        {
            c_None = 0,
            c_New = 1,
            c_Free = 2,
            c_Limited = 3,
        }

        public enumCharacterShopState state;
        public int currentTrophy; //if full => upate state to Bough
        public int indexSkin;
        public enumCharacterStatus status;
        public List<SkinCharacter> ListSkin;

        public CharacterShop()
        {
            state = enumCharacterShopState.notBough;
            status = enumCharacterStatus.c_None;
            currentTrophy = 0;
            indexSkin = 0;
            ListSkin = new List<SkinCharacter>();
        }
    }

    /// <summary>
    /// Saved state of one skin; SetCharacterChoosing never changes a locked skin.
    /// </summary>
    [Serializable]
    public class SkinCharacter
    {
        public enum enumSkinState
        {
            isLock = 0,
            unLock = 1,
            chossing = 2,
        }

        public enumSkinState state;
        public SkinCharacter()
        {
            state = enumSkinState.isLock;
        }
    }

    [Serializable]
    public class AchivementDetail
    {
        public enumQuestState state;

        public AchivementDetail()
        {
            state = enumQuestState.Doing;
        }
    }

    /// <summary>
    /// One slot of the 15-minute score quest, holding the time reached in the slot (capped at 60)
    /// and the score earned in it.
    /// </summary>
    [Serializable]
    public class QuestScoreIn15MinDetail
    {
        public float SecondEnd;
        public double ScoreGet;

        public QuestScoreIn15MinDetail()
        {

        }
    }

    /// <summary>
    /// Daily quest progress plus the local time at which it is due to reset.
    /// </summary>
    [Serializable]
    public class DailyQuest
    {
        public int CurrentGroup;
        public int CurrentIndex;
        public DateTime TimeToReset;

        public enumQuestState QuestState;

        public DailyQuest()
        {

        }

        public void InitValue()
        {
            CurrentGroup = 0;
            CurrentIndex = 0;
            QuestState = enumQuestState.Doing;

            SetNextTimeReset();

            UnityAnalyticsObrenexHelper.AnalyticUserInDailyQuestGroup(CurrentGroup);
        }

        /// <summary>
        /// Sets the reset to 06:00 local time today, or tomorrow if that time has passed. Example:
        /// 05:30 gives today at 06:00, 07:15 gives tomorrow at 06:00, and exactly 06:00 gives today
        /// at 06:00.
        /// </summary>
        public void SetNextTimeReset()
        {
            int hours = 6;
            DateTime now = DateTime.Now;
            TimeToReset = new DateTime(now.Year, now.Month, now.Day, hours, 0, 0);
            if (now > TimeToReset)
            {
                TimeToReset = TimeToReset.AddDays(1);
            }
        }
    }
    #endregion

    /// <summary>
    /// The single object serialized to the save file. Its constructor creates only the character
    /// and achievement lists; questState, the 15-minute slots and dailyQuest come from Awake,
    /// DataDefault or SynDataSaveFromDesign.
    /// </summary>
    [Serializable]
    public class DataSaveDetail
    {
        #region Data Define
        //Cái này giúp chúng ta biết file lưu trữ cũ hay mới.

        //Cái này là thông tin của người chơi:
        public int version;
        public double highScore;
        public double bestDistance;
        public double currentCoin;

        public List<CharacterShop> listCharacterShop;

        public int currentQualitySetting = -1;
        //Thông tin cài đặt:
        public bool isSoundOn;
        public bool isMusicOn;
        public int localNotificationState;

        public bool isPremium;
        public bool isDoubleCoin;
        public bool isHasStarterPack;

        public int RatingState;
        /// <summary>
        /// Unsigned counter increased on each reset; CheckSyn compares it between two saves.
        /// </summary>
        public ulong ActionPlay;
        public StateTutorial StateTutorial;
        public int currentQuestGroup;
        public enumQuestState[] questState;
        public int countPerfectLanding;

        //All
        public double totalScorePoint;

        //Quest
        public int countPerfectJump;
        public int countLandingWhileDrivingLeft;
        public int countLandingWhileDrivingRight;
        public int countPerfectLandingWhileDrivingLeft;
        public int countPerfectLandingWhileDrivingRight;
        public double totalCoinCollect;
        public double totalCoinCollectWhileJumping;
        public int countPerfectGrinds;
        public int countDiveAcrossChasm;
        public int countTrophyTake;
        public int countTrophyTakeAtNight;
        public int countComboJumpAfterLanding;
        public int countMomentLandJump;
        public int countPerfectMomentLandJump;
        public int countComboCharmLand;
        public int countHitSandFall;
        public int countHitSandFallOnAir;

        public int countZicZac;

        public double bonusScorePoint; //If complete one quest

        public List<QuestScoreIn15MinDetail> listQuestScoreIn15MinDetail;

        //Achivement:
        public List<AchivementDetail> listAchivementDetail;
        public double achivementScorePoint;
        public int achivementCountPerfectJump;
        public int achivementCountPerfectLanding;
        public double achivementScorePointOnAir;
        public double achivementCoinCollect;
        public int achivementTrophyTake;
        public float achivementSecondPlay;

        public DailyQuest dailyQuest;
        #endregion

        public DataSaveDetail()
        {
            listCharacterShop = new List<CharacterShop>();
            listAchivementDetail = new List<AchivementDetail>();
        }
    }

    /// <summary>
    /// Tutorial steps in order; ResetProcess returns the save to Begin.
    /// </summary>
    public enum StateTutorial
    {
        Begin = 0,
        Jump1 = 1,
        Jump2 = 2,
        MoveRight = 3,
        MoveRightEnd = 4,
        TurnLeftAtPlatform = 5,
        TurnRightAtPlatform = 6,
        Jump3 = 7,
        TrophyText = 8,
        Complete = 9,
    }

    public enum SynResult
    {
        NotSupport = 0,
        Error = 1,
        ServerIsNew = 2,
        LocalIsNew = 3,
        NotDataInServer = 4,
        HasDataInServer = 5,
        SynOk = 6,
    }
    /// <summary>
    /// Shared by quest slots, achievements and the daily quest; the reset paths set all of them
    /// back to Doing.
    /// </summary>
    public enum enumQuestState
    {
        Doing = 0,
        PreCompete = 1,
        Complete = 2,
    }
}
