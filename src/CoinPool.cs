/*
 * Fixed pool of PoolCoin coins. Init instantiates them all and parks them inactive, and AddCoin
 * configures the first inactive one. ReSpawn or Destroy hide coins again. A coin is free exactly
 * when its GameObject is inactive, so AddCoin drops the request when every coin is active.
 * OnEatCoin runs after a coin's flight, checks whether its segment is cleared and launches a
 * flying coin effect.
 */
using UnityEngine;

public class CoinPool : MonoBehaviour {
	public static CoinPool _this;
	public int PoolCoin = 200;
	public CoinObstacle _coinModel;

	private CoinObstacle[] CoinList;
	void Awake(){
		_this = this;
	}
	public void Init(){
		Transform thisTransform = this.transform;
		CoinList = new CoinObstacle[PoolCoin];
		for (int i = 0; i < CoinList.Length; i++) {
			CoinObstacle current = Instantiate (_coinModel, Vector3.zero, Quaternion.identity);
			current.transform.parent = thisTransform;
			CoinList [i] = current;
			current.Init ();
		}
	}
	public void AddCoin(Vector3 position, float radius, GroupCoinObstacle fromGroupCoin, int segmentIndex, bool isEnableTrickShotGold){
		for (int i = 0; i < CoinList.Length; i++) {
			if (!CoinList [i].gameObject.activeSelf) {
				CoinList [i].Config (position, radius, fromGroupCoin, segmentIndex, isEnableTrickShotGold);
				break;
			}
		}
	}
	public void ReSpawn(){
		for (int i = 0; i < CoinList.Length; i++) {
			CoinList [i].gameObject.SetActive (false);
		}
	}
	public void Destroy(int segmentIndex){
		for (int i = 0; i < CoinList.Length; i++) {
			// Coins in state 1 are mid-flight and are left active, so their coroutine still
			// finishes and credits the pickup.
			if (CoinList [i].gameObject.activeSelf && CoinList [i]._currentIndexSegment == segmentIndex && CoinList [i]._state != 1) {
				CoinList [i].gameObject.SetActive (false);
			}
		}
	}
	public void OnEatCoin(CoinObstacle coin){
		// The trick shot completes when no active coin shares the eaten coin's segment index. The
		// eaten coin is already inactive, and coins hidden by Destroy count as gone too.
		if (coin.IsEnableTrickShotGold) {
			bool isAllCoinEaten = true;
			for (int i = 0; i < CoinList.Length; i++) {
				if (CoinList [i].gameObject.activeSelf && CoinList [i]._currentIndexSegment == coin._currentIndexSegment) {
					isAllCoinEaten = false;
					break;
				}
			}
			if (isAllCoinEaten) {
				MainCharacter._this.CompleteTrickShot (MainCharacter.enumTypeTrickShot.CollectCompleteFormOfCoin);
			}
		}
        // The flying coin starts one unit below the character along its up axis.
        EffectFlyingCoin._this.AddFlyingCoin(MainCharacter._this._transform.position - MainCharacter._this._transform.up * 1);
	}
}
