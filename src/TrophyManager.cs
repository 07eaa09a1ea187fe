/*
 * Spawns trophies from a fixed pool and picks each trophy's character by weighted random among
 * characters with stock left. Init must run once before ReSpawn, AddTrophy or Destroy, because it
 * builds the pool, the stock array and the HUD slots. ReSpawn recomputes stock from design and
 * save data, AddTrophy takes one unit of stock, and Destroy returns uncollected ones. Pickups
 * reported through OnTakeTrophy are only queued; notices play one at a time when
 * CheckCollectTroplyInstance runs or a previous notice ends.
 */
using UnityEngine;
using System.Collections;
using Obrenex.Util;
using System;
using System.Collections.Generic;

public class TrophyManager : MonoBehaviour {

    public static TrophyManager _this;

    public Trophy TrophyObject;
    public MeshFilter Trophy3dObject;
    public List<Mesh> ListMeshTrophy;
    private Trophy[] ListTrophy;

    /// <summary>
    /// Holds one entry per mesh in ListMeshTrophy, and entry i matches character i in the design
    /// sheet and in the save data.
    /// </summary>
    public TrophyStock[] trophyStock;

    [Range(0,100)]
    public int PercentSpawnTrophy = 50;

    public int PoolTrophy = 10;

    public int DefaultValueRandom = 10;
    public int BonusValueRandom = 5;

    public bool ShowDebug = true;


    [Serializable]
    public class TrophyStock {
        /// <summary>
        /// Index is the entry's own position, so entries copied into AddTrophy's temporary list map
        /// back to it. ValueRandom is the weight from the last AddTrophy.
        /// </summary>
        [HideInInspector]
        public int Index;
        public int Stock;

        [HideInInspector]
        public int ValueRandom;
    }

    //////////// TROPHY HUD ////////////
    struct varTrophyHud {
        public int CharacterIndex;
        public int State;
    }
    /// <summary>
    /// Holds three notice slots, where State 0 is free, 1 is waiting and 2 is playing.
    /// </summary>
    varTrophyHud[] ListTrophyHud;
    /// <summary>
    /// Stays non-null while a notice plays, which keeps notices to one at a time.
    /// </summary>
    Coroutine TrophyHudEffectCoroutine;
    ////////////////////////////////////


    void Awake() {
        _this = this;
    }

    public void Init() {
        Transform trans = transform;

        ListTrophy = new Trophy[PoolTrophy];
        for (int i = 0; i < ListTrophy.Length; i++) {
            Trophy newTrophy = Instantiate<Trophy>(TrophyObject);
            newTrophy.transform.parent = trans;

            ListTrophy[i] = newTrophy;
            ListTrophy[i].gameObject.SetActive(false);
        }

        trophyStock = new TrophyStock[ListMeshTrophy.Count];
        for (int i = 0; i < trophyStock.Length; i++) {
            trophyStock[i] = new TrophyStock();
        }

        ListTrophyHud = new varTrophyHud[3];
        ResetTrophyHud();
    }

    public void ReSpawn() {
        for (int i = 0; i < ListTrophy.Length; i++) {
            ListTrophy[i].gameObject.SetActive(false);
        }


        for (int i = 0; i < trophyStock.Length; i++) {
            trophyStock[i].Index = i;
            GameDesign.FileDesign.SheetCharacter.PropertyDetail characterDesign = GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[i];

            // Stock is the number of trophies still needed, never below 0. For example, trophyBuy
            // 5 with 3 collected gives 2, and with 7 collected gives 0. A character with trophyBuy
            // of 0 or less never gets trophies.
            if (characterDesign.trophyBuy > 0) {
                int stockETrophy = characterDesign.trophyBuy - SaveGame._this.dataSaveDetail.listCharacterShop[i].currentTrophy;

                if(stockETrophy < 0) {
                    stockETrophy = 0;
                }

                trophyStock[i].Stock = stockETrophy;
            } else {
                trophyStock[i].Stock = 0;
            }
        }

        ResetTrophyHud();
    }

    public void AddTrophy(Vector3 position, int segmentIndex) {
        // The int overload of Random.Range excludes its maximum, so rand is 1 to 99.
        // PercentSpawnTrophy 50 gives a 50 in 99 chance, 0 never spawns and 100 always does. Until
        // the tutorial is complete, a spawn is always attempted.
        int rand = UnityEngine.Random.Range(1, 100);
        if(rand <= PercentSpawnTrophy || SaveGame._this.dataSaveDetail.StateTutorial != SaveGame.StateTutorial.Complete) {
            Trophy trophy = null;
        
            // Takes the first inactive pooled trophy; if all are active, nothing spawns and no
            // stock is used.
            for (int i = 0; i < ListTrophy.Length; i++) {
                if (!ListTrophy[i].gameObject.activeSelf) {
                    trophy = ListTrophy[i];
                    break;
                }
            }

            if (trophy != null) {
                int valueMaxRandom = 0;
                List<TrophyStock> tempTrophyStock = new List<TrophyStock>();
                // Each character with stock weighs DefaultValueRandom plus BonusValueRandom per
                // trophy already collected, so characters with more collected trophies come up
                // more often.
                for (int i = 0; i < trophyStock.Length; i++) {
                    if (trophyStock[i].Stock > 0) {
                        trophyStock[i].ValueRandom = DefaultValueRandom;
                        trophyStock[i].ValueRandom += SaveGame._this.dataSaveDetail.listCharacterShop[trophyStock[i].Index].currentTrophy * BonusValueRandom;

                        valueMaxRandom += trophyStock[i].ValueRandom;
                        tempTrophyStock.Add(trophyStock[i]);
                    }
                }

                if (valueMaxRandom > 0) {
                    if (ShowDebug) {
                        for (int i = 0; i < tempTrophyStock.Count; i++) {
                            UnityEngine.Debug.Log("index : " + tempTrophyStock[i].Index + " has valueRandom = " + tempTrophyStock[i].ValueRandom);
                        }
                    }

                    // This is a roulette pick. With weights 10 and 20, value is 1 to 30; 1 to 10
                    // picks the first and 11 to 30 picks the second. If no character has stock,
                    // the total is 0 and nothing spawns.
                    int value = UnityEngine.Random.Range(1, valueMaxRandom + 1);
                    int valueCurrent = 0;

                    for (int i = 0; i < tempTrophyStock.Count; i++) {
                        valueCurrent += tempTrophyStock[i].ValueRandom;

                        if (value <= valueCurrent) {
                            // Stock is taken at spawn, so a trophy on the field counts against
                            // stock until Destroy returns it.
                            trophyStock[tempTrophyStock[i].Index].Stock--;
                            trophy.Init(tempTrophyStock[i].Index, position, segmentIndex);
                            trophy.gameObject.SetActive(true);
                            break;
                        }
                    }
                }
                tempTrophyStock.Clear();
            }
        }
    }

    /// <summary>
    /// Matches the segmentIndex stored by Trophy.Init. Taken trophies are already inactive, so
    /// activeSelf filters them out.
    /// </summary>
    public void Destroy(int segmentIndex) {
        for (int i = 0; i < ListTrophy.Length; i++) {
            if (ListTrophy[i].gameObject.activeSelf && ListTrophy[i].SegmentIndex == segmentIndex && ListTrophy[i].State != 1) {

                // Trophies that were never collected go back into stock, so they can spawn again.
                // One flying to the character is being collected and finishes its flight.
                trophyStock[ListTrophy[i].CharacterIndex].Stock++;

                ListTrophy[i].gameObject.SetActive(false);
            }
        }
    }






    /// <summary>
    /// Frees every slot, stops a running notice and hides the count panel.
    /// </summary>
    private void ResetTrophyHud() {
        for (int i = 0; i < ListTrophyHud.Length; i++) {
            ListTrophyHud[i].State = 0;
        }
        if (TrophyHudEffectCoroutine != null) {
            StopCoroutine(TrophyHudEffectCoroutine);
        }
        TrophyHudEffectCoroutine = null;
        HudManager._this.TrophyHud.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays at most one message at a time. No message shows while the daily quest is Doing.
    /// </summary>
    private void CheckAndPlayEffectTrophyHud() {

        if (SaveGame._this.dataSaveDetail.dailyQuest.QuestState == SaveGame.enumQuestState.Doing)
            return;

        // Picks the lowest-index waiting slot, which is not always the oldest, since OnTakeTrophy
        // fills the lowest free slot. When the quest check returns early, waiting notices stay
        // queued for a later call.
        if (TrophyHudEffectCoroutine == null) {
            for (int i = 0; i < ListTrophyHud.Length; i++) {
                if (ListTrophyHud[i].State == 1) {
                    ListTrophyHud[i].State = 2;
                    TrophyHudEffectCoroutine = StartCoroutine(PlayEffectTrophyHud(i));
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns null when no notice is playing.
    /// </summary>
    public Coroutine GetCoroutineEffectTrophy() {
        return TrophyHudEffectCoroutine;
    }

    public void CheckCollectTroplyInstance() {
        CheckAndPlayEffectTrophyHud();
    }

    IEnumerator PlayEffectTrophyHud(int i) {

        int characterIndex = ListTrophyHud[i].CharacterIndex;

        Trophy3dObject.mesh = ListMeshTrophy[characterIndex];

        HudManager._this.TrophyHud.gameObject.SetActive(true);
        HudManager._this.TrophyHud.alpha = 0.0f;
        Vector3 currentPosition = HudManager._this.TrophyHud.transform.localPosition;
        currentPosition.y = 200.0f;
        HudManager._this.TrophyHud.transform.localPosition = currentPosition;

        GameDesign.FileDesign.SheetCharacter.PropertyDetail designRecord = GameDesign.Instance._FileDesign._SheetCharacter._propertyDetail[characterIndex];

        // The count is read when the notice plays, not at pickup, so two queued notices for one
        // character both show the latest count.
        HudManager._this.TrophyHudCountText.text = string.Format("{0}/{1}", SaveGame._this.dataSaveDetail.listCharacterShop[characterIndex].currentTrophy, designRecord.trophyBuy);

        // The panel fades in and slides from y 200 to 0 over 0.5 s, with the sound at 0.25 s. It
        // holds for 2 s, then slides out over 0.5 s, for 3.25 s in total.
        LeanTween.alphaCanvas(HudManager._this.TrophyHud, 1.0f, 0.5f);

        LeanTween.moveLocalY(HudManager._this.TrophyHud.gameObject, 0, 0.5f).setEase(LeanTweenType.easeInQuad);
        yield return new WaitForSeconds(0.25f);
        CharacterSoundPlay._this.PlaySoundQuestComplete();

        yield return new WaitForSeconds(2.0f);

        LeanTween.alphaCanvas(HudManager._this.TrophyHud, 0.0f, 0.5f);

        LeanTween.moveLocalY(HudManager._this.TrophyHud.gameObject, 200.0f, 0.5f).setEase(LeanTweenType.easeInQuad);

        yield return new WaitForSeconds(0.5f);

        HudManager._this.TrophyHud.gameObject.SetActive(false);

        // The unlock notice follows only when save data marks the character as bough, and it adds
        // 2.5 s.
        if (SaveGame._this.dataSaveDetail.listCharacterShop[ListTrophyHud[i].CharacterIndex].state == SaveGame.CharacterShop.enumCharacterShopState.bough) {
            HudManager._this.TrophyHudCompleteText.text = string.Format("{0} is Unlocked!", designRecord.name);

            HudManager._this.TrophyHudComplete.gameObject.SetActive(true);
            HudManager._this.TrophyHudComplete.alpha = 0.0f;
            currentPosition = HudManager._this.TrophyHudComplete.transform.localPosition;
            currentPosition.y = 200.0f;
            HudManager._this.TrophyHudComplete.transform.localPosition = currentPosition;

            LeanTween.alphaCanvas(HudManager._this.TrophyHudComplete, 1.0f, 0.5f);

            LeanTween.moveLocalY(HudManager._this.TrophyHudComplete.gameObject, 0, 0.5f).setEase(LeanTweenType.easeInQuad);

            yield return new WaitForSeconds(0.5f);

            CharacterSoundPlay._this.PlaySoundQuestComplete();

            yield return new WaitForSeconds(1.0f);

            LeanTween.alphaCanvas(HudManager._this.TrophyHudComplete, 0.0f, 0.5f);

            LeanTween.moveLocalY(HudManager._this.TrophyHudComplete.gameObject, 200.0f, 0.5f).setEase(LeanTweenType.easeInQuad);

            yield return new WaitForSeconds(0.5f);

            HudManager._this.TrophyHudComplete.gameObject.SetActive(false);
            ListTrophyHud[i].State = 0;
            TrophyHudEffectCoroutine = null;
            // After the unlock notice, show the next pending one
            CheckAndPlayEffectTrophyHud();

        } else {
            ListTrophyHud[i].State = 0;
            TrophyHudEffectCoroutine = null;
            // Show the next pending one
            CheckAndPlayEffectTrophyHud();
        }
    }

    /// <summary>
    /// The character and save data update at once, and the notice goes into the first free slot.
    /// With all three slots taken the notice is dropped, but the trophy still counts.
    /// </summary>
    public void OnTakeTrophy(int characterIndex) {
        MainCharacter._this.OnTakeTrophy();

        SaveGame._this.AddTrophyStock(characterIndex);

        for (int i = 0; i < ListTrophyHud.Length; i++) {
            if (ListTrophyHud[i].State == 0) {
                ListTrophyHud[i].CharacterIndex = characterIndex;
                ListTrophyHud[i].State = 1;
                break;
            }
        }
    }
}
