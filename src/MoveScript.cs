/*
 * Moves a character through its CharacterController. Callers set a direction and call move, which
 * stores a horizontal velocity; Update applies it once together with a constant downward push and
 * then resets it. Update also measures the actual speed from position changes, which enemies use
 * to tell walking from being stuck. sitDown and standUp shift the capsule center.
 */
using UnityEngine;

public class MoveScript : MonoBehaviour {

	protected static float gravityParam = 1.0f;

	protected CharacterController controller;
	protected CapsuleCollider capsuleCollider;
	protected bool enableMove;
	/// <summary>
	/// Pending motion in units per second: callers set x and z, and Update always sets y to
	/// -gravityParam.
	/// </summary>
	protected Vector3 m_MoveVector = Vector3.down * gravityParam;
	protected Vector3 direction = Vector3.forward;
	public float walkSpeed = 1.4f;
	public float runSpeed = 3.4f;
	public float rotationSpeed = 5.0f;
	private Vector3 lastPosition;
	private float currentSpeed;
	private Vector3 normalColliderCenter;
	
	// Use this for initialization
	void Start () {
		controller = GetComponent<CharacterController>();
		capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
		normalColliderCenter = capsuleCollider.center;
		lastPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// Measured from actual displacement before the enabled check, so it still updates while
		// the controller is off; 0.028 units in a 0.02 s frame gives 1.4.
		currentSpeed = (transform.position - lastPosition).magnitude / Time.deltaTime;
		lastPosition = transform.position;
		if(!controller.enabled) {
			return;
		}
		// Applies this frame's motion, then resets to gravity only, so move has to be called again
		// each frame to keep walking.
		if(controller.isGrounded) {
			if(m_MoveVector.x != 0.0f || m_MoveVector.y != 0.0f) {
				m_MoveVector.y = -gravityParam;
				controller.Move(m_MoveVector * Time.deltaTime); 
				m_MoveVector = Vector3.down * gravityParam;
			} else {
				m_MoveVector = Vector3.down * gravityParam;
				controller.Move(m_MoveVector * Time.deltaTime);
			}
		} else {
			m_MoveVector = Vector3.down * gravityParam;
			controller.Move(m_MoveVector * Time.deltaTime);
		}
	}

	public void setRandomDirection() {
		direction = new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f));
	}

	public void setDirection(Vector3 dir) {
		dir.y = 0;
		direction = dir.normalized;
	}

	public void move(float speed) {
		// Only while grounded; the body turns toward the direction at up to 1000 degrees per
		// second, and the speed is stored for Update to apply.
		if(controller.isGrounded) {
			Vector3 dir = direction.normalized;
			Quaternion toRotation = Quaternion.LookRotation(dir);
			transform.rotation = Quaternion.RotateTowards(transform.rotation, toRotation,  Time.deltaTime * 1000.0f);
			m_MoveVector.z = dir.z * speed;
			m_MoveVector.x = dir.x * speed;
		}
	}

	public void setRandomRotation() {
		direction = new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f));
		Vector3 dir = direction.normalized;
		Quaternion toRotation = Quaternion.LookRotation(dir);
		transform.rotation = Quaternion.RotateTowards(transform.rotation, toRotation,  Time.deltaTime * 1000.0f);
	}

	public void rotateToDirection() {
		Vector3 dir = direction.normalized;
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), Time.deltaTime * rotationSpeed);
	}
	/// <summary>
	/// Looks to the specified vectorTo wit necessary speed.
	/// </summary>
	/// <returns>true when persove to vectorTo.</returns>
	/// <param name="vectorToObject">Vector to object.</param>
	/// <param name="speed">Speed.</param>
	public bool lookTo(Vector3 vectorToObject, float speed) {
		// Beyond 10 degrees it closes a fraction deltaTime*speed of the gap, about 8% with speed 5
		// at 60 fps, and returns false; within 10 degrees it snaps and returns true.
		if(Mathf.Abs(Quaternion.Angle(transform.rotation, Quaternion.LookRotation(vectorToObject))) > 10.0f) {
			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(vectorToObject), Time.deltaTime * speed);
			return false;
		} else {
			transform.rotation = Quaternion.LookRotation(vectorToObject);
			return true;
		}
	}

	public float getCurrentSpeed() {
		return currentSpeed;
	}

	public void sitDown() {
		// Lowers the collider center; standUp restores the center cached in Start.
		capsuleCollider.center = new Vector3(0, 0.26f, 0);
	}

	public void standUp() {
		capsuleCollider.center = normalColliderCenter;
	}

}
