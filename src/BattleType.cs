/*
 * Runs a game mode won by defeating the registered enemy born positions; other events are ignored.
 */
using UnityEngine;

public class BattleType : AbstractType {

	private int defeatedBornPositionsCount = 0;

	public BattleType() {
	}
	
	public override void gameStart() {
	}

	public override void enterPositionEvent(string info) {
	}

	public override void timerFinished() {
	}

	public override void addKill() {
	}

	public override void bornPositionDefeatedEvent() {
		defeatedBornPositionsCount++;

		// Uses >=, so with zero registered positions the first defeat already wins.
		if (defeatedBornPositionsCount >= registeredBornPositionsCount) {
			GameManager.instance.doWinAction();
		}
	}
}
