/*
 * Pools particle bursts played when a coin is collected. Start builds Cached slots: slot 0 is the
 * Model object itself and the rest are clones parented here. Respawn then hides every slot.
 * AddPartical activates the first hidden slot, replays its particle systems and pulses the coin
 * counter, and a coroutine hides the slot again after 3 s to free it. When every slot is active, a
 * call does nothing.
 */
using UnityEngine;
using System.Collections;

public class CoinEatingEffectManager : MonoBehaviour {
	public static CoinEatingEffectManager _this;
	public GameObject Model;
	public int Cached = 30;

	private ModelDetail[] listModel;

	void Awake(){
		_this = this;
	}
	void Start () {
		listModel = new ModelDetail[Cached];
		for (int i = 0; i < listModel.Length; i++) {
			listModel [i] = new ModelDetail ();
			if (i == 0) {
				listModel [i].Parent = Model;
			} else {
				listModel [i].Parent = Instantiate (Model);
				listModel [i].Parent.transform.SetParent (this.transform);
				RectTransform rect = listModel[i].Parent.GetComponent<RectTransform> ();
				rect.anchoredPosition = Vector2.zero;
			}
			// Each slot's particle systems are collected once, so a burst can replay without
			// searching the hierarchy again.
			listModel [i].listPartical = listModel [i].Parent.GetComponentsInChildren<ParticleSystem> ();
			listModel [i].currentCoroutine = null;
		}
		Respawn ();
	}
	public void Respawn(){
		for (int i = 0; i < listModel.Length; i++) {
			listModel [i].Parent.SetActive (false);
			// Stopping the pending coroutine keeps an old 3 s timer from hiding the slot after it
			// has been reused.
			if (listModel [i].currentCoroutine != null) {
				StopCoroutine (listModel [i].currentCoroutine);
				listModel [i].currentCoroutine = null;
			}
		}
	}
	public void AddPartical(){
		for (int i = 0; i < listModel.Length; i++) {
			if (!listModel [i].Parent.activeSelf) {
				listModel [i].Parent.SetActive (true);
				listModel [i].currentCoroutine = StartCoroutine (PlayPartical (listModel [i]));
                EffectCoinAdd._this.BeginAnim();
				break;
			}
		}
	}
	IEnumerator PlayPartical(ModelDetail modelDetail){
		for (int i = 0; i < modelDetail.listPartical.Length; i++) {			
			// Simulate(0) rewinds the systems so a reused slot starts from the beginning; it also
			// pauses them, so Play starts the burst.
			modelDetail.listPartical [i].Simulate (0);
			modelDetail.listPartical [i].Play ();
		}
		yield return new WaitForSeconds (3f);
		modelDetail.Parent.SetActive (false);
	}
	/// <summary>
	/// ModelDetail is a struct, so changes are written through listModel[i]. The copy handed to
	/// PlayPartical is enough because only its references are used.
	/// </summary>
	struct ModelDetail{
		public GameObject Parent;
		public ParticleSystem[] listPartical;
		public Coroutine currentCoroutine;
	}
}
