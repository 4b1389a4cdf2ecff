/*
 * Holds the state and helpers shared by enemy behaviors. A subclass runs a state machine over the
 * command flags set through doCommand, and updateAnimator copies those flags into the Animator
 * each frame. Tuning values come from the inspector and can be overridden by installBornParams
 * when the enemy is spawned. Damage lowers health, alerts nearby enemies by SendMessage, then
 * calls the subclass through ownHitMessage. Player queries use an object found once by tag and
 * cached, and most distance checks ignore height through makeYtoZero. The frame counter lets
 * callers run costly checks only on some frames.
 */
using UnityEngine;

public abstract class AbstractEnemyScript : MonoBehaviour {

	/// <summary>
	/// Set by the movement commands and cleared by resetAllCommands; subclasses clear it once the
	/// body reaches speed, so a slow start is not taken for being stuck.
	/// </summary>
	protected bool acceleratingNow;
	/// <summary>
	/// Health on a 0 to 100 scale; Damage scales incoming damage by 100, and anything under 0.1
	/// counts as dead.
	/// </summary>
	protected float health = 100;
	public int buddyFeelRadius = 10;
	public float aimSpeed = 5;
    public float seePlayerRange = 10;
    public float firePlayerRange = 10;
	public float maxDistanceFromPosition = 10;
	/// <summary>
	/// Command flags: doCommand clears them all before setting at most one, and updateAnimator
	/// mirrors them to Animator bools of the same names.
	/// </summary>
	protected bool aimCommand;
	protected bool shootCommand;
	protected bool reloadCommand;
	protected bool sitCommand;
	
	protected bool runCommand;
	protected bool walkCommand;
	protected bool walkAimedCommand;
	

	/// <summary>
	/// Base durations in seconds; the subclass passes most of them through getRandValue, so each
	/// use varies around this value.
	/// </summary>
	public float sitTime = 2f;
	public float reloadTime = 1f;
	public float aimTime = 3f;
	public float walkTime = 5f;
	public float runTime = 5f;
	public float shootingTime = 5f;
	public float lookArroundTime = 5f;
	public float deadViewTime = 5f;
	/// <summary>
	/// Chance out of 100 of choosing run over walkAimed for an attack.
	/// </summary>
	public int runningAttacksPercent = 50;

	public float height = 1.6f;

	protected bool playerRevealed;
	protected bool isDead;
	protected Vector3 vectorToPlayer;
	
	/// <summary>
	/// Heights added to the player's position: the first is added to the target collider's center
	/// for visibility, the second to the player's pivot for aiming.
	/// </summary>
	private float playerVisibilityHeight = 0.3f;
	private float playerShootPositionHeight = 0.8f;

	protected TimerUtil timer;
	protected Animator animator;
    protected MoveScript moveScript;
	protected vp_Shooter vpShooter;
	/// <summary>
	/// Found by the Player tag on first use and reused afterwards.
	/// </summary>
	private GameObject cachedPlayerObject;
	protected FreezeScript freezeController;
	public GameObject bornPosition;
	public bool agressiveMode;
	public bool keepPositionMode;
	/// <summary>
	/// Horizontal anchor for the wander radius; assigned only in installBornParams, from the
	/// collider center.
	/// </summary>
	protected Vector3 startPosition;
	
	/// <summary>
	/// Cycles through 0 to 99 and is read by checkNthFrame.
	/// </summary>
	protected int frameCounter;

	void Awake () {
		timer = new TimerUtil();
		freezeController = gameObject.GetComponent<FreezeScript>();
		vpShooter = gameObject.GetComponentInChildren<vp_Shooter>();
		// Passes the eye height to the shooter found in children, so a vp_Shooter child is
		// required before Awake runs.
		vpShooter.setFirePointFix(new Vector3(0, height, 0));
		moveScript = GetComponent<MoveScript>();
	}
	
	// Use this for initialization
	protected void Start () {
		animator = GetComponent<Animator>();
	}
	
	protected void updateAnimator() {
		animator.SetBool("shoot", shootCommand);
		animator.SetBool("aim", aimCommand);
		animator.SetBool("sit", sitCommand);
		animator.SetBool("reload", reloadCommand);
		animator.SetFloat("health", health);
		animator.SetBool("walkAimed", walkAimedCommand);
		animator.SetBool("walk", walkCommand);
		animator.SetBool("run", runCommand);
		animator.SetFloat("speed", moveScript.getCurrentSpeed()); 
	}

	public void Die() {
		// Zero health is picked up by the subclass's death check on its next Update; bornPosition,
		// when set, is told through SendMessage.
		health = 0;
        if(bornPosition == null) {
			return;
		}
		bornPosition.SendMessage("enemyDied");
	}

	public void Damage(vp_DamageInfo damageInfo) {
		// Example: Damage 0.25 takes 25 of the starting 100 health. The Animator gets the new
		// value at once rather than on the next updateAnimator call.
		health -= damageInfo.Damage * 100;
		animator.SetFloat("health", health);
		// Nearby enemies are alerted before this enemy reacts itself through ownHitMessage.
		findNearBuddiesAndSendMessage("buddieHitMessage");
		ownHitMessage();
	}

	public void setBornPosition(GameObject position) {
		bornPosition = position;
	}

	public void beAgressiveMessage() {
		agressiveMode = true;
		doCommand("aim");
	}

	public void keepPositionMessage() {
		keepPositionMode = true;
	}

	/// <summary>
	/// Only positive fields override the current values, so a zero leaves the inspector setting in
	/// place. keepPositionMode must already be set for the 0.5 clamp to apply, and the start
	/// position is taken from wherever the collider is when this runs.
	/// </summary>
	public void installBornParams(BornScript.EnemyParams enemyParams) {

		if(enemyParams.buddyFeelRadius > 0) {
			buddyFeelRadius = enemyParams.buddyFeelRadius;
		}
		if(enemyParams.seePlayerRange > 0) {
			seePlayerRange = enemyParams.seePlayerRange;
		}
		if(enemyParams.firePlayerRange > 0) {
			firePlayerRange = enemyParams.firePlayerRange;
		}
		if(enemyParams.maxDistanceFromPosition > 0) {
			maxDistanceFromPosition = enemyParams.maxDistanceFromPosition;
		}
		if(enemyParams.walkTime > 0) {
			walkTime = enemyParams.walkTime;
		}
		if(enemyParams.runTime > 0) {
			runTime = enemyParams.runTime;
		}
		if(enemyParams.lookArroundTime > 0) {
			lookArroundTime = enemyParams.lookArroundTime;
		}
		if(enemyParams.sitTime > 0) {
			sitTime = enemyParams.sitTime;
		}
		if(enemyParams.aimTime > 0) {
			aimTime = enemyParams.aimTime;
		}
		if(enemyParams.runningAttacksPercent > 0) {
			runningAttacksPercent = enemyParams.runningAttacksPercent;
		}
		if(enemyParams.freezeDistance > 0) {
			freezeController.freezeDistance = enemyParams.freezeDistance;
		}
		if(keepPositionMode) {
			maxDistanceFromPosition = 0.5f;
		}
		startPosition = collider.bounds.center;
	}

	public void removedByPosition() {
		// Removes the enemy at once, skipping the dead-body delay used by checkIfDeadDoActions.
		bornPosition.SendMessage("enemyDied");
		Destroy(gameObject);
	}

	protected void doCommand(string commandName) {
		// All flags are cleared first, so "look" or an unknown name leaves the enemy with no
		// command, which the subclass treats as standing idle.
		resetAllCommands();
		// With keepPositionMode, movement commands become sit, so a pinned enemy never leaves its
		// spot through doCommand.
		if(keepPositionMode) {
			if(commandName == "run" || commandName == "walk" || commandName == "walkAimed") {
				doCommand("sit");
				return;
			}
		}
		switch (commandName) {
		case "aim":
			aimCommand = true;
			break;
		case "sit":
			sitCommand = true;
			break;
		case "reload":
			reloadCommand = true;
			break;
		case "shoot":
			shootCommand = true;
			break;
		case "look":
			break;
		case "walk":
			acceleratingNow = true;
			walkCommand = true;
			break;
		case "walkAimed":
			acceleratingNow = true;
			walkAimedCommand = true;
			break;
		case "run":
			acceleratingNow = true;
			runCommand = true;
			break;
		}
		// Every command change restarts the shared timer, giving each state its own duration.
		timer.reset();
	}

	protected void resetAllCommands() {
		aimCommand = false;
		shootCommand = false;
		sitCommand = false;
		reloadCommand = false;
		walkAimedCommand = false;
		runCommand = false;
		walkCommand = false;
		acceleratingNow = false;
	}

	protected void findNearBuddiesAndSendMessage(string message) {
		// Sends the message to every collider tagged Enemy within buddyFeelRadius except this
		// object's own.
		Collider[] colliders = Physics.OverlapSphere(transform.position, buddyFeelRadius);
		for(int i = 0; i < colliders.Length; i++) {
			if(colliders[i].tag == "Enemy" && colliders[i].gameObject != gameObject) {
				colliders[i].SendMessage(message);
			}
		}
	}

	protected bool checkIfTooCloseToPlayer() {
		if (cachedPlayerObject == null) {
			cachedPlayerObject = GameObject.FindGameObjectWithTag("Player");
		}
		// Compares the horizontal distance between collider centers; 5 units or less counts as too
		// close.
		if (Vector3.Distance(makeYtoZero(cachedPlayerObject.collider.bounds.center), makeYtoZero(transform.collider.bounds.center)) > 5.0f) {
			return false;
		}
		return true;
	}

	protected bool checkDistanceFromStartPosition() {
		// True while within maxDistanceFromPosition of startPosition horizontally; with
		// keepPositionMode that limit is 0.5 units.
		if (Vector3.Distance(makeYtoZero(startPosition), makeYtoZero(transform.collider.bounds.center)) > maxDistanceFromPosition) {
			return false;
		}
		return true;
	}

	protected Vector3 getVectorToStartPosition() {
		return (makeYtoZero(startPosition) - makeYtoZero(transform.collider.bounds.center)).normalized;
	}

 	/// <summary>
 	/// Stores the result in vectorToPlayer rather than returning it. The aim point is the player's
 	/// pivot plus 0.8 up, or 0.2 up while the player sits, measured from this enemy's collider
 	/// center.
 	/// </summary>
 	protected void getVectorToPlayer() {
		if(PlayerScript.getIsSitDowned()) {
			vectorToPlayer = (getPlayerGameObject().transform.position + new Vector3(0, playerShootPositionHeight/4, 0) - transform.collider.bounds.center).normalized;
		} else {
			vectorToPlayer = (getPlayerGameObject().transform.position + new Vector3(0, playerShootPositionHeight, 0) - transform.collider.bounds.center).normalized;
		}
	}

	protected Vector3 getVectorToPlayerSpread(float spread) {
		// Offsets the aim point by a random amount along world z only; with spread 4 it moves up
		// to 4 units either way.
		return (getPlayerGameObject().transform.position + new Vector3(0, playerShootPositionHeight, Random.Range(-spread, spread)) - transform.collider.bounds.center).normalized;
	}

	protected GameObject getPlayerGameObject() {
		if (cachedPlayerObject == null) {
			cachedPlayerObject = GameObject.FindGameObjectWithTag("Player");
		}
		return cachedPlayerObject;
	}

	protected bool checkIfPlayerVisible(float distance) {
		if(transform == null) {
			return false;
		}
		// Full 3D distance between pivots is checked first as a cheap cutoff.
		if (Vector3.Distance (getPlayerGameObject ().transform.position, transform.position) >= distance) {
			return false;
		}
		Vector3 startPoint = transform.position + new Vector3(0, height, 0);
		// Only colliders in the given layer mask are considered, and the loop returns on its first
		// collider, so only that one is tested.
		Collider[] overlappedColliders = Physics.OverlapSphere(transform.position, distance, 1073741824 );
		foreach (Collider attackedCollider in overlappedColliders) {
			Vector3 endPoint = attackedCollider.collider.bounds.center + new Vector3(0, playerVisibilityHeight, 0);
			Vector3 direction = (startPoint - endPoint).normalized;
			RaycastHit hit;
			Physics.Linecast (startPoint - direction*0, endPoint, out hit);
			// A line that hits nothing, or hits the target itself, counts as visible; a hit on any
			// other object blocks sight unless its layer is one of the three listed.
			if (hit.collider != null && hit.collider != attackedCollider) {
				if(hit.collider.gameObject.layer == 24 || hit.collider.gameObject.layer == 26 || hit.collider.gameObject.layer == 27) { //exclude armor, emitter and leg
					return true;
				}
				return false;
			}
			return true;
		}
		return false;
	}

	protected bool checkIfDeadDoActions() {
		if(health < 0.1f) {
			if(!isDead) {
				timer.reset();
				timer.startTimer(deadViewTime);
				// Both colliders are turned off so the body no longer blocks movement or raycasts.
				gameObject.GetComponent<CharacterController>().enabled = false;
				gameObject.GetComponent<CapsuleCollider>().enabled = false;
				isDead = true;
			} else if(timer.isTimeFinished()) {
				Destroy(gameObject);
			}
			// Returns true on every frame while dead, so callers skip all other behavior.
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns a random value around value: for 3 the range is 3 ± 2, that is 1 to 5; below 1.5 the
	/// spread is always ±1, so 1 gives 0 to 2.
	/// </summary>
	protected float getRandValue(float value) {
		float delta = 1.5f;
		if(value < delta) {
			delta = value;
		}
		return Random.Range(value-value/delta, value+value/delta);
	}

	/// <summary>
	/// Drops height so distance checks ignore differences in floor level.
	/// </summary>
	private Vector3 makeYtoZero(Vector3 vector) {
		return new Vector3(vector.x, 0, vector.z);
	}

	private float getDistance2D(Vector3 point1, Vector3 point2) {
		return Vector3.Distance(makeYtoZero(point1), makeYtoZero(point2));
	}

	protected void updateFrameCounter() {
		frameCounter++;
		if(frameCounter == 100) {
			frameCounter = 0;
		}
	}

	/// <summary>
	/// True when the counter is a multiple of n. Because the counter wraps at 100, n=3 fires on 99
	/// and again on 0, two frames in a row; 2 and 4 divide 100 and keep an even cadence.
	/// </summary>
	protected bool checkNthFrame(int n) {
		if(frameCounter % n == 0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Called by Damage after buddies are alerted; each subclass decides its own reaction to being
	/// hit.
	/// </summary>
	protected abstract void ownHitMessage();
}
