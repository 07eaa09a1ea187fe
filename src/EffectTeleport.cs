/*
 * Plays the character swap effect. A model and particle rig rises into place and fades in, the
 * character model is swapped while the rig covers it, then the rig sinks and fades out.
 * StartEffect cancels any running sequence before starting a new one, and IsEffectDoing reports
 * whether a sequence is in progress. The end of the sequence also makes the main menu interactable
 * again.
 */
using UnityEngine;
using System.Collections;

public class EffectTeleport : MonoBehaviour {
	public static EffectTeleport _this;
	public GameObject Effect;
	public MeshRenderer Gragphic;
	public float TimeModelAppear = 1;
	public float TimeModelDisAppear = 1;
	public float TimeMoveIn = 1;
	public float TimeMoveOut = 1;
	public float DistanceMoveOut = 30.0f;
	public float TimeChangeCharacter = 3;

	private ParticleSystem[] _listPartical;
	private Coroutine _currentCoroutine;
	private bool isEffectDoing;
	void Awake(){
		_this = this;
	}
	void Start () {
		_listPartical = Effect.GetComponentsInChildren<ParticleSystem>();
		isEffectDoing = false;
	}
	public bool IsEffectDoing(){
		return isEffectDoing;
	}
	void UpdateOpacity(float value)
	{ 
		Color color = Color.white;
		color.a = value;
		// Sets the alpha of the material's "_Color" property; Renderer.material gives this
		// renderer its own material instance.
		Gragphic.material.SetColor("_Color", color);
	}
	IEnumerator StartEffectCoroutine(int index){
		isEffectDoing = true;
		// The rig is first moved to the world origin. After 1 s it is placed DistanceMoveOut below
		// its local position and tweened up to local y 0.
		Effect.transform.position = Vector3.zero;
		yield return new WaitForSeconds (1);
		CharacterSoundPlay._this.PlaySoundTeleportSwapCharacter ();
		Vector3 currentLocal = Effect.transform.localPosition;
		currentLocal += Vector3.down * DistanceMoveOut;
		Effect.transform.localPosition = currentLocal;
		Effect.SetActive (true);
		Gragphic.gameObject.SetActive (true);
		for (int i = 0; i < _listPartical.Length; i++) {
			_listPartical [i].Play ();
		}
		LeanTween.value(Effect, UpdateOpacity, 0.0f, 1.0f, TimeModelAppear);
		LeanTween.moveLocalY (Effect, 0, TimeMoveIn);
		yield return new WaitForSeconds (TimeChangeCharacter);
		// The swap happens TimeChangeCharacter seconds after the rise begins, 3 s by default.
		MainCharacter._this.InitModel (index, SaveGame._this.GetCharacterSkinShopChoosingIndex (index));
		LeanTween.value(Effect, UpdateOpacity, 1.0f, 0, TimeModelDisAppear);
		LeanTween.moveLocalY (Effect, -DistanceMoveOut, TimeMoveOut);
		yield return new WaitForSeconds (TimeMoveOut);
		HudManager._this.SetMainmenuInteractable (true);
		Effect.SetActive (false);
		Gragphic.gameObject.SetActive (false);
		isEffectDoing = false;
	}
	public void StartEffect(int index){
		if (_currentCoroutine != null) {
			StopCoroutine (_currentCoroutine);
			// The particles are stopped because the new run plays them again from its own start.
			for (int i = 0; i < _listPartical.Length; i++) {
				_listPartical [i].Stop ();
			}
		}
		_currentCoroutine = StartCoroutine (StartEffectCoroutine (index));
	}
}
