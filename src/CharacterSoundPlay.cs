/*
 * Central sound player for the character and the menus, reached by other code through the static
 * _this set in Awake. Awake must run before any call here, since it builds the coin pickup pool
 * and captures the base volumes of the wind and short landing sources. Respawn picks random
 * landing and quest clips and resets the footstep timer. Update then plays alternating footsteps
 * while the main character runs. The wind source loops from Awake onward and is only faded in or
 * out by a small state machine that Update drives each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterSoundPlay : MonoBehaviour {
	/// <summary>
	/// Fade state for the looping wind source. State 1 fades in, 2 holds at full, 11 fades out, 12
	/// rests silent, and 0 is the state left by Awake.
	/// </summary>
	private struct varWindEffect{
		public int State;
		public float BaseVolumn;
		public float CurrentVolumn;
	}
	public static CharacterSoundPlay _this;
	private varWindEffect _varWindEffect;
	public AudioSource Jump;
	public AudioSource LongJumpLand;
	public AudioSource FootStepLeft;
	public AudioSource FootStepRight;
	public AudioSource ShortJumpLand;
	public AudioSource QuestComplete;
	public AudioSource HitObstacle;
	public AudioSource BeginRollBack;
	public AudioSource TeleportSwapCharacter;
	public AudioSource WindEffect;
	public AudioSource FlyingLogo;
	public AudioSource Button;
	public AudioSource QuestCheck;
	public AudioSource NewChallenge;
	public AudioSource NewHighScore;
	public AudioSource OpenChest;
	public GameObject CoinPickUpPool;
	public AudioClip[] listShortJumpLand;
	public AudioClip[] listQuestCompleteSound;

	private float ShortJumpLandVolumn;
	private float TimeFootStep;
	private AudioSource currentFoot;
	private List <AudioSource> listCoinPickUpAudioSource;

	void Awake () {
		_this = this;
		// The pool's existing child source is the template and is cloned nine more times, giving
		// ten coin sources so up to ten pickups can sound at once.
		AudioSource baseCoinPickUp = CoinPickUpPool.GetComponentInChildren<AudioSource> ();
		listCoinPickUpAudioSource = new List<AudioSource> ();
		listCoinPickUpAudioSource.Add (baseCoinPickUp);
		for (int i = 1; i < 10; i++) {
			AudioSource currentCoinPickupSound = Instantiate (baseCoinPickUp);
			currentCoinPickupSound.transform.SetParent (CoinPickUpPool.transform);
			currentCoinPickupSound.transform.localPosition = Vector3.zero;
			listCoinPickUpAudioSource.Add (currentCoinPickupSound);
		}
		// The base volume is read before the volume is zeroed, because the loop starts silent and
		// UpdateWindEffect fades it up to this stored value.
		_varWindEffect.BaseVolumn = WindEffect.volume;
		ShortJumpLandVolumn = ShortJumpLand.volume;
		WindEffect.volume = 0;
		WindEffect.Play ();
		_varWindEffect.State = 0;
		_varWindEffect.CurrentVolumn = 0;
	}
	public void SetSoundStatus(bool IsSoundOn){
		// Sources are muted rather than stopped, so the wind loop keeps running and is heard again
		// in place when sound is turned back on; all ten pool sources are included.
		bool isMute = !IsSoundOn; 
		Jump.mute = isMute;
		LongJumpLand.mute = isMute;
		FootStepLeft.mute = isMute;
		FootStepRight.mute = isMute;
		ShortJumpLand.mute = isMute;
		QuestComplete.mute = isMute;
		HitObstacle.mute = isMute;
		FlyingLogo.mute = isMute;
		Button.mute = isMute;
		QuestCheck.mute = isMute;
		NewChallenge.mute = isMute;
		NewHighScore.mute = isMute;
		BeginRollBack.mute = isMute;
		TeleportSwapCharacter.mute = isMute;
		WindEffect.mute = isMute;
        OpenChest.mute = isMute;
		for (int i = 0; i < listCoinPickUpAudioSource.Count; i++) {
			listCoinPickUpAudioSource[i].mute = isMute;
		}
	}
	public void PlaySoundJump(){
		Jump.Play ();
	}
	public void PlaySoundLongJumpLand(){
		StartCoroutine (PlaySoundLongJumpLandEffect ());
	}
	/// <summary>
	/// Plays the short landing at full volume, then the long landing 0.25 s later. After the long
	/// clip's length it restores the short landing volume captured in Awake, so later short
	/// landings play at their normal level. LongJumpLand.clip must be set.
	/// </summary>
	IEnumerator PlaySoundLongJumpLandEffect(){
		ShortJumpLand.volume = 1;
		ShortJumpLand.Play ();
		yield return new WaitForSeconds (0.25f);
		LongJumpLand.Play ();
		yield return new WaitForSeconds (LongJumpLand.clip.length);
		ShortJumpLand.volume = ShortJumpLandVolumn;
	}
	public void PlaySoundShortJumpLand(){
		ShortJumpLand.Play ();
	}
	/// <summary>
	/// The first idle pool source is used; if all ten are already playing, this pickup makes no
	/// sound.
	/// </summary>
	public void PlaySoundCoinPickup(){
		for (int i = 0; i < listCoinPickUpAudioSource.Count; i++) {
			if (!listCoinPickUpAudioSource [i].isPlaying) {
				listCoinPickUpAudioSource [i].Play ();
				break;
			}
		}
	}
	public void PlaySoundQuestComplete(){
		QuestComplete.Play ();
	}
    public void PlaySoundOpenChest(){
        OpenChest.Play();
    }
    /// <summary>
    /// Both feet share the model's single footstep clip.
    /// </summary>
    public void SetAudioClipFromModel(CharacterModel model){
		Jump.clip = model.JumpAudio;
		LongJumpLand.clip = model.LandAudio;
		FootStepLeft.clip = model.FootStepAudio;
		FootStepRight.clip = model.FootStepAudio;
		HitObstacle.clip = model.HitAudio;
	}
	public void PlaySoundHitObstacle(){
		HitObstacle.Play ();
	}
	public void PlaySoundFlyingLogo(){
		FlyingLogo.Play ();
	}
	public void PlaySoundButton(){
		Button.Play ();
	}
	public void PlaySoundQuestCheck(){
		QuestCheck.Play ();
	}
	public void PlaySoundNewChallenge(){
		NewChallenge.Play ();
	}
	public void PlaySoundNewHighScore(){
		NewHighScore.Play ();
	}
	public void PlaySoundBeginRollBack(){
	}
	public void PlaySoundTeleportSwapCharacter(){
		TeleportSwapCharacter.Play ();
	}
	public void Respawn(){
		// Random.Range with int bounds excludes the upper bound, so the index falls in
		// 0..Length-1; an empty array throws here.
		ShortJumpLand.clip = listShortJumpLand [Random.Range (0, listShortJumpLand.Length)];
		QuestComplete.clip = listQuestCompleteSound [Random.Range (0, listQuestCompleteSound.Length)];
		// With the timer at zero, the first step sounds on the first running frame, starting with
		// the left foot.
		TimeFootStep = 0;
		currentFoot = FootStepLeft;
	}
	void Update(){
		if (MainCharacter._this.IsCharacterRunning ()) {
			TimeFootStep -= Time.deltaTime;
			if (TimeFootStep <= 0) {	
				currentFoot.Play ();
				// Adding 0.3 instead of assigning it carries frame overshoot into the next step,
				// so steps average one every 0.3 s; a timer at -0.02 becomes 0.28.
				TimeFootStep += 0.3f;
				if (currentFoot == FootStepLeft) {
					currentFoot = FootStepRight;
				} else {
					currentFoot = FootStepLeft;
				}
			}
		}
		UpdateWindEffect ();
	}
	public void StartWindEffect(){
		// Calls are ignored while the wind is fading in or already at full, so they don't restart
		// the fade. From state 11 or 12 the fade-in resumes from the current volume.
		if (_varWindEffect.State == 1 || _varWindEffect.State == 2) {
			return;
		}
		_varWindEffect.State = 1;
	}
	public void EndWindEffect(){
		// The fade-out starts from whatever volume is current, even partway through a fade-in.
		_varWindEffect.State = 11;
	}
	void UpdateWindEffect(){
		if (_varWindEffect.State == 1) {
			// Moves 0.25 per second, so reaching a base volume of 0.5 from silence takes 2 s.
			_varWindEffect.CurrentVolumn = Mathf.MoveTowards (_varWindEffect.CurrentVolumn, _varWindEffect.BaseVolumn, 0.25f * Time.deltaTime);
			if (_varWindEffect.CurrentVolumn >= _varWindEffect.BaseVolumn) {
				_varWindEffect.State = 2;
			}
			WindEffect.volume = _varWindEffect.CurrentVolumn;
		}else if(_varWindEffect.State == 11){
			_varWindEffect.CurrentVolumn = Mathf.MoveTowards (_varWindEffect.CurrentVolumn, 0, 0.25f * Time.deltaTime);
			if (_varWindEffect.CurrentVolumn <= 0) {
				_varWindEffect.State = 12;
			}
			WindEffect.volume = _varWindEffect.CurrentVolumn;
		}
	}
}
