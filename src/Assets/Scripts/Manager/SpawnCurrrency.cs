using UnityEngine;

public class SpawnCurrrency : Singleton<SpawnCurrrency> {

	public CoinSpawnController coinPrefab;
	public float spread;

	// Each coin bursts out around the start, then flies to the end.
	public void Spawn(Vector3 from, Vector3 to, int number) {
		for(int i = 0; i < number; ++i) {
			CoinSpawnController coin = SimplePool.Spawn(coinPrefab);
			coin.transform.SetParent(transform);
			coin.transform.position = from;
			coin.SpawnCoin(from + new Vector3(Random.Range(-spread, spread), Random.Range(-spread, spread), 0), to);
		}
	}
}
