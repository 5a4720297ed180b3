/*
 * Spawns a random enemy prefab at a spawn point each time a randomized timer runs out, while the
 * game is neither paused nor over.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour {

	public GameObject[] enemies;
	public Transform spawnPoint;
	private GameObject lastEnemy;
	private float bTime;
	private float bTimer;
	public float minBTime = 2;
	public float maxBTime = 4;
	public float initialDelay;
	public float heightRandomness=0;
	public EnemySpawner.SpawnCriteria spawnCriteria = SpawnCriteria.AfterDeathOfLastEnemy;
	public enum SpawnCriteria
	{
		AfterDeathOfLastEnemy,
		AfterBirthOfLastEnemy
	}
	public EnemyMoveDirection enemyMoveDirection = EnemyMoveDirection.Right;

	// Use this for initialization
	void Start () {
		// The first wait adds initialDelay: with min 2, max 4 and delay 1 it falls between 3 and 5
		// seconds.
		bTime = Random.Range (minBTime, maxBTime)+initialDelay;
	}
	
	// Update is called once per frame
	void Update () {
		if (GameState.state == GameState.States.Over || GameState.state == GameState.States.Pause) {
			return;
		}

		// In AfterDeathOfLastEnemy mode the timer only runs while no spawned enemy remains, since
		// a destroyed object compares equal to null.
		if (lastEnemy == null || spawnCriteria == EnemySpawner.SpawnCriteria.AfterBirthOfLastEnemy) {
			bTimer += Time.deltaTime;	
		}

		if (bTimer >= bTime) {
			bTimer = 0;
			MakeNewEnemy();
		}

	}

	void MakeNewEnemy()
	{
		lastEnemy = Instantiate (
			enemies[Random.Range(0,enemies.Length)], 
			spawnPoint.position+Vector3.up*Random.Range(-heightRandomness,heightRandomness), 
			spawnPoint.rotation
			) as GameObject;
		lastEnemy.SetActive (true);
		lastEnemy.SendMessage ("SetDirection",enemyMoveDirection,SendMessageOptions.DontRequireReceiver);
		bTime = Random.Range (minBTime, maxBTime);
	}
}
