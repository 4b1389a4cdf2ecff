/*
 * Caches the sibling EnemyScript and a new TimerUtil in Awake for subclasses to use.
 */
using UnityEngine;

public abstract class AbstractBehavior :MonoBehaviour {

	protected EnemyScript enemyScript;
	protected TimerUtil timer;
    // Use this for initialization
	void Awake () {
		enemyScript = gameObject.GetComponent<EnemyScript>();
		timer = new TimerUtil();
	}

}
