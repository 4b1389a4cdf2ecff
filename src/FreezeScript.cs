using UnityEngine;

/// <summary>
/// Freezes its enemy while the player is farther away than freezeDistance.
/// </summary>
public class FreezeScript : MonoBehaviour {

	public float freezeDistance = 50;
	private GameObject player;

	public bool isFreezed() {
		if(player == null) {
			player = GameObject.FindGameObjectWithTag("Player");
		}
		return Vector3.Distance(player.transform.position, transform.position) > freezeDistance;
	}
}
