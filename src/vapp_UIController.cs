using UnityEngine;

/// <summary>
/// On "RootUI": opens the win or death menu and pauses the game.
/// </summary>
public class vapp_UIController : MonoBehaviour {

	public GameObject winMenu;
	public GameObject deathMenu;

	public void openWinMenu(bool endGame) {
		winMenu.SetActive(true);
		vp_TimeUtility.Paused = true;
	}

	public void openDeathMenu() {
		deathMenu.SetActive(true);
		vp_TimeUtility.Paused = true;
	}
}
