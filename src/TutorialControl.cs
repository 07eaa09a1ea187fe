/*
 * Runs the tutorial as a chain of steps kept in SaveGame's StateTutorial, from Jump1 through
 * Jump2, MoveRight, the two platform turns and Jump3 to TrophyText and Complete. Each
 * StartTutorial method freezes the game by zeroing Time.timeScale and the character animator
 * speed, fades in its hint in real time and sets SubState to 1. Each End method hides the hint,
 * restores both speeds, resets SubState to 0 and writes the next step. The CanJump and CanTouch
 * gates return whether a jump or side touch may go through and move SubState along while a step is
 * shown, and FixedUpdate fills the progress images and ends the platform turns on a timer.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutorialControl : MonoBehaviour {
	public static TutorialControl _this;
	/// <summary>
	/// Picks between the touch and keyboard variants of every hint element; Awake sets it to touch.
	/// </summary>
	enum enumTypeTutorial
	{
		keyboard,
		touch
	}
	[HideInInspector]
	public int                  SubState = 0; 
	/// <summary>
	/// Seconds of holding counted by FixedUpdate for the platform turns; the turn Start methods
	/// reset it to 0.
	/// </summary>
	float CurrentTimeDelayAction = 0f;
	/// <summary>
	/// Only ConfigTutorialState changes this; while it is false every gate returns true.
	/// </summary>
	bool IsTutorial = false;
	enumTypeTutorial typeTutorial;
	void Awake()
	{
		_this = this;
		SubState = 0;
		typeTutorial = enumTypeTutorial.touch;
	}

	

	
	
	//State Tutorial Jump 1
	public void StartTutorialJump1()
	{
		CanvasGroup cgFinger = HudManager._this.TutorialHintJump;
		if(typeTutorial == enumTypeTutorial.keyboard)
			cgFinger = HudManager._this.TutorialHintJumpKeyBoard;
		cgFinger.gameObject.SetActive(true);
		cgFinger.alpha = 0f;
		// setUseEstimatedTime makes the fade run on real time, since timeScale is set to 0 right
		// after and a scaled tween would not advance.
		LeanTween.alphaCanvas(cgFinger,1f,0.5f).setUseEstimatedTime(true);
		Time.timeScale = 0f;
		// The character animator speed is zeroed alongside timeScale, and every End or Continue
		// method sets both back to 1.
		MainCharacter._this._currentCharacterModel._animator.speed = 0f;
		SubState = 1; 
	}
	public void EndTutorialJump1()
	{
		CanvasGroup cgFinger = HudManager._this.TutorialHintJump;
		if(typeTutorial == enumTypeTutorial.keyboard)
			cgFinger = HudManager._this.TutorialHintJumpKeyBoard;
		cgFinger.gameObject.SetActive(false);
		Time.timeScale = 1f;
		MainCharacter._this._currentCharacterModel._animator.speed = 1f;
		SubState = 0; 
		// Writes the next step into the save data in memory only; PlayAnimTutorialComplete is the
		// one place in this class that calls DataSave.
		SaveGame._this.dataSaveDetail.StateTutorial = SaveGame.StateTutorial.Jump2;
	}
	
	//State Tutorial Jump 2
	public void StartTutorialJump2()
	{
		CanvasGroup cgFinger = HudManager._this.TutorialHintJumpAgain;
		if(typeTutorial == enumTypeTutorial.keyboard)
			cgFinger = HudManager._this.TutorialHintJumpAgainKeyBoard;
		cgFinger.gameObject.SetActive(true);
		cgFinger.alpha = 0f;
		LeanTween.alphaCanvas(cgFinger,1f,0.5f).setUseEstimatedTime(true);
		Time.timeScale = 0f;
		MainCharacter._this._currentCharacterModel._animator.speed = 0f;
		SubState = 1; 
	}
	public void EndTutorialJump2()
	{
		CanvasGroup cgFinger = HudManager._this.TutorialHintJumpAgain;
		if(typeTutorial == enumTypeTutorial.keyboard)
			cgFinger = HudManager._this.TutorialHintJumpAgainKeyBoard;
		cgFinger.gameObject.SetActive(false);
		Time.timeScale = 1f;
		MainCharacter._this._currentCharacterModel._animator.speed = 1f;
		SubState = 0; 
		SaveGame._this.dataSaveDetail.StateTutorial = SaveGame.StateTutorial.MoveRight;
	}
	
	
	
	//State Tutorial Move Right
	public void StartTutorialMoveRight()
	{
		CanvasGroup cgFinger = HudManager._this.TutorialMoveRight;
		RectTransform rtFinger = HudManager._this.TutorialMoveRightText1;
		RectTransform rtFinger2 = HudManager._this.TutorialMoveRightNotice;
		Image imageEffect = HudManager._this.TutorialMoveRightEffectImage;
		if(typeTutorial == enumTypeTutorial.keyboard)
		{
			cgFinger = HudManager._this.TutorialMoveRightKeyBoard;
			rtFinger = HudManager._this.TutorialMoveRightText1KeyBoard;
			imageEffect = HudManager._this.TutorialMoveRightEffectImageKeyBoard;
			// The keyboard layout has no notice element, so this null is skipped below.
			rtFinger2 = null;
		}
		Time.timeScale = 0f;
		MainCharacter._this._currentCharacterModel._animator.speed = 0f;
		SubState = 1; 
		
		cgFinger.gameObject.SetActive(true);
		rtFinger.gameObject.SetActive(true);
		if(rtFinger2 != null)
			rtFinger2.gameObject.SetActive(true);
		
		imageEffect.fillAmount = 0f;
		// Start of the fill bar: FixedUpdate maps the character's x between this value and
		// MoveRightEndX to 0..1.
		MoveRightBaseX = MainCharacter._this._transform.position.x;
		cgFinger.alpha = 0f;
		LeanTween.alphaCanvas(cgFinger,1f,0.5f).setUseEstimatedTime(true);
	}

	/// <summary>
	/// Finishes MoveRight outside the touch gates; SubState is set to 10 first because
	/// CanTouchRightEnd lets a release through in this step only at 10, and EndTutorialMoveRight
	/// then resets it to 0 and advances to TurnLeftAtPlatform.
	/// </summary>
	public void TutorialMoveRightEventEnd()
	{
		SubState = 10; 
		MainCharacter._this.TouchRightEnd();
		EndTutorialMoveRight();
	}

	void EndTutorialMoveRight()
	{
		CanvasGroup cgFinger = HudManager._this.TutorialMoveRight;
		RectTransform rtFinger = HudManager._this.TutorialMoveRightText2;
		RectTransform rtFinger2 = HudManager._this.TutorialMoveRightEffect;
		if(typeTutorial == enumTypeTutorial.keyboard)
		{
			cgFinger = HudManager._this.TutorialMoveRightKeyBoard;
			rtFinger = HudManager._this.TutorialMoveRightText2KeyBoard;
			rtFinger2 = HudManager._this.TutorialMoveRightEffectKeyBoard;
		}
		rtFinger2.gameObject.SetActive(false);
		cgFinger.gameObject.SetActive(false);
		rtFinger.gameObject.SetActive(false);
		Time.timeScale = 1f;
		MainCharacter._this._currentCharacterModel._animator.speed = 1f;
		SubState = 0; 
		SaveGame._this.dataSaveDetail.StateTutorial = SaveGame.StateTutorial.TurnLeftAtPlatform;
	}

	float MoveRightBaseX;
	float TimeDelayMoveRight = 1.5f;
	/// <summary>
	/// World x at which the MoveRight bar is full; e.g. starting at x 30, the character at x 60
	/// gives InverseLerp(30, 90, 60) = 0.5.
	/// </summary>
	float MoveRightEndX = 90f;
	/// <summary>
	/// Runs on the first right touch of MoveRight, when SubState goes from 1 to 2: swaps the first
	/// text for the second, shows the effect and resumes time so the character can move.
	/// </summary>
	void TutorialMoveRightBeginEffect()
	{
		RectTransform rtFinger = HudManager._this.TutorialMoveRightNotice;
		RectTransform rtFinger2 = HudManager._this.TutorialMoveRightText1;
		RectTransform rtFinger3 = HudManager._this.TutorialMoveRightText2;
		if(typeTutorial == enumTypeTutorial.keyboard)
		{
			rtFinger = null;
			rtFinger2 = HudManager._this.TutorialMoveRightText1KeyBoard;
			rtFinger3 = HudManager._this.TutorialMoveRightText2KeyBoard;
		}

		if(rtFinger != null)
			rtFinger.gameObject.SetActive(false);
		rtFinger2.gameObject.SetActive(false);
		rtFinger3.gameObject.SetActive(true);
		HudManager._this.TutorialMoveRightEffect.gameObject.SetActive(true);
		TutorialMoveRightContinueTouch();
	}
	/// <summary>
	/// Called on an early release, when SubState goes from 2 to 3: freezes the game until the next
	/// touch resumes it through the Continue method.
	/// </summary>
	void TutorialMoveRightEndTouch()
	{
		Time.timeScale = 0f;
		MainCharacter._this._currentCharacterModel._animator.speed = 0f;
	}
	void TutorialMoveRightContinueTouch()
	{
		Time.timeScale = 1f;
		MainCharacter._this._currentCharacterModel._animator.speed = 1f;
	}
	
	
	//State Tutorial Turn Left At Platform
	public void StartTutorialTurnLeftAtPlatform()
	{
		CanvasGroup cgFinger = HudManager._this.TutorialTurnLeftAtPlatform;
		RectTransform rtFinger = HudManager._this.TutorialTurnLeftAtPlatformNotice;
		Image imageEffect = HudManager._this.TutorialTurnLeftAtPlatformEffectImage;
		if(typeTutorial == enumTypeTutorial.keyboard)
		{
			cgFinger = HudManager._this.TutorialTurnLeftAtPlatformKeyBoard;
			rtFinger = null;
			imageEffect = HudManager._this.TutorialTurnLeftAtPlatformEffectImageKeyBoard;
		}
		Time.timeScale = 0f;
		MainCharacter._this._currentCharacterModel._animator.speed = 0f;
		SubState = 1; 
		// Restarts the hold timer that FixedUpdate compares with TimeDelayTurnLeftAtPlatform.
		CurrentTimeDelayAction = 0f;
		
		cgFinger.gameObject.SetActive(true);
		if(rtFinger != null)
			rtFinger.gameObject.SetActive(true);
		imageEffect.fillAmount = 0f;
		cgFinger.alpha = 0f;
		LeanTween.alphaCanvas(cgFinger,1f,0.5f).setUseEstimatedTime(true);
	}
	
	/// <summary>
	/// Seconds of holding needed to finish the left turn; after 0.15 s the fill is InverseLerp(0,
	/// 0.3, 0.15) = 0.5.
	/// </summary>
	float TimeDelayTurnLeftAtPlatform = 0.3f;
	/// <summary>
	/// Called from FixedUpdate once the hold time is reached; advances to TurnRightAtPlatform.
	/// </summary>
	void EndTutorialTurnLeftAtPlatform()
	{
		CanvasGroup cgFinger = HudManager._this.TutorialTurnLeftAtPlatform;
		RectTransform rtFinger = HudManager._this.TutorialTurnLeftAtPlatformEffect;
		if(typeTutorial == enumTypeTutorial.keyboard)
		{
			cgFinger = HudManager._this.TutorialTurnLeftAtPlatformKeyBoard;
			rtFinger = HudManager._this.TutorialTurnLeftAtPlatformEffectKeyBoard;
		}
		rtFinger.gameObject.SetActive(false);
		cgFinger.gameObject.SetActive(false);
		Time.timeScale = 1f;
		MainCharacter._this._currentCharacterModel._animator.speed = 1f;
		SubState = 0; 
		SaveGame._this.dataSaveDetail.StateTutorial = SaveGame.StateTutorial.TurnRightAtPlatform;
	}

	void TutorialTurnLeftAtPlatformBeginEffect()
	{
		RectTransform rtFinger = HudManager._this.TutorialTurnLeftAtPlatformNotice;
		RectTransform rtFinger2 = HudManager._this.TutorialTurnLeftAtPlatformEffect;
		if(typeTutorial == enumTypeTutorial.keyboard)
		{
			rtFinger = null;
			rtFinger2 = HudManager._this.TutorialTurnLeftAtPlatformEffectKeyBoard;
		}
		if(rtFinger != null)
			rtFinger.gameObject.SetActive(false);
		rtFinger2.gameObject.SetActive(true);
		TutorialTurnLeftAtPlatformContinueTouch();
	}
	
	void TutorialTurnLeftAtPlatformEndTouch()
	{
		Time.timeScale = 0f;
		MainCharacter._this._currentCharacterModel._animator.speed = 0f;
	}
	void TutorialTurnLeftAtPlatformContinueTouch()
	{
		Time.timeScale = 1f;
		MainCharacter._this._currentCharacterModel._animator.speed = 1f;
	}
	
	
	
	//State Tutorial Turn Right At Platform
	public void StartTutorialTurnRightAtPlatform()
	{
		CanvasGroup cgFinger = HudManager._this.TutorialTurnRightAtPlatform;
		RectTransform rtFinger = HudManager._this.TutorialTurnRightAtPlatformNotice;
		Image imageEffect = HudManager._this.TutorialTurnRightAtPlatformEffectImage;
		if(typeTutorial == enumTypeTutorial.keyboard)
		{
			cgFinger = HudManager._this.TutorialTurnRightAtPlatformKeyBoard;
			rtFinger = null;
			imageEffect = HudManager._this.TutorialTurnRightAtPlatformEffectImageKeyBoard;
		}
		Time.timeScale = 0f;
		MainCharacter._this._currentCharacterModel._animator.speed = 0f;
		SubState = 1; 
		CurrentTimeDelayAction = 0f;
		
		cgFinger.gameObject.SetActive(true);
		if(rtFinger != null)
			rtFinger.gameObject.SetActive(true);
		imageEffect.fillAmount = 0f;
		cgFinger.alpha = 0f;
		LeanTween.alphaCanvas(cgFinger,1f,0.5f).setUseEstimatedTime(true);
	}
	
	/// <summary>
	/// Same hold length as the left turn; reaching it ends the step and advances to Jump3.
	/// </summary>
	float TimeDelayTurnRightAtPlatform = 0.3f;
	void EndTutorialTurnRightAtPlatform()
	{
		RectTransform rtFinger = HudManager._this.TutorialTurnRightAtPlatformEffect;
		CanvasGroup cgFinger = HudManager._this.TutorialTurnRightAtPlatform;
		if(typeTutorial == enumTypeTutorial.keyboard)
		{
			rtFinger = HudManager._this.TutorialTurnRightAtPlatformEffectKeyBoard;
			cgFinger = HudManager._this.TutorialTurnRightAtPlatformKeyBoard;
		}
		cgFinger.gameObject.SetActive(false);
		rtFinger.gameObject.SetActive(false);
		Time.timeScale = 1f;
		MainCharacter._this._currentCharacterModel._animator.speed = 1f;
		SubState = 0; 
		SaveGame._this.dataSaveDetail.StateTutorial = SaveGame.StateTutorial.Jump3;
	}
	
	void TutorialTurnRightAtPlatformBeginEffect()
	{
		RectTransform rtFinger = HudManager._this.TutorialTurnRightAtPlatformNotice;
		RectTransform rtFinger2 = HudManager._this.TutorialTurnRightAtPlatformEffect;
		if(typeTutorial == enumTypeTutorial.keyboard)
		{
			rtFinger = null;
			rtFinger2 = HudManager._this.TutorialTurnRightAtPlatformEffectKeyBoard;
		}
		if(rtFinger != null)
			rtFinger.gameObject.SetActive(false);
		rtFinger2.gameObject.SetActive(true);
		TutorialTurnRightAtPlatformContinueTouch();
	}
	
	void TutorialTurnRightAtPlatformEndTouch()
	{
		Time.timeScale = 0f;
		MainCharacter._this._currentCharacterModel._animator.speed = 0f;
	}
	void TutorialTurnRightAtPlatformContinueTouch()
	{
		Time.timeScale = 1f;
		MainCharacter._this._currentCharacterModel._animator.speed = 1f;
	}
	
	
	//State Tutorial Jump 3
	public void StartTutorialJump3()
	{
		CanvasGroup cgFinger = HudManager._this.TutorialCollectTrophy;
		if(typeTutorial == enumTypeTutorial.keyboard)
			cgFinger = HudManager._this.TutorialCollectTrophyKeyBoard;
		cgFinger.gameObject.SetActive(true);
		cgFinger.alpha = 0f;
		LeanTween.alphaCanvas(cgFinger,1f,0.5f).setUseEstimatedTime(true);
		Time.timeScale = 0f;
		MainCharacter._this._currentCharacterModel._animator.speed = 0f;
		SubState = 1; 
	}
	public void EndTutorialJump3()
	{
		CanvasGroup cgFinger = HudManager._this.TutorialCollectTrophy;
		if(typeTutorial == enumTypeTutorial.keyboard)
			cgFinger = HudManager._this.TutorialCollectTrophyKeyBoard;
		cgFinger.gameObject.SetActive(false);
		Time.timeScale = 1f;
		MainCharacter._this._currentCharacterModel._animator.speed = 1f;
		SubState = 0; 
		// Jump3 leads straight to TrophyText, which StartTutorialTrophyText also writes before
		// showing its text.
		SaveGame._this.dataSaveDetail.StateTutorial = SaveGame.StateTutorial.TrophyText;
	}
	
	
	public void StartTutorialTrophyText()
	{
		SaveGame._this.dataSaveDetail.StateTutorial = SaveGame.StateTutorial.TrophyText;
		StartCoroutine(PlayAnimTutorialTrophyText());
	}
	/// <summary>
	/// WaitForSeconds counts scaled time, so a timeScale of 0 would hold it; the text fades in,
	/// stays about 2.5 s counting the fade, then fades out over 0.5 s before being hidden.
	/// </summary>
	IEnumerator PlayAnimTutorialTrophyText()
	{
		CanvasGroup cg = HudManager._this.TutorialTrophyText;
		cg.gameObject.SetActive(true);
		LeanTween.alphaCanvas(cg,1f,0.5f);
		yield return new WaitForSeconds(2.5f);
		LeanTween.alphaCanvas(cg,0f,0.5f);
		yield return new WaitForSeconds(0.5f);
		cg.gameObject.SetActive(false);
	}
	public void StartTutorialComplete()
	{
		StartCoroutine(PlayAnimTutorialComplete());
	}
	/// <summary>
	/// Shows the completion text for about 4 s, then ends camera intro mode, marks the tutorial
	/// Complete and saves.
	/// </summary>
	IEnumerator PlayAnimTutorialComplete()
	{
		CanvasGroup cg = HudManager._this.TutorialComplete;
		cg.gameObject.SetActive(true);
		LeanTween.alphaCanvas(cg,1f,0.5f);
		yield return new WaitForSeconds(3.5f);
		LeanTween.alphaCanvas(cg,0f,0.5f);
		yield return new WaitForSeconds(0.5f);
		cg.gameObject.SetActive(false);
		CameraControl._this.EndIntroMode();
		SaveGame._this.dataSaveDetail.StateTutorial = SaveGame.StateTutorial.Complete;
		SaveGame._this.DataSave();
	}
	
	/// <summary>
	/// Gate for a left touch; outside the tutorial or in intro mode it returns true. In the
	/// tutorial it passes a touch only in TurnLeftAtPlatform at SubState 1, where the hold begins;
	/// a touch at SubState 3 resumes the frozen game but is refused, and every other touch is
	/// refused.
	/// </summary>
	public bool CanTouchLeftBegin()
	{
		if(IsInTutorialState() && !HudManager._this.IsIntroMode)
		{
			if(SaveGame._this.dataSaveDetail.StateTutorial == SaveGame.StateTutorial.TurnLeftAtPlatform)
			{
				if(SubState == 1)
				{
					SubState = 2;
					TutorialTurnLeftAtPlatformBeginEffect();
				}
				else if(SubState == 3)
				{
					SubState = 2;
					TutorialTurnLeftAtPlatformContinueTouch();
					return false;
				}
				else return false;
			}
			else
				return false;
		}
		return true;
	}
	/// <summary>
	/// Gate for a left release; a release at SubState 2 is early, so it moves to 3 and freezes the
	/// game, then it is refused like every tutorial release except at SubState 10.
	/// </summary>
	public bool CanTouchLeftEnd()
	{
		if(IsInTutorialState() && !HudManager._this.IsIntroMode)
		{
			if(SaveGame._this.dataSaveDetail.StateTutorial == SaveGame.StateTutorial.TurnLeftAtPlatform)
			{
				if(SubState == 2)
				{
					SubState = 3;
					TutorialTurnLeftAtPlatformEndTouch();
				}
				// Empty branch: SubState 10 falls through to return true.
				if(SubState == 10){ }
				else return false;
			}
			else
				return false;
		}
		return true;
	}
	/// <summary>
	/// Same rules as CanTouchLeftBegin, applied to the MoveRight and TurnRightAtPlatform steps.
	/// </summary>
	public bool CanTouchRightBegin()
	{
		if(IsInTutorialState() && !HudManager._this.IsIntroMode)
		{
			//Right
			if(SaveGame._this.dataSaveDetail.StateTutorial == SaveGame.StateTutorial.MoveRight)
			{
				if(SubState == 1)
				{
					SubState = 2;
					TutorialMoveRightBeginEffect();
				}
				else if(SubState == 3)
				{
					SubState = 2;
					TutorialMoveRightContinueTouch();
					return false;
				}
				else return false;
			}
			else if(SaveGame._this.dataSaveDetail.StateTutorial == SaveGame.StateTutorial.TurnRightAtPlatform)
			{
				if(SubState == 1)
				{
					SubState = 2;
					TutorialTurnRightAtPlatformBeginEffect();
				}
				else if(SubState == 3)
				{
					SubState = 2;
					TutorialTurnRightAtPlatformContinueTouch();
					return false;
				}
				else return false;
			}
			else
				return false;
		}
		return true;
	}
	/// <summary>
	/// Same rules as CanTouchLeftEnd for the two right-side steps; SubState 10 comes from
	/// TutorialMoveRightEventEnd or FixedUpdate.
	/// </summary>
	public bool CanTouchRightEnd()
	{
		if(IsInTutorialState() && !HudManager._this.IsIntroMode)
		{
			//Right
			if(SaveGame._this.dataSaveDetail.StateTutorial == SaveGame.StateTutorial.MoveRight)
			{
				if(SubState == 2)
				{
					SubState = 3;
					TutorialMoveRightEndTouch();
				}
				if(SubState == 10){ }
				else return false;
			}
			else if(SaveGame._this.dataSaveDetail.StateTutorial == SaveGame.StateTutorial.TurnRightAtPlatform)
			{
				if(SubState == 2)
				{
					SubState = 3;
					TutorialTurnRightAtPlatformEndTouch();
				}
				if(SubState == 10){ }
				else return false;
			}
			else
				return false;
		}
		return true;
	}
	
	/// <summary>
	/// Passes a jump only at SubState 1 of a jump step, ending that step first so the game runs
	/// again; e.g. in Jump2 it calls EndTutorialJump2, which advances to MoveRight, then returns
	/// true.
	/// </summary>
	public bool CanJumpBegin()
	{
		if(IsInTutorialState() && !HudManager._this.IsIntroMode)
		{
			if(SubState == 1)
			{
				switch(SaveGame._this.dataSaveDetail.StateTutorial)
				{
				case SaveGame.StateTutorial.Jump1:
					EndTutorialJump1();
					break;
				case SaveGame.StateTutorial.Jump2:
					EndTutorialJump2();
					break;
				case SaveGame.StateTutorial.Jump3:
					EndTutorialJump3();
					break;
				default:
					return false;
				}
			}
			else
				return false;
		}
		return true;
	}
	/// <summary>
	/// Checks the same conditions as CanJumpBegin without changing them; after CanJumpBegin has
	/// ended a step SubState is 0, so a release then returns false while the tutorial is on.
	/// </summary>
	public bool CanJumpEnd()
	{
		if(IsInTutorialState() && !HudManager._this.IsIntroMode)
		{
			if(SubState == 1)
			{
				if(SaveGame._this.dataSaveDetail.StateTutorial != SaveGame.StateTutorial.Jump1
				   && SaveGame._this.dataSaveDetail.StateTutorial != SaveGame.StateTutorial.Jump2
				   && SaveGame._this.dataSaveDetail.StateTutorial != SaveGame.StateTutorial.Jump3 )
					return false;
			}
			else
				return false;
		}
		return true;
	}
	public bool IsInTutorialState()
	{
		return IsTutorial;
	}
	/// <summary>
	/// Sets whether the tutorial is running, as IsInTutorialState then reports.
	/// </summary>
	public void ConfigTutorialState(bool isInTutorial)
	{
		this.IsTutorial = isInTutorial;
	}

	/// <summary>
	/// Drives the held parts of the steps at SubState 2: the MoveRight bar follows position, and
	/// each platform turn counts hold time and finishes after its delay.
	/// </summary>
	void FixedUpdate()
	{
		if(SaveGame._this.dataSaveDetail.StateTutorial == SaveGame.StateTutorial.MoveRight)
		{
			if(SubState == 2)
			{
				Image imageEffect = HudManager._this.TutorialMoveRightEffectImage;
				if(typeTutorial == enumTypeTutorial.keyboard)
				{
					imageEffect = HudManager._this.TutorialMoveRightEffectImageKeyBoard;
				}
				imageEffect.fillAmount = Mathf.InverseLerp(MoveRightBaseX,MoveRightEndX,MainCharacter._this._transform.position.x);
			}
		}
		else if(SaveGame._this.dataSaveDetail.StateTutorial == SaveGame.StateTutorial.TurnLeftAtPlatform)
		{
			if(SubState == 2)
			{
				CurrentTimeDelayAction += Time.deltaTime;
				if(CurrentTimeDelayAction >= TimeDelayTurnLeftAtPlatform)
				{
					// Set before the forced TouchLeftEnd because CanTouchLeftEnd passes a release
					// in this step only at 10; EndTutorialTurnLeftAtPlatform then resets it to 0
					// and changes the step, so this branch stops running.
					SubState = 10;
					MainCharacter._this.TouchLeftEnd();
					EndTutorialTurnLeftAtPlatform();
				}
				Image imageEffect = HudManager._this.TutorialTurnLeftAtPlatformEffectImage;
				if(typeTutorial == enumTypeTutorial.keyboard)
				{
					imageEffect = HudManager._this.TutorialTurnLeftAtPlatformEffectImageKeyBoard;
				}

				imageEffect.fillAmount = Mathf.InverseLerp(0f,TimeDelayTurnLeftAtPlatform,CurrentTimeDelayAction);
			}				
		}
		else if(SaveGame._this.dataSaveDetail.StateTutorial == SaveGame.StateTutorial.TurnRightAtPlatform)
		{
			if(SubState == 2)
			{
				CurrentTimeDelayAction += Time.deltaTime;
				if(CurrentTimeDelayAction >= TimeDelayTurnRightAtPlatform)
				{
					SubState = 10;
					MainCharacter._this.TouchRightEnd();
					EndTutorialTurnRightAtPlatform();
				}
				Image imageEffect = HudManager._this.TutorialTurnRightAtPlatformEffectImage;
				if(typeTutorial == enumTypeTutorial.keyboard)
				{
					imageEffect = HudManager._this.TutorialTurnRightAtPlatformEffectImageKeyBoard;
				}
				imageEffect.fillAmount = Mathf.InverseLerp(0f,TimeDelayTurnRightAtPlatform,CurrentTimeDelayAction);
			}				
		}
	}
}
