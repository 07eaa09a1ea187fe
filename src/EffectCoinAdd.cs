/*
 * Pulses the coin counter UI. BeginAnim starts a scale-up to 1.1, and Update then returns the
 * scale to 1 and stops.
 */
using UnityEngine;

public class EffectCoinAdd : MonoBehaviour {
	public static EffectCoinAdd _this;
	private int state; // 0 Respawn 1 BeginUpScale 2 BeginDownScale
	private RectTransform scaleObject;
	private Vector3 scaleTarget;
	void Awake(){
		_this = this;
	}
	void Start () {
		scaleObject = gameObject.GetComponent<RectTransform> ();
		scaleTarget = new Vector3 (1.1f, 1.1f, 1.1f);
		Respawn ();
	}
	public void Respawn() {
		scaleObject.localScale = Vector3.one;
		state = 0;
	}
	public void BeginAnim(){
		state = 1;
	}
	void Update () {
		if (state == 1) {
			// Steps 2 per second, so growing from 1 to 1.1 takes 0.05 s and shrinking back another
			// 0.05 s. MoveTowards returns the target itself once it is within one step, so the
			// exact comparisons are reached. A BeginAnim during the shrink restarts growth from
			// the current scale.
			scaleObject.localScale = Vector3.MoveTowards (scaleObject.localScale, scaleTarget, 2 * Time.deltaTime);
			if (scaleObject.localScale == scaleTarget) {
				state = 2;
			}
		} else if (state == 2) {
			scaleObject.localScale = Vector3.MoveTowards (scaleObject.localScale, Vector3.one, 2 * Time.deltaTime);
			if (scaleObject.localScale == Vector3.one) {
				state = 0;
			}
		}
	}
}
