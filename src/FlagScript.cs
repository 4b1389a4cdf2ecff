using UnityEngine;

/// <summary>
/// A flag of an attack mission, on a trigger collider: every entry is reported, and once the player
/// has captured it, no later entry counts.
/// </summary>
public class FlagScript : MonoBehaviour {

	private bool captured;

	void OnTriggerEnter(Collider other) {
		if(captured) {
			return;
		}
		captured = other.tag == "Player";
		GameManager.instance.enterPositionEvent(other.tag);
	}
}
