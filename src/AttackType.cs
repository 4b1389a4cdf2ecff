/*
 * Runs a flag-capture mode: each "Player" position entry counts one flag, reaching the current
 * level's flagsCount triggers the win action, and an expired timer triggers the death action.
 */
using UnityEngine;

public class AttackType : AbstractType {

	private int capturedFlags = 0;

	public AttackType() {
	}

	public override void gameStart() {
	}

	public override void checkWin() {
	}

	public override void addKill() {
	}

	// time is up -> player loss ;)
	public override void timerFinished() {
		GameManager.instance.doDeathAction();
	}

	public override void shotEvent(string info) {
	}
	
	public override void enterPositionEvent(string info) {
		if (info == "Player") {
			capturedFlags++;
			if (capturedFlags >= GameManager.instance.getCurrentLevel().flagsCount)
			{
				GameManager.instance.doWinAction();
			}
			else
			{
				SoundEffects.instance.playSound(SoundEffects.instance.winMenu);
				// With 3 flags and 1 captured, both the stored and the shown hint read "2 flags
				// remaining".
				GameManager.instance.getCurrentLevel().hintMessage = GameManager.instance.getCurrentLevel().flagsCount - capturedFlags + " flags remaining";
				GameManager.showHint(GameManager.instance.getCurrentLevel().flagsCount - capturedFlags + " flags remaining");
			}
		}
	}
}
