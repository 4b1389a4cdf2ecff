using UnityEngine;

public class EnemyLeavePickupScript : MonoBehaviour {

	public GameObject[] enemyPickups;

	public void Die() {
		Invoke("leavePickup", 2.5f);
	}

	void leavePickup() {
		// Integer Random.Range excludes its upper bound, so k runs from 0 to Length-1. Index 0 is
		// rerolled when the roll is 81..99, about 19% of the time.
		int k = Random.Range(0, enemyPickups.Length);
		if(k == 0 && Random.Range(0, 100) > 80) {
			k = Random.Range(1, enemyPickups.Length);
		}
		GameObject pickup = Instantiate(enemyPickups[k]) as GameObject;
		pickup.transform.position = transform.position + new Vector3(0, 0.5f, 0);
		if(pickup.GetComponent<vp_Respawner>() != null) {
			pickup.GetComponent<vp_Respawner>().enabled = false;
		}
		DestroyTimer dt = pickup.AddComponent<DestroyTimer>();
		dt.lifeTime = 25f;
	}
}
