/*
 * Drives one enemy as a state machine over the command flags of its base class. Each Update
 * advances the frame counter, pauses while frozen, syncs the Animator, handles death, then runs
 * the one active state. doCommand switches states and restarts the shared timer, which most states
 * use for a randomized duration. Idle can end in aiming when the player is visible, aiming ends in
 * shooting once turned toward the player, and shooting ends in reload or sit. Hits on this enemy
 * or nearby ones push it toward aiming.
 */
using UnityEngine;

public class EnemyScript : AbstractEnemyScript {

	/// <summary>
	/// Updated only on every fourth aim frame and read on even frames, so the visibility raycast is
	/// not repeated every frame.
	/// </summary>
	private bool cachedPlayerVisibleForFire;
	/// <summary>
	/// Set when a move is still slow one second after it started; the next walkAimed or run then
	/// picks a random direction instead of heading at the player.
	/// </summary>
	private bool isGoneOnBlocker;
	/// <summary>
	/// Measured speeds below which a move counts as not moving or not yet running.
	/// </summary>
	private float realMinWalkSpeed = 0.2f;
	private float realMinRunSpeed = 2.0f;
	private float currentSpeed;

	void Start() {
		base.Start();
	}

	void Update () {
		updateFrameCounter();
		// While frozen, the animator is paused and no behavior runs; it resumes on the first
		// unfrozen frame.
		if(freezeController.isFreezed()) {
			animator.enabled = false;
			return;
		} else if(!animator.enabled) {
			animator.enabled = true;
		}
		updateAnimator();

		if(checkIfDeadDoActions()) {
			return;
		}

		// States are checked in fixed priority: reload, sit, shoot, aim, then movement or idle.
		if(reloadCommand) {
			if(timer.startTimer(reloadTime)) {
				return;
			}
			if(timer.isTimeFinished()) {
				resetAllCommands();
				doCommand("aim");
			}
		} else if (sitCommand) {
			// Sitting lowers the collider; when the randomized time ends, the enemy stands and
			// aims again.
			if(timer.startTimer(getRandValue(sitTime))) {
				moveScript.sitDown();
				return;
			}
			if(timer.isTimeFinished()) {
				resetAllCommands();
				moveScript.standUp();
				doCommand("aim");
			}
		} else if(shootCommand) {
			if(timer.startTimer(getRandValue(shootingTime))) {
				return;
			}
			// Aim direction and turning refresh only every third frame, while firing is tried
			// every frame.
			if(checkNthFrame(3)) {
				getVectorToPlayer();
			}
			if(checkNthFrame(3)) {
				moveScript.lookTo(vectorToPlayer, aimSpeed);
			}
			vpShooter.TryFire();
			if(timer.isTimeFinished()) {
				if(keepPositionMode) {
					doCommand("sit");
				} else {
					doCommand("reload");
				}
			}
		} else if(aimCommand) {
			// A keepPositionMode enemy never takes the startTimer path here; it keeps turning
			// toward the player on even frames and decides only when the timer reports finished.
			if(keepPositionMode) {
				if(checkNthFrame(2)) {
					getVectorToPlayer();
					moveScript.lookTo(vectorToPlayer, aimSpeed);
				}
				if(timer.isTimeFinished()) {
					if(checkIfPlayerVisible(firePlayerRange)) {
						GameMusicManager.instance.changeToBattleMode();
						doCommand("shoot");
					} else {
						playerNotVisibleForFire();
					}
				}
				return;
			}
			if(timer.startTimer(getRandValue(aimTime))) {
				cachedPlayerVisibleForFire = false;
				return;
			}
			// On frames divisible by 4 this visibility check runs before the turn below, which
			// also fires on those frames; losing sight within 5 units makes the enemy walk instead
			// of giving up.
			if(checkNthFrame(4)) {
				if(checkIfPlayerVisible(firePlayerRange)) {
					cachedPlayerVisibleForFire = true;
				} else {
					if(checkIfTooCloseToPlayer()) {
						doCommand("walk");
						return;
					}
					playerNotVisibleForFire();
					return;
				}
			}
			if(checkNthFrame(2) && cachedPlayerVisibleForFire) {
				getVectorToPlayer();
				// lookTo returns true within 10 degrees of the player, which starts shooting.
				if(moveScript.lookTo(vectorToPlayer, aimSpeed)) {
					GameMusicManager.instance.changeToBattleMode();
					doCommand("shoot");
					return;
				} else if(!timer.isTimeFinished()) {
					return;
				}
			}
			if(timer.isTimeFinished()) {
				playerNotVisibleForFire();
			}

		} else {
			currentSpeed = moveScript.getCurrentSpeed();
			compareCurrentSpeedAndSpeedParamAndDoActions(currentSpeed);
			// Idle branch: no move command and nearly still, as after "look".
			if(currentSpeed < realMinWalkSpeed && !walkCommand && !walkAimedCommand && !runCommand) {
				if(timer.startTimer(getRandValue(lookArroundTime))) {
					if(checkIfPlayerVisible(firePlayerRange)) {
						doCommand("aim");
						return;
					}
					if(checkIfTooCloseToPlayer()) {
						doCommand("walk");
						return;
					}
				}
				// Between the start and the end of the idle period, the player is looked for every
				// fourth frame.
				if(!keepPositionMode && checkNthFrame(4) && checkIfPlayerVisible(firePlayerRange)) {
					doCommand("aim");
					return;
				}
				if(timer.isTimeFinished()) {
					if(checkIfPlayerVisible(firePlayerRange)) {
						doCommand("aim");
						return;
					}
					playerNotVisibleForFire();
				}
			} else if(walkCommand) {
				if (currentSpeed > realMinWalkSpeed) {
					acceleratingNow = false;
					isGoneOnBlocker = false;
				}
				if(timer.startTimer(getRandValue(walkTime))) {
					playerRevealed = false;
					Invoke("extraCheckAcceleration", 1.0f);
					if(checkDistanceFromStartPosition()) {
						moveScript.setRandomDirection();
					} else {
						moveScript.setDirection(getVectorToStartPosition());
					}
				}
				// move is called every frame because MoveScript applies the queued horizontal
				// motion once per Update and then clears it.
				moveScript.move(moveScript.walkSpeed);
				if(timer.isTimeFinished()) {
					// "look" clears all flags, so the next frame takes the idle branch.
					doCommand("look");
				}
			} else if (walkAimedCommand) {
				if (currentSpeed > realMinWalkSpeed) {
					acceleratingNow = false;
					isGoneOnBlocker = false;
				}
				if(timer.startTimer(getRandValue(walkTime))) {
					Invoke("extraCheckAcceleration", 1.0f);
					if((playerRevealed || agressiveMode) && !isGoneOnBlocker) {
						moveScript.setDirection(getVectorToPlayerSpread(4));
					} else {
						moveScript.setRandomDirection();
					}
				}
				// No return follows, so the move and timer check below still run on this frame.
				if(checkIfTooCloseToPlayer()) {
					doCommand("aim");
				}
				moveScript.move(moveScript.walkSpeed * 0.8f);
				if(timer.isTimeFinished()) {
					if(checkIfPlayerVisible(firePlayerRange)) {
						doCommand("aim");
					} else {
						playerNotVisibleForFire();
					}
				}
			} else if(runCommand) {
				if (currentSpeed > realMinRunSpeed) {
					acceleratingNow = false;
					isGoneOnBlocker = false;
				}
				if(timer.startTimer(getRandValue(runTime))) {
					Invoke("extraCheckAcceleration", 1.0f);
					if((playerRevealed || agressiveMode) && !isGoneOnBlocker) {
						// Runs use a much wider spread than walkAimed, 20 units against 4.
						moveScript.setDirection(getVectorToPlayerSpread(20));
					} else {
						moveScript.setRandomDirection();
					}
				}
				if(checkIfTooCloseToPlayer()) {
					doCommand("aim");
				}
				moveScript.move(moveScript.runSpeed);
				if(timer.isTimeFinished()) {
					if(checkIfPlayerVisible(firePlayerRange)) {
						doCommand("aim");
					} else {
						playerNotVisibleForFire();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// A move that has left its acceleration phase but is under 0.2 units per second is taken as
	/// stuck.
	/// </summary>
	protected void compareCurrentSpeedAndSpeedParamAndDoActions(float currentSpeed) {
		if(walkCommand || walkAimedCommand || runCommand) {
			if(currentSpeed < realMinWalkSpeed && !acceleratingNow) {
				if(agressiveMode) {
					runOrWalkAimedForAttack();
				} else {
					doCommand("look");
				}
			}
		}
	}

	/// <summary>
	/// Invoked one second after a move starts; if acceleratingNow is still set and speed is low,
	/// the move is marked as blocked and the flag is cleared, so the stuck check acts on the next
	/// Update.
	/// </summary>
	protected void extraCheckAcceleration() {
		if(walkCommand || walkAimedCommand || runCommand) {
			if(currentSpeed < realMinWalkSpeed && acceleratingNow) {
				acceleratingNow = false;
				isGoneOnBlocker = true;
			}
		}
	}

	/// <summary>
	/// Order of fallbacks: keepPositionMode sits, aggressive attacks, seeing the player within
	/// seePlayerRange attacks, otherwise wander with playerRevealed cleared.
	/// </summary>
	protected void playerNotVisibleForFire() {
		if(keepPositionMode) {
			doCommand("sit");
		} else if(agressiveMode) {
			runOrWalkAimedForAttack();
		} else if(checkIfPlayerVisible(seePlayerRange)) {
			runOrWalkAimedForAttack();
		} else {
			playerRevealed = false;
			doCommand("walk");
		}
	}

	protected void runOrWalkAimedForAttack() {
		// Random.Range(0, 100) yields 0 to 99, so with the default 50 there are 51 runs in 100.
		if(Random.Range(0, 100) <= runningAttacksPercent) {
			doCommand("run");
		} else {
			doCommand("walkAimed");
		}
	}

	public void buddieHitMessage() {
		// Ignored while dead or already attacking by shooting, running or walkAimed; other states
		// are interrupted.
		if(health >= 0.1f && !shootCommand && !runCommand && !walkAimedCommand) {
			playerRevealed = true;
			if(keepPositionMode) {
				doCommand("sit");
			} else {
				doCommand("aim");
			}
		}
	}
	
	protected override void ownHitMessage() {
		// Marks the player as revealed even in keepPositionMode, where the command itself does not
		// change.
		if(health >= 0.1f && !shootCommand) {
			playerRevealed = true;
			if(!keepPositionMode) {
				doCommand("aim");
			}
		}
	}
}
