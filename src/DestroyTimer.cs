using UnityEngine;

public class DestroyTimer : MonoBehaviour {

	public float lifeTime = 10;

	// Read in Start, so a lifeTime set right after AddComponent counts.
	void Start () {
		Invoke("destroyObject", lifeTime);
	}

	void destroyObject() {
		Destroy(gameObject);
	}
}
