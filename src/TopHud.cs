/*
 * Shows coin, score and high score during a run. state holds 0 before a run starts, 1 while a run
 * is playing and 2 after game over. Only state 1 makes LateUpdate follow the character's live coin
 * and score. The last shown values are cached so the Text components are rewritten only when a
 * number changes. On game over the run's coins are added to the saved total, new bests are
 * recorded and reported to the leaderboards, and the save is written.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopHud : MonoBehaviour {
	public static TopHud _this;
	public Text coin;
	public Text score;
	public Text highScore;
	
	public CanvasGroup canvasGroup;
	
	/// <summary>
	/// These cache the values last written to the labels. Setting them to 0 forces a rewrite as
	/// soon as a nonzero value appears.
	/// </summary>
	private double oldCoin;
	private double oldScore;
	
	private int state;
	
	private MainCharacter mainChar;
	private SaveGame.DataSaveDetail saveGame;
	private bool isNewHighScore;
	
	
	void Awake(){
		_this = this;
	}
	
	// Use this for initialization
	void Start () {
		// MainCharacter and SaveGame singletons must already exist when Start runs.
		mainChar = MainCharacter._this;
		saveGame = SaveGame._this.dataSaveDetail;
		Respawn();
		isNewHighScore = false;
		highScore.text = saveGame.highScore.ToString("n0");
	}
	
	public void Respawn(){
		coin.text = saveGame.currentCoin.ToString("n0");
		oldCoin = 0;
		
		oldScore = 0;
		score.text = oldScore.ToString("n0");
		
		state = 0;
		
		highScore.text = saveGame.highScore.ToString("n0");
	}
	
	public void StartGame(){
		state = 1;
		// LateUpdate replaces this with the saved total plus run coins on the first frame that sum
		// differs from oldCoin.
		coin.text = "0";
	}
	
	public void OnGameOver(){
		
		// The run's coins are folded into the saved total before the save at the end, and state
		// then leaves 1 so the coins are not counted twice on screen.
		saveGame.currentCoin += mainChar.GetCurrentCoin();
		
		// The comparison is strict, so a score equal to the current best does not count as a new
		// high score.
		if (mainChar.GetCurrentScore () > saveGame.highScore){
			UnityAnalyticsObrenexHelper.AnalyticUserBestScore(mainChar.GetCurrentScore());
			saveGame.highScore = mainChar.GetCurrentScore ();
			isNewHighScore = true;
		}else{
			isNewHighScore = false;
		}
		
		if (mainChar.GetCurrentDistance () > saveGame.bestDistance){
			UnityAnalyticsObrenexHelper.AnalyticUserBestDistance(mainChar.GetCurrentDistance());
			saveGame.bestDistance = mainChar.GetCurrentDistance ();
		}
		
		state = 2;
		Obrenex.Unity.IOSGameCenter._this.ReportScore((long)saveGame.highScore, "SD_01");
		Obrenex.Unity.IOSGameCenter._this.ReportScore((long)saveGame.bestDistance, "SD_02");
		// The quest level is reported as a 1-based number.
		Obrenex.Unity.IOSGameCenter._this.ReportScore(saveGame.currentQuestGroup + 1, "SD_03");
		
		Obrenex.Unity.GoogleService._this.ReportScore((long)saveGame.highScore, "YOUR_LEADERBOARD_ID");
		
		AchivementConfig._this.ReportAchivement();
		
		// Saving comes last so the updated coin total and bests are persisted.
		SaveGame._this.DataSave();
	}
	
	void LateUpdate(){
		if (state == 1){
			double currentCoin = saveGame.currentCoin + mainChar.GetCurrentCoin();
			if (currentCoin != oldCoin){
				coin.text = currentCoin.ToString("n0");
				oldCoin = currentCoin;
			}
			
			double currentScore = mainChar.GetCurrentScore();
			if (currentScore != oldScore){
				score.text = currentScore.ToString("n0");
				oldScore = currentScore;
			}
		}
	}

	public void UpdateCoin()
	{
		double currentCoin = saveGame.currentCoin;
		// Until game over saves them, the run's coins are shown on top of the saved total.
		if (state == 1){
			currentCoin += mainChar.GetCurrentCoin();
		}
		coin.text = currentCoin.ToString("n0");
	}
	
	public bool IsNewHighScore(){ return isNewHighScore; }
	
	public void SynNewValue(){
		// The reference is re-read so later reads use the object SaveGame currently holds. Without
		// this, the cached field would keep pointing at the one taken in Start.
		saveGame = SaveGame._this.dataSaveDetail;
		
		coin.text = saveGame.currentCoin.ToString("n0");
		
		score.text = "0";
		
		highScore.text = saveGame.highScore.ToString("n0");
	}
}
