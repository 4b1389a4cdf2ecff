using UnityEngine;

/// <summary>
/// An enemy born position: it registers with the game mode, spawns its enemies at its place and
/// reports itself defeated once all of them are gone.
/// </summary>
public class BornScript : MonoBehaviour {

	/// <summary>
	/// Handed to each enemy by installBornParams; 0 keeps the enemy's own value.
	/// </summary>
	public class EnemyParams {
		public int buddyFeelRadius;
		public float seePlayerRange;
		public float firePlayerRange;
		public float maxDistanceFromPosition;
		public float walkTime;
		public float runTime;
		public float lookArroundTime;
		public float sitTime;
		public float aimTime;
		public int runningAttacksPercent;
		public float freezeDistance;
	}

	public GameObject enemyPrefab;
	public int enemiesCount = 1;
	public bool keepPosition;
	public bool agressive;
	public EnemyParams enemyParams = new EnemyParams();
	private int diedCount;

	void Start () {
		GameManager.instance.registerAsBornPosition();
		for(int i = 0; i < enemiesCount; i++) {
			GameObject enemy = Instantiate(enemyPrefab, transform.position, transform.rotation) as GameObject;
			AbstractEnemyScript enemyScript = enemy.GetComponent<AbstractEnemyScript>();
			enemyScript.setBornPosition(gameObject);
			if(keepPosition) {
				enemyScript.keepPositionMessage();
			}
			if(agressive) {
				enemyScript.beAgressiveMessage();
			}
			enemyScript.installBornParams(enemyParams);
		}
	}

	void enemyDied() {
		diedCount++;
		if(diedCount == enemiesCount) {
			GameManager.instance.bornPositionDefeatedEvent();
		}
	}
}
