/*
 * Tracks the daily distance quest held in SaveGame. ConfigValue, also run by the constructor,
 * rolls the saved quest forward once its reset time has passed. It then loads the target distance
 * for the current group and day from the game design table. UpdateDistance fills the HUD bar and,
 * when the target is reached, moves the saved state from Doing to PreCompete and slides the HUD
 * away. OnGetRewardComplete later moves PreCompete to Complete. Progress counts only outside intro
 * mode, after the tutorial is complete and while the saved state is Doing.
 */
using UnityEngine;
using System;

public class DailyQuest {
	private double currentMaxDistance;
	private double currentDistance;
	private float currentPercentComplete;
	private bool doingDailyQuest;
	public bool DoingDailyQuest{
		get{ return doingDailyQuest;}
	}
	public DailyQuest(){
		doingDailyQuest = false;
		ConfigValue ();
	}
	public void ConfigValue(){
		// Nothing here sets doingDailyQuest back to false, so once set it stays true for this
		// object.
		if (!HudManager._this.IsIntroMode) {
			if (SaveGame._this.dataSaveDetail.StateTutorial == SaveGame.StateTutorial.Complete) {
				doingDailyQuest = true;
			}
		}
		currentDistance = 0;
		SaveGame.DailyQuest currentDailyQuest = SaveGame._this.dataSaveDetail.dailyQuest;
		DateTime currentTimeToCheck = DateTime.Now;
		// Before the reset time, the saved index and group are used unchanged.
		if (currentTimeToCheck > currentDailyQuest.TimeToReset) {
			if (currentDailyQuest.QuestState == SaveGame.enumQuestState.Complete) {
				currentDailyQuest.QuestState = SaveGame.enumQuestState.Doing;
				TimeSpan currentTimeDifference = currentTimeToCheck - currentDailyQuest.TimeToReset;
				// A completed quest checked no more than a day after its reset time moves on to
				// the next day. A longer gap restarts at day index 0; for example, 30 hours past
				// reset gives TotalDays 1.25 and index 0.
				if (currentTimeDifference.TotalDays > 1) {
					currentDailyQuest.CurrentIndex = 0;
				} else {
					currentDailyQuest.CurrentIndex++;
					// The day index caps at 4, the fifth day. Going past it keeps index 4 and
					// moves the group up, capped at 2; for example, completing index 4 in group 0
					// leaves index 4 in group 1.
					if (currentDailyQuest.CurrentIndex > 4) {
						currentDailyQuest.CurrentIndex = 4;
						currentDailyQuest.CurrentGroup++;
						if (currentDailyQuest.CurrentGroup > 2) {
							currentDailyQuest.CurrentGroup = 2;
						} else {
							UnityAnalyticsObrenexHelper.AnalyticUserInDailyQuestGroup (currentDailyQuest.CurrentGroup);
						}
					}
				}
			} else {
				// A quest that was not completed before its reset restarts at day index 0 of the
				// same group.
				currentDailyQuest.QuestState = SaveGame.enumQuestState.Doing;
				currentDailyQuest.CurrentIndex = 0;
			}
			// The reset time is advanced and saved at once, so this roll-forward happens only once
			// per period.
			currentDailyQuest.SetNextTimeReset ();
			SaveGame._this.DataSave ();
		}
		GameDesign.FileSkyDance_DailyQuest.SheetDaily_Quest.PropertyDetail propertyDetail = 
			GameDesign.Instance._FileSkyDance_DailyQuest._SheetDaily_Quest._propertyDetail [currentDailyQuest.CurrentGroup];
		switch (currentDailyQuest.CurrentIndex) {
		case 0:
			currentMaxDistance = propertyDetail.day_1;
			break;
		case 1:
			currentMaxDistance = propertyDetail.day_2;
			break;
		case 2:
			currentMaxDistance = propertyDetail.day_3;
			break;
		case 3:
			currentMaxDistance = propertyDetail.day_4;
			break;
		case 4:
			currentMaxDistance = propertyDetail.day_5;
			break;
		}
		currentPercentComplete = 0;
		Debug.Log ("currentDistance = "+currentDistance + " currentMaxDistance = " + currentMaxDistance);
	}
	public void UpdateDistance(double newDistance){
		if (HudManager._this.IsIntroMode) {
			return;
		}
		if (SaveGame._this.dataSaveDetail.StateTutorial != SaveGame.StateTutorial.Complete) {
			return;
		}
		if (SaveGame._this.dataSaveDetail.dailyQuest.QuestState != SaveGame.enumQuestState.Doing) {
			return;
		}
		if (!doingDailyQuest) {
			return;
		}
		currentDistance = newDistance;
		// InverseLerp clamps the progress to 0..1; 750 of a 1000 target gives 0.75.
		currentPercentComplete = Mathf.InverseLerp (0, Convert.ToSingle(currentMaxDistance), Convert.ToSingle(currentDistance));
		HudManager._this.DailyQuestGamePlayImage.fillAmount = currentPercentComplete;
		if (currentPercentComplete >= 1.0f && SaveGame._this.dataSaveDetail.dailyQuest.QuestState == SaveGame.enumQuestState.Doing) {
			HudManager._this.IsEffectDoing = true;
			// Once the state leaves Doing, later calls return at the state check, so completion
			// fires once.
			SaveGame._this.dataSaveDetail.dailyQuest.QuestState = SaveGame.enumQuestState.PreCompete;
			RunOutHudDailyQuest ();
		}
	}
	public void RunOutHudDailyQuest(){
		MainCharacter._this.StartCoroutine (OffHudDailyQuest ());
	}
	System.Collections.IEnumerator OffHudDailyQuest(){		
		// The HUD fades and slides up 200 over 0.5 s, then snaps back to y 0 while hidden, so its
		// next showing starts in place.
		LeanTween.alphaCanvas (HudManager._this.DailyQuestGamePlayHud, 0, 0.5f).setEase (LeanTweenType.easeInOutQuad);
		LeanTween.moveLocalY (HudManager._this.DailyQuestGamePlayHud.gameObject, 200, 0.5f).setEase (LeanTweenType.easeInOutQuad);
		yield return new WaitForSeconds (0.5f);
		Vector3 baseLocation = HudManager._this.DailyQuestGamePlayHud.transform.localPosition;
		baseLocation.y = 0;
		HudManager._this.DailyQuestGamePlayHud.transform.localPosition = baseLocation;
		HudManager._this.DailyQuestGamePlayHud.gameObject.SetActive (false);
		// The reward is shown only if the state is still PreCompete when the slide ends.
		if (MainCharacter._this.dailyQuest.CheckGetReward ()) {
			HudManager._this.DailyRewardUnlocked ();
		}
	}
	public double GetCurrentMaxDistance ()
	{
		return currentMaxDistance;
	}
	public bool CheckGetReward(){
		if (SaveGame._this.dataSaveDetail.dailyQuest.QuestState == SaveGame.enumQuestState.PreCompete) {
			return true;
		} else {
			return false;
		}
	}
	public void OnGetRewardComplete(){
		SaveGame.DailyQuest currentDailyQuest = SaveGame._this.dataSaveDetail.dailyQuest;
		// Only PreCompete moves to Complete, so repeated calls report the analytics event once.
		if (currentDailyQuest.QuestState == SaveGame.enumQuestState.PreCompete) {
			SaveGame._this.dataSaveDetail.dailyQuest.QuestState = SaveGame.enumQuestState.Complete;
			UnityAnalyticsObrenexHelper.AnalyticUserCompleteDailyQuest ();
        }
	}
}
