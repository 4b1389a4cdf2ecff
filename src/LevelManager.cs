/*
 * Shows or removes level objects by their numeric names. In menu mode it hides levels already
 * passed or still locked, with locking applied only to ids above 2. In play it keeps the current
 * level, plus City1 for level ids 2 and 3, and destroys the others.
 */
using UnityEngine;
using System;

public class LevelManager : MonoBehaviour {
    public bool isForMenu = true;
	public bool dontDeactivateTestMode = false;
	public GameObject[] levels;

	// Use this for initialization
	void Awake () {
		int lvlNumber;
		if(isForMenu) {
			foreach(GameObject level in levels) {
				// A name that is not a number parses as 0.
				Int32.TryParse(level.name, out lvlNumber);
				Level l = Levels.instance.getByIndex(lvlNumber);
				if(l != null) {
					if(PlayerModel.instance.isLevelPassed(l.id) || (!PlayerModel.instance.isLevelPassed(l.unlockerLevelId) && l.id > 2)) {
						if(level.activeSelf && !dontDeactivateTestMode) {
							level.SetActive(false);
						}
					} else {
						if(!level.activeSelf) {
							level.SetActive(true);
						}
					}
				}
			}
		} else {
			foreach(GameObject level in levels) {
				if(level.name == "City1") {
					if(GameManager.instance.getCurrentLevel().id == 3 || GameManager.instance.getCurrentLevel().id == 2) {
						level.SetActive(true);
					} else {
						Destroy(level);
					}
				} else {
					Int32.TryParse(level.name, out lvlNumber);
					if(GameManager.instance.getCurrentLevel().id != lvlNumber) {
						// Inactive non-matching levels stay in the scene.
						if(level.activeSelf) {
							Destroy(level);
						} 
					} else {
						if(!level.activeSelf) {
							level.SetActive(true);
						}
					}
				}
			}
		}
	}
}
