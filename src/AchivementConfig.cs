/*
 * Maps achievement design rows to achievement kinds and pushes progress to the Google game
 * service. GetTypeAchivement finds the row whose quest_id equals a design string and uses that
 * row's position as the enum value, so the sheet order must match enumTypeAchivement.
 * CompleteAchivement reports one achievement at full progress, while ReportAchivement walks every
 * unfinished achievement, turns the saved stats into a percentage and reports it. Both do nothing
 * unless the service says the player is signed in, and both set the saved quest state to Complete
 * inside the report callback.
 */
using UnityEngine;

public class AchivementConfig : MonoBehaviour {
	/// <summary>
	/// Set by Awake, so it is null until an instance has awoken.
	/// </summary>
	public static AchivementConfig _this;
	void Awake()
	{
		_this = this;
	}
	public enum enumTypeAchivement
	{
		/// <summary>
		/// Returned by GetTypeAchivement when no row matches; ReportAchivement's switch has no case
		/// for it, so such an achievement keeps a progress of 0 and is not reported.
		/// </summary>
		unknow = -1,
		time_01 = 0,
		score_01 = 1,
		score_02 = 2,
		jump_01 = 3,
		land_01 = 4,
		coin_01 = 5,
		trophy_01 = 6
	}
	public static GameDesign.FileSkyDance_Challenges.Sheetquest_achievement_type.PropertyDetail GetAchivementTypeDetail(string design)
	{
		enumTypeAchivement type = GetTypeAchivement(design);
		// The enum value is used directly as the row index, which lines up only because
		// GetTypeAchivement derived it from that same index.
		return GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_achievement_type._propertyDetail[(int)type];
	}
	public static enumTypeAchivement GetTypeAchivement(string design)
	{
		int count = GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_achievement_type.totalData;
		for(int i = 0; i < count; i++)
		{
			if(design.Equals(GameDesign.Instance._FileSkyDance_Challenges._Sheetquest_achievement_type._propertyDetail[i].quest_id))
			{
				// The first matching row wins; a duplicate quest_id later in the sheet is never
				// reached.
				return (enumTypeAchivement)i;
			}
		}
		return enumTypeAchivement.unknow;
	}

	public void CompleteAchivement(int index)
	{
		bool isAuthenticated = false;
		if(Obrenex.Unity.GoogleService._this.IsAuthenticated())
			isAuthenticated = true;
		if(isAuthenticated)
		{
			GameDesign.FileSkyDance_Challenges.Sheetachievements.PropertyDetail data = GameDesign.Instance._FileSkyDance_Challenges._Sheetachievements._propertyDetail[index];
			// Marked PreCompete before the network call, so if the callback never runs the quest
			// still passes ReportAchivement's Doing/PreCompete filter on a later pass.
			SaveGame._this.dataSaveDetail.listAchivementDetail[index].state = SaveGame.enumQuestState.PreCompete;
			UnityAnalyticsObrenexHelper.AnalyticUserCompleteAchievementQuest(data.quest_ios_id);
			// The callback's complete flag is not checked; any callback marks the quest Complete.
			Obrenex.Unity.GoogleService._this.ReportAchivement(data.quest_android_id,100,(complete)=>{
				SaveGame._this.dataSaveDetail.listAchivementDetail[index].state = SaveGame.enumQuestState.Complete;
			});
		}
	}

	public void ReportAchivement()
	{
		bool isAuthenticated = false;
		if(Obrenex.Unity.GoogleService._this.IsAuthenticated())
			isAuthenticated = true;
		if(isAuthenticated)
		{
			SaveGame.DataSaveDetail data = SaveGame._this.dataSaveDetail;
			int count = GameDesign.Instance._FileSkyDance_Challenges._Sheetachievements.totalData;

			for(int i = 0; i < count; i++)
			{
				//Set comepleted achivement
				if(data.listAchivementDetail[i].state == SaveGame.enumQuestState.Doing || data.listAchivementDetail[i].state == SaveGame.enumQuestState.PreCompete)
				{
					GameDesign.FileSkyDance_Challenges.Sheetachievements.PropertyDetail designData = GameDesign.Instance._FileSkyDance_Challenges._Sheetachievements._propertyDetail[i];
					// The kind comes from the row's quest_ios_type text, while the report below
					// goes to quest_android_id.
					AchivementConfig.enumTypeAchivement type = GetTypeAchivement(designData.quest_ios_type);
					float percentComplete = 0f;
					switch(type)
					{
					case enumTypeAchivement.time_01:
						// The design value is in hours and the played-seconds stat in seconds, so the
						// design value is multiplied by 3600.
						percentComplete = Mathf.InverseLerp(0f,designData.quest_ios_value*3600f,data.achivementSecondPlay);
						break;
					case enumTypeAchivement.score_01:
						percentComplete = Mathf.InverseLerp(0f,designData.quest_ios_value,(float)data.highScore);
						break;
					case enumTypeAchivement.score_02:
						percentComplete = Mathf.InverseLerp(0f,designData.quest_ios_value,(float)data.achivementScorePointOnAir);
						break;
					case enumTypeAchivement.jump_01:
						percentComplete = Mathf.InverseLerp(0f,designData.quest_ios_value,data.achivementCountPerfectJump);
						break;
					case enumTypeAchivement.land_01:
						percentComplete = Mathf.InverseLerp(0f,designData.quest_ios_value,data.achivementCountPerfectLanding);
						break;
					case enumTypeAchivement.coin_01:
						percentComplete = Mathf.InverseLerp(0f,designData.quest_ios_value,(float)data.achivementCoinCollect);
						break;
					case enumTypeAchivement.trophy_01:
						percentComplete = Mathf.InverseLerp(0f,designData.quest_ios_value,data.achivementTrophyTake);
						break;
					}
					// InverseLerp clamps to 0..1, so progress past the goal reports 100 and no
					// progress reports nothing; e.g. a goal of 500 with highScore 250 gives 0.5,
					// sent as 50.
					if(percentComplete > 0f)
					{
						percentComplete *= 100f;
						// A per-iteration copy for the callback, because a lambda capturing the
						// loop variable i would see its final value if it ran after the loop.
						int achivementIndex = i;
						Obrenex.Unity.GoogleService._this.ReportAchivement(designData.quest_android_id,percentComplete,(complete)=>{
							// Only a full 100 report moves the quest to Complete; partial reports
							// leave it Doing or PreCompete, so it is sent again on the next call.
							if(percentComplete >= 100f)
							{
								data.listAchivementDetail[achivementIndex].state = SaveGame.enumQuestState.Complete;
							}
						});
					}
				}
			}
		}
	}
}
