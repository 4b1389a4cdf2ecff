using UnityEngine;

/// <summary>
/// On the player: starts the mission, puts the player at the level's start and runs the level
/// timer.
/// </summary>
public class PlayerScript : MonoBehaviour {

	public TextMesh menuBar;
	private static vp_FPPlayerEventHandler playerEventHandler;
	private TimerUtil levelTimer;

	void Awake () {
		GameManager.instance.awakeGame();
	}

	void Start () {
		playerEventHandler = GetComponent<vp_FPPlayerEventHandler>();
		GameManager.startGame(playerEventHandler);
		Level level = GameManager.instance.getCurrentLevel();
		transform.position = level.startPosition;
		transform.rotation = Quaternion.Euler(level.startRotation);
		if(GameManager.instance.isTimeTrackerNeeded()) {
			levelTimer = new TimerUtil();
			levelTimer.startTimer(level.gameDuration);
		}
	}

	void Update () {
		if(levelTimer != null && levelTimer.isTimeFinished() && !GameManager.instance.isGameFinished) {
			levelTimer = null;
			GameManager.instance.timerFinished();
		}
	}

	public static bool getIsSitDowned() {
		return playerEventHandler != null && playerEventHandler.Crouch.Active;
	}
}
