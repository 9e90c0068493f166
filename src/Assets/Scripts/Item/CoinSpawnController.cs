/*
 * Moves a pooled coin in two timed legs on unscaled time, so Time.timeScale does not slow it. The
 * first leg runs from the current position to a target, then there is a short hold, then a second
 * leg runs to an end point before the coin returns itself to the pool.
 */
using UnityEngine;

public class CoinSpawnController : MonoBehaviour {

	public float timeSpawnDefault;
	public float timeMoveDefault;
	private Vector3 targetPos;
	private Vector3 endPos;
	private float timeSpawn;
	private float timeMove;
	private float timeDelayMove;
	private Vector3 speedSpawn;
	private Vector3 speedMove;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The phases run one after another: spawn leg, a 0.2 s hold, move leg, then despawn. Each
		// phase ends once its timer reaches zero or below.
		if(timeSpawn > 0) {
			timeSpawn -= Time.unscaledDeltaTime;
			transform.position += speedSpawn * Time.unscaledDeltaTime;
		}
		else if (timeDelayMove > 0) {
			timeDelayMove -= Time.unscaledDeltaTime;
		}
		else if (timeMove > 0) {
			timeMove -= Time.unscaledDeltaTime;
			transform.position += speedMove * Time.unscaledDeltaTime;
		} else {
			SimplePool.Despawn(gameObject);
		}
	}

	public void SpawnCoin(Vector3 target, Vector3 end) {
		targetPos = target;
		endPos = end;
		timeDelayMove = 0.2f;
		timeSpawn = timeSpawnDefault;
		timeMove = timeMoveDefault;
		// Velocity is distance over duration, so a target 3 units away with timeSpawnDefault 0.5
		// gives 6 units per second. Both defaults must be nonzero, and the coin must already be
		// placed before this call.
		speedSpawn = (target - transform.position) / timeSpawnDefault;
		speedMove = (end - target) / timeMoveDefault;
	}
}
