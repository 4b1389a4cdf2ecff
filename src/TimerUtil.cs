using UnityEngine;

/// <summary>
/// A timer on game time, so a pause stops it. After reset and until the next start it counts as
/// finished.
/// </summary>
public class TimerUtil {

	private bool running;
	private float finishTime;

	public void reset() {
		running = false;
		finishTime = 0;
	}

	/// <summary>
	/// Starts only a timer that is not running: true when it started, false while one runs.
	/// </summary>
	public bool startTimer(float seconds) {
		if(running) {
			return false;
		}
		running = true;
		finishTime = Time.time + seconds;
		return true;
	}

	public bool isTimeFinished() {
		return Time.time >= finishTime;
	}
}
