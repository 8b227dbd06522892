/*
 * Moves a rigid body under pushes from the hammer object. Physics steps add torque against
 * sideways acceleration and against tilt, frames ease drag toward a target and clamp tilt, and
 * hummerScript drives addForce, setDrag and setLastDirection during contact.
 */
using UnityEngine;

public partial class bermaScript : MonoBehaviour {

	public float rotationPOwer, power, sheitLerpTime;
	public bool jump;

	Rigidbody rb;
	Transform centerOfRotation;
	float lastVelocity, acceleration, targetDrag;
	Vector3 distanceDelta, lastDirection, perpForce;

	void Awake()
	{
		rb = GetComponent<Rigidbody>();
		centerOfRotation = transform.GetChild (0);
	}

	// Use this for initialization
	void Start () 
	{
		lastVelocity = rb.velocity.z;
		jump = false;
		distanceDelta = Vector3.zero;
		lastDirection = Vector3.zero;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Change in x velocity per step; the opposing torque leans the body against the push.
		acceleration = rb.velocity.x - lastVelocity;
		lastVelocity = rb.velocity.x;
		rb.AddTorque( new Vector3(0, 0, -acceleration*rotationPOwer));

		// The x part equals sin·cos of the z tilt, so the torque below turns the body back toward
		// upright.
		Vector3 headingDirection = Vector3.Project(Vector3.down,transform.up);

		rb.AddTorque(new Vector3(0, 0, -headingDirection.x*rotationPOwer*2));

	}

	void Update()
	{
		rb.drag = Mathf.Lerp (rb.drag, targetDrag, sheitLerpTime * Time.deltaTime);

		// Angles from 280 up to 340 reach the second test and snap to 340, keeping tilt within 20
		// degrees of upright.
		if( transform.eulerAngles.z > 20 && transform.eulerAngles.z < 280)
			rb.rotation = Quaternion.Euler(0,0,20);
		else
			if(transform.eulerAngles.z > 100 && transform.eulerAngles.z < 340)
					rb.rotation = Quaternion.Euler(0,0,340);

	}

	public void addForce(Vector3 direction, Transform hummer, Vector3 joystick)
	{
		distanceDelta = joystick - lastDirection;
		lastDirection = joystick;

		perpForce = Vector3.Cross (hummer.position - centerOfRotation.position, -hummer.right);


		// Runs when the target lies opposite the body from the hammer and the body is above it;
		// only joystick movement toward the body of more than 0.03 adds a push.
		if(Vector3.Angle(direction-hummer.position, centerOfRotation.position - hummer.position)> 150 && transform.position.y>hummer.position.y)
		{

			distanceDelta = Vector3.Project(distanceDelta,centerOfRotation.position- hummer.position);
			if(distanceDelta.magnitude > 0.03f)
			{
				rb.AddForce((hummer.position-direction)*power*distanceDelta.magnitude*100);
				setDrag(4);
			}
			else
			{	
				setDrag(targetDrag);
			}
		}
		// Tangential share of the hammer's pull, clamped to length 3.
		rb.AddForce(Vector3.Project(Vector3.ClampMagnitude(hummer.position - direction, 3)*power*1.5f, perpForce.normalized));
		if(Vector3.Angle(hummer.position - centerOfRotation.position, hummer.position - direction) >140 ||Vector3.Angle(hummer.position - centerOfRotation.position, hummer.position - direction) < 30 )
			rb.AddForce(Vector3.ClampMagnitude(hummer.position - direction, 3)*power);
	}

	public void setDrag(float value)
		{
			targetDrag = value;
		}
	public float getDrag()
		{
			return rb.drag;
		}

	public void setJump()
	{
		jump = !jump;
	}

	public void setLastDirection(Vector3 distance)
	{
		lastDirection = distance;

	}

}
