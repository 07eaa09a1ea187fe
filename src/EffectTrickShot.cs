/*
 * Shows a trick shot label with an animation. PlayAnim(text) sets the text and restarts a
 * coroutine that jumps the animator to its normal state and holds the PlayAnim bool true for 0.1
 * s.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EffectTrickShot : MonoBehaviour {
	public static EffectTrickShot _this;
	public Animator animator;
	public Text Text;

	private Coroutine currentCoroutine;
	void Awake(){
		_this = this;
	}
	IEnumerator PlayAnim(){
		animator.Play ("EffectTrickShotNormal");
		animator.SetBool ("PlayAnim", true);
		yield return new WaitForSeconds (0.1f);
		animator.SetBool ("PlayAnim", false);
	}
	public void PlayAnim(string text){
		Text.text = text;
		if (currentCoroutine != null) {
			// Stopping the earlier run keeps its delayed reset of the bool from cutting the new
			// pulse short.
			StopCoroutine (currentCoroutine);
		}
		currentCoroutine = StartCoroutine (PlayAnim ());
	}
}
