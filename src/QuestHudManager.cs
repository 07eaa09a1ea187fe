/*
 * Shows the quest list of the challenge HUD: each child QuestHud row gets a quest description, a
 * completion icon, a text colour and, for quests still in progress, a progress percentage.
 * InitText builds the rows from saved quest state and the design sheets. InitTextComplete builds
 * them from the main character's quest status and animates quests that have just been finished.
 * When every quest in a group is done and more groups remain, it advances the save to the next
 * group, slides the rows out, refills them with the new group's quests and slides them back in.
 * HUD input stays blocked until those animations end.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Sheetquest_design = GameDesign.FileSkyDance_Challenges.Sheetquest_design;
using Sheetquest_type = GameDesign.FileSkyDance_Challenges.Sheetquest_type;

public class QuestHudManager : MonoBehaviour {
	/// <summary>
	/// Values count up from 0 in declaration order, and GetTypeQuest casts a type-sheet row index
	/// straight to this enum, so the order here must match the row order of the quest type sheet.
	/// </summary>
	public enum enumTypeQuest{
		unknow= -1,
		
		land_01=0,
		land_02,
		land_03,
		land_04,
		
		score_01,
		score_02,
		score_03,
		
		jump_01,
		jump_02,
		jump_03,
		jump_04,
		jump_05,
		jump_06,
		
		landtrick_01,
		landtrick_02,
		landtrick_03,
		landtrick_04,
		landtrick_05,
		landtrick_06,
		landtrick_07,
		landtrick_08,
		landtrick_09,
		landtrick_10,
		landtrick_11,
		landtrick_12,
		
		coin_01,
		coin_02,
		coin_03,
		coin_04,
		coin_05,
		coin_06,
		coin_07,
		
		coinspent_01,
		coinspent_02,
		
		chasm_01,
		chasm_02,
		chasm_03,
		
		
		survice_01,
		survice_02,
		
		cloud_01,
		cloud_02,
		cloud_03,
		
		trophy_01,
		trophy_02,
		trophy_03,
		trophy_04,
		trophy_05,
		
		combo_land_jump_01,
		combo_land_jump_02,
		combo_land_jump_03,
		moment_land_jump_01,
		moment_land_jump_02,
		moment_land_jump_03,
		moment_land_jump_04,
		moment_land_jump_05,
		moment_land_jump_06,
		ziczac_01,
		ziczac_02,
		ziczac_03,
		combo_charm_land_01,
		combo_charm_land_02,
		combo_charm_land_03,
		
		land_05,
		land_06,
		
		jump_07,
		
		hit_sandfall_1,
		hit_sandfall_2,
		hit_sandfall_3,
		hit_sandfall_4,
		
		bonus_score_01,
		bonus_score_02
		
	}
	
	/// <summary>
	/// Text colour for finished quests. It is also the target colour of the fade in
	/// PlayEffectCompleteQuest.
	/// </summary>
	public Color completeText;
	public Color notCompelteText;
	
	[HideInInspector]
	public QuestHud[] listQuestHud;
	
	// Use this for initialization
	void Start () {
		InitValue ();
	}
	
	private void InitValue(){
		// GetComponentsInChildren returns rows in hierarchy order, so row i on screen is quest
		// slot i. The public init methods call this again rather than relying on Start having run.
		listQuestHud = this.gameObject.GetComponentsInChildren<QuestHud> ();
	}
	
	public void InitText(){
		InitValue ();
		SaveGame.DataSaveDetail saveGame = SaveGame._this.dataSaveDetail;
		// Each group takes one design record per HUD row. For example, with 3 rows and
		// currentQuestGroup 2, rows read design records 6, 7 and 8.
		int indexBase = saveGame.currentQuestGroup * listQuestHud.Length;
		for (int i = 0; i < listQuestHud.Length; i++){
			Sheetquest_design.PropertyDetail record = GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_design._propertyDetail[indexBase + i];
			enumTypeQuest typeQuest = GetTypeQuest(record.quest_id);
			// The enum value is used directly as the row index into the type sheet, whose
			// description is a format string filled with the design record's target value.
			Sheetquest_type.PropertyDetail recordTypeQuest = GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_type._propertyDetail[(int)typeQuest];
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			stringBuilder.AppendFormat(recordTypeQuest.quest_description, record.value);
			
			// Resets the icon alpha, which PlayEffectCompleteQuest may have left partly
			// transparent.
			listQuestHud[i].iconComplete.color = Color.white;
			if (saveGame.questState[i] == SaveGame.enumQuestState.Doing){
				listQuestHud[i].iconComplete.gameObject.SetActive(false);
				listQuestHud[i].text.color = notCompelteText;
				float percentComplete = GetPercentComplete(typeQuest, record.value);
				// The suffix shows only between 1% and 99.x%. For example, target 50 with 20 done
				// gives 40 and " (40%)", while 0.5% or 100% adds nothing.
				if (percentComplete >= 1.0f && percentComplete < 100f){
					stringBuilder.AppendFormat (" ({0}%)", (int)percentComplete);
				}
			}else if (saveGame.questState[i] == SaveGame.enumQuestState.Complete){
				listQuestHud[i].iconComplete.gameObject.SetActive(true);
				listQuestHud[i].text.color = completeText;
			}
			listQuestHud[i].text.text = stringBuilder.ToString ();
		}
	}
	
	/// <summary>
	/// The icon starts fully transparent and fades to opaque over timeIconAppear. Only after that
	/// wait does the text tween to the complete colour, so the check mark appears before the text
	/// changes.
	/// </summary>
	private IEnumerator PlayEffectCompleteQuest(int index, float timeDelay, float timeIconAppear, float timeTextChangeColor){
		yield return new WaitForSeconds(timeDelay);
		Color colorBase = Color.white; colorBase.a = 0.0f;
		listQuestHud[index].iconComplete.color = colorBase;
		CharacterSoundPlay._this.PlaySoundQuestCheck();
		LeanTween.color(listQuestHud[index].iconComplete.rectTransform, Color.white, timeIconAppear);
		yield return new WaitForSeconds(timeIconAppear);
		LeanTween.colorText(listQuestHud[index].text.rectTransform, completeText, timeTextChangeColor);
	}
	
	
	/// <summary>
	/// The outgoing slide moves rows to +667, staggered 0.1 s apart and fading as they go, then
	/// moves the group icon and label the same way. Everything is then parked at -667, refilled
	/// with the new group's quests, and eased back to x = 0 from the left.
	/// </summary>
	private IEnumerator PlayEffectCompleteAll(float timeDelay){
		yield return new WaitForSeconds(timeDelay);
		
		int targetRight = 667;
		int targetLeft = -667;
		
		for (int i = 0 ; i < listQuestHud.Length; i++){
			LeanTween.alphaCanvas(listQuestHud[i].canvasGroup, 0.0f, 0.5f);
			LeanTween.moveLocalX(listQuestHud[i].gameObject, targetRight, 0.5f).setEase(LeanTweenType.easeInOutQuad);
			yield return new WaitForSeconds(0.1f);
		}

		LeanTween.alphaCanvas(HudManager._this.ChallengeHudCanvasGroupIcon, 0.0f, 0.5f);
		LeanTween.moveLocalX(HudManager._this.ChallengeHudCanvasGroupIcon.gameObject, targetRight, 0.5f).setEase(LeanTweenType.easeInOutQuad);
		
		yield return new WaitForSeconds(0.1f);
		
		LeanTween.alphaCanvas(HudManager._this.ChallengeHudCanvasGroupText, 0.0f, 0.5f);
		LeanTween.moveLocalX(HudManager._this.ChallengeHudCanvasGroupText.gameObject, targetRight, 0.5f).setEase(LeanTweenType.easeInOutQuad);
		
		// This matches the 0.5 s length of the last slide-out tween, so the content swap happens
		// off screen.
		yield return new WaitForSeconds(0.5f);
		
		SaveGame.DataSaveDetail saveGame = SaveGame._this.dataSaveDetail;
		// Computed after the caller's CompleteAllQuest, so currentQuestGroup already points at the
		// next group.
		int indexBase = saveGame.currentQuestGroup * saveGame.questState.Length;
		

		Vector3 currentLocal = HudManager._this.ChallengeHudCanvasGroupIcon.transform.localPosition;
		currentLocal.x = targetLeft;
		HudManager._this.ChallengeHudCanvasGroupIcon.transform.localPosition = currentLocal;
		
		currentLocal = HudManager._this.ChallengeHudCanvasGroupText.transform.localPosition;
		currentLocal.x = targetLeft;
		HudManager._this.ChallengeHudCanvasGroupText.transform.localPosition = currentLocal;
		
		// The new group's rows always start undone, with a hidden icon and no percentage suffix.
		for (int i = 0; i < listQuestHud.Length; i++){
			listQuestHud[i].iconComplete.gameObject.SetActive(false);
			listQuestHud[i].text.color = notCompelteText;
			int index = indexBase + i;
			Sheetquest_design.PropertyDetail record = GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_design._propertyDetail[index];
			enumTypeQuest typeQuest = GetTypeQuest(record.quest_id);
			Sheetquest_type.PropertyDetail recordTypeQuest = GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_type._propertyDetail[(int)typeQuest];
			
			
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(); 
			stringBuilder.AppendFormat (recordTypeQuest.quest_description, record.value);
			listQuestHud[i].text.text =  stringBuilder.ToString();
			
			currentLocal = listQuestHud[i].gameObject.transform.localPosition;
			currentLocal.x = targetLeft;
			listQuestHud[i].gameObject.transform.localPosition = currentLocal;
		}
		
		// The multiplier is reconfigured before its label is refreshed, so the label shows the new
		// group's value.
		SaveGame._this.ConfigCurrentMultiScore();
		HudManager._this.ChallengeHudScoreMulti.text = SaveGame._this.GetNextMultiScore().ToString();
		HudManager._this.ChallengeHudGroupQuestLevel.text = (SaveGame._this.dataSaveDetail.currentQuestGroup + 1).ToString();

		
		CharacterSoundPlay._this.PlaySoundNewChallenge();
		
		for (int i = 0 ; i < listQuestHud.Length; i++){
			LeanTween.alphaCanvas(listQuestHud[i].canvasGroup, 1.0f, 1.0f);
			LeanTween.moveLocalX(listQuestHud[i].gameObject, 0 , 1f).setEase(LeanTweenType.easeOutBack);
			yield return new WaitForSeconds(0.1f);
		}
		
		LeanTween.alphaCanvas(HudManager._this.ChallengeHudCanvasGroupIcon, 1.0f, 1.0f);
		LeanTween.moveLocalX(HudManager._this.ChallengeHudCanvasGroupIcon.gameObject, 0 , 1f).setEase(LeanTweenType.easeOutBack);
		
		yield return new WaitForSeconds(0.1f);
		
		LeanTween.alphaCanvas(HudManager._this.ChallengeHudCanvasGroupText, 1.0f, 1.0f);
		LeanTween.moveLocalX(HudManager._this.ChallengeHudCanvasGroupText.gameObject, 0 , 1f).setEase(LeanTweenType.easeOutBack);
		yield return new WaitForSeconds(0.5f);
		
		// Input stays blocked from InitTextComplete until the slide-in has settled.
		HudManager._this._canvasGroupChallengeHud.interactable = true;
	}
	
	/// <summary>
	/// Restores input once the staggered per-quest effects have had time to play.
	/// </summary>
	private IEnumerator ActiveWhenEffectComplete(float timeDelay){
		yield return new WaitForSeconds(timeDelay);
		HudManager._this._canvasGroupChallengeHud.interactable = true;
	}
	
	public void InitTextComplete(){

		// These labels are filled before any roll-over. If the group completes,
		// PlayEffectCompleteAll refreshes them again after CompleteAllQuest.
		HudManager._this.ChallengeHudScoreMulti.text = SaveGame._this.GetNextMultiScore().ToString();
		HudManager._this.ChallengeHudGroupQuestLevel.text = (SaveGame._this.dataSaveDetail.currentQuestGroup + 1).ToString();

		InitValue ();
		bool isCompleteState = false;
		MainCharacter.varQuestStatus[] listQuestStatus = MainCharacter._this.listQuestStatus;
		float timeDelayPlayEffect = 0.5f;
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		// Rows are indexed by the status array, so listQuestHud must have at least as many rows as
		// listQuestStatus has entries.
		for (int i = 0; i < listQuestStatus.Length; i++){
			stringBuilder = new System.Text.StringBuilder();
			stringBuilder.Append(listQuestStatus[i].Text);
			
			listQuestHud[i].iconComplete.color = Color.white;
			if (listQuestStatus[i].state == SaveGame.enumQuestState.Doing){
				listQuestHud[i].iconComplete.gameObject.SetActive(false);
				listQuestHud[i].text.color = notCompelteText;
				float percentComplete = listQuestStatus[i].PercentComplete;
				if (percentComplete >= 1.0f && percentComplete < 100f){
					stringBuilder.AppendFormat (" ({0}%)", (int)listQuestStatus[i].PercentComplete);
				}
			}else if (listQuestStatus[i].state == SaveGame.enumQuestState.PreCompete){
				isCompleteState = true;
				listQuestHud[i].iconComplete.gameObject.SetActive(true);
				Color colorBase = Color.white; colorBase.a = 0.0f;
				listQuestHud[i].iconComplete.color = colorBase;
				listQuestHud[i].text.color = notCompelteText;
				// The coroutine runs on HudManager, so its lifetime follows that behaviour rather
				// than this one.
				HudManager._this.StartCoroutine(PlayEffectCompleteQuest(i, timeDelayPlayEffect , 0.25f, 0.25f));
				timeDelayPlayEffect += 0.5f;
			}else if (listQuestStatus[i].state == SaveGame.enumQuestState.Complete){
				listQuestHud[i].iconComplete.gameObject.SetActive(true);
				listQuestHud[i].text.color = completeText;
			}
			listQuestHud[i].text.text = stringBuilder.ToString ();
		}
		
		// Input is only touched when at least one quest is newly finished. Otherwise the canvas
		// group keeps its current interactable state.
		if (isCompleteState){
			
			HudManager._this._canvasGroupChallengeHud.interactable = false;
			
			// The final group never rolls over. It only waits out the effects and then unblocks
			// input.
			if (!SaveGame._this.IsOnLastQuestGroup()){
				bool isCompletely = true;
				// PreCompete and Complete both count as done; any Doing entry stops the
				// roll-over.
				for (int i = 0; i < listQuestStatus.Length; i++){
					if (listQuestStatus[i].state == SaveGame.enumQuestState.Doing){
						isCompletely = false;
					}
				}
				
				// CompleteAllQuest runs before the coroutine starts, and the coroutine's first
				// wait is the full stagger delay, so the new group's text is built only after
				// every per-quest effect has started.
				if (isCompletely){
					SaveGame._this.CompleteAllQuest();
					
					HudManager._this.StartCoroutine(PlayEffectCompleteAll(timeDelayPlayEffect));
				}else{
					HudManager._this.StartCoroutine(ActiveWhenEffectComplete(timeDelayPlayEffect ));
				}
			}else{
				HudManager._this.StartCoroutine(ActiveWhenEffectComplete(timeDelayPlayEffect ));
			}
		}
	}
	
	public static Sheetquest_type.PropertyDetail GetQuestTypeDetail(string design){
		enumTypeQuest typeQuest = GetTypeQuest(design);
		return GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_type._propertyDetail[(int)typeQuest];
	}
	
	/// <summary>
	/// Searches the type sheet linearly by quest_id and returns the matching row's position as the
	/// enum. It returns unknow (-1) when no row matches.
	/// </summary>
	public static enumTypeQuest GetTypeQuest(string design){
		for (int i = 0 ; i < GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_type.totalData ; i++){
			if (design.Equals(GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_type._propertyDetail[i].quest_id)){
				return (enumTypeQuest)i;
			}
		}
		
		return enumTypeQuest.unknow;
	}
	
	/// <summary>
	/// Returns progress on a 0 to 100 scale. InverseLerp clamps the ratio to 0 to 1, so
	/// overshooting a target still reads 100. Quest types with no case here return 0, and InitText
	/// then shows no percentage for them.
	/// </summary>
	public static float GetPercentComplete(enumTypeQuest typeQuest, float valueComplete){
		SaveGame.DataSaveDetail saveGame = SaveGame._this.dataSaveDetail;
		float ratio = 0; 
		switch(typeQuest){
		case enumTypeQuest.land_02:
			ratio = Mathf.InverseLerp(0f, valueComplete, (float)saveGame.countPerfectLanding);
			break;
			
		case enumTypeQuest.score_02:
			ratio = Mathf.InverseLerp(0f, valueComplete, System.Convert.ToSingle(saveGame.totalScorePoint) );
			break;
		case enumTypeQuest.score_03:
			// This type measures against SaveGame's own running total instead of a stored counter.
			ratio = Mathf.InverseLerp(0f, valueComplete, System.Convert.ToSingle(SaveGame._this.GetCurrentQuest15MinScoreTotalScore()) );
			break;
		case enumTypeQuest.jump_02:
			ratio = Mathf.InverseLerp(0f, valueComplete, (float)saveGame.countPerfectJump);
			break;
		case enumTypeQuest.landtrick_05:
			ratio = Mathf.InverseLerp(0f, valueComplete, (float)saveGame.countLandingWhileDrivingLeft);
			break;
		case enumTypeQuest.landtrick_06:
			ratio = Mathf.InverseLerp(0f, valueComplete, (float)saveGame.countLandingWhileDrivingRight);
			break;
		case enumTypeQuest.landtrick_11:
			ratio = Mathf.InverseLerp(0f, valueComplete, (float)saveGame.countPerfectLandingWhileDrivingLeft);
			break;
		case enumTypeQuest.landtrick_12:
			ratio = Mathf.InverseLerp(0f, valueComplete, (float)saveGame.countPerfectLandingWhileDrivingRight);
			break;
		
		case enumTypeQuest.coin_02:
			ratio = Mathf.InverseLerp(0f, valueComplete, System.Convert.ToSingle(saveGame.totalCoinCollect) );
			break;
		case enumTypeQuest.coin_04:
			ratio = Mathf.InverseLerp(0f, valueComplete, System.Convert.ToSingle(saveGame.totalCoinCollectWhileJumping) );
			break;
		case enumTypeQuest.coin_07:
			ratio = Mathf.InverseLerp(0f, valueComplete, (float)saveGame.countPerfectGrinds);
			break;
		case enumTypeQuest.coinspent_02:
			// Owned characters and the one currently selected both count toward this quest.
			int countBoughtOrSelectCharacter = 0;
			for (int i = 0; i < saveGame.listCharacterShop.Count; i++){
				if (saveGame.listCharacterShop[i].state == SaveGame.CharacterShop.enumCharacterShopState.bough 
				    || saveGame.listCharacterShop[i].state == SaveGame.CharacterShop.enumCharacterShopState.chossing
				    ){
					countBoughtOrSelectCharacter++;
				}
			}
			ratio = Mathf.InverseLerp(0f, valueComplete, (float)countBoughtOrSelectCharacter);
			break;

		case enumTypeQuest.chasm_03:
			ratio = Mathf.InverseLerp(0f, valueComplete, (float)saveGame.countDiveAcrossChasm);
			break;
	
		case enumTypeQuest.trophy_03:
			ratio = Mathf.InverseLerp(0f, valueComplete, (float)saveGame.countTrophyTake);
			break;
		case enumTypeQuest.trophy_05:
			ratio = Mathf.InverseLerp(0f, valueComplete, (float)saveGame.countTrophyTakeAtNight);
			break;
		case enumTypeQuest.combo_land_jump_03:
			ratio = Mathf.InverseLerp(0f, valueComplete, (float)saveGame.countComboJumpAfterLanding);
			break;
		case enumTypeQuest.moment_land_jump_03:
			ratio = Mathf.InverseLerp(0f, valueComplete, (float)saveGame.countMomentLandJump);
			break;
		case enumTypeQuest.moment_land_jump_06:
			ratio = Mathf.InverseLerp(0f, valueComplete, (float)saveGame.countPerfectMomentLandJump);
			break;
		case enumTypeQuest.combo_charm_land_03:
			ratio = Mathf.InverseLerp(0f, valueComplete, (float)saveGame.countComboCharmLand);
			break;
		case enumTypeQuest.hit_sandfall_2:
			ratio = Mathf.InverseLerp(0f, valueComplete, (float)saveGame.countHitSandFall);
			break;
		case enumTypeQuest.hit_sandfall_4:
			ratio = Mathf.InverseLerp(0f, valueComplete, (float)saveGame.countHitSandFallOnAir);
			break;
		case enumTypeQuest.ziczac_03:
			ratio = Mathf.InverseLerp(0f, valueComplete, (float)saveGame.countZicZac);
			break;
		
		case enumTypeQuest.bonus_score_01:
			ratio = Mathf.InverseLerp(0f, valueComplete, System.Convert.ToSingle(saveGame.bonusScorePoint) );
			break;
		}
		
		// For example, valueComplete 200 and a counter of 50 give InverseLerp 0.25, which returns
		// 25.
		return ratio * 100.0f;
	}
}
