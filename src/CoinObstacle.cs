/*
 * A pooled coin that CoinPool activates with Config and that flies into the character once
 * collected. Init must run once first, because it caches the transform that Config writes to.
 * _state is -1 while idle, 0 while placed and 1 while flying; OnCoinMagnus moves only from 0 to 1,
 * so a coin is pulled once. The flight coroutine runs on CoinPool rather than on the coin. When it
 * ends, it credits the character, deactivates the coin and reports it to CoinPool.
 */
using Obrenex.Util;
using System.Collections;
using UnityEngine;


public class CoinObstacle : MonoBehaviour {
    [HideInInspector] public int _currentIndexSegment;
    [HideInInspector] public bool IsEnableTrickShotGold;
    public SphereCollider MagnusColide;
    public float SpeedMagnus = 30f;
	public float SpeedAdd = 2f;
	public GroupCoinObstacle FromGroupCoin;
	[HideInInspector] public int _state = -1;

	private Transform _transform;
	private float CurrentSpeed;

	public void Init(){
		_state = -1;
		_transform = this.transform;
		gameObject.SetActive (false);
	}
    public void Config(Vector3 position, float radius, GroupCoinObstacle fromGroupCoin, int indexSegment, bool isEnableTrickShotGold){
        _currentIndexSegment = indexSegment;
        FromGroupCoin = fromGroupCoin;
        _transform.position = position;
		_state = 0;
		CurrentSpeed = SpeedMagnus;
		MagnusColide.radius = radius;
        gameObject.SetActive (true);
        IsEnableTrickShotGold = isEnableTrickShotGold;
    }
	public void OnCoinMagnus(){
		if(_state == 0){
			_state = 1;
			CurrentSpeed = SpeedMagnus;
			CoinPool._this.StartCoroutine(PlayAnimMagnus());
		}
	}
	IEnumerator PlayAnimMagnus(){
		Vector3 charHeight = Vector3.down * 0.3f;
		// The offset is measured from a point 0.3 below and 0.5 ahead of the character. Each frame
		// the coin is redrawn relative to that point as the character moves, so it follows the
		// character while the offset shrinks.
		Vector3 offsetDistance = _transform.position - (MainCharacter._this._transform.position + charHeight + MainCharacter._this._transform.forward * 0.5f);
		float timeMove = 0.2f;
		float currentTime = timeMove;
		Vector3 currentDistance;
		while (currentTime > 0) {
			// t counts down from 1 toward 0 over 0.2 s of frame time and scales each axis of the
			// offset through EaseInQuad.
			float t = currentTime / timeMove;
			currentDistance = Vector3.zero;
			currentDistance.x = StaticFunction.EaseInQuad (0.0f, offsetDistance.x, t);
			currentDistance.y = StaticFunction.EaseInQuad (0.0f, offsetDistance.y, t);
			currentDistance.z = StaticFunction.EaseInQuad (0.0f, offsetDistance.z, t);
			currentTime -= Time.deltaTime;
			_transform.position = MainCharacter._this._transform.position + charHeight + MainCharacter._this._transform.forward * 0.5f + currentDistance;
			yield return null;
		}
		// The coin is deactivated before OnEatCoin because CoinPool looks for coins still active
		// in the segment, and this one must not count.
		MainCharacter._this.OnTriggerCoinObstacle ();
		gameObject.SetActive (false);
		CoinPool._this.OnEatCoin (this);
		_state = -1;
	}
}
