/*
 * Steers the hammer toward a joystick-set target around a center point and hands contact handling
 * to bermaScript. Update reads input, eases two child rotations toward one of two reference poses
 * and faces the center. FixedUpdate applies the steering force. Collision callbacks count
 * contacts, raise drag while touching and restore the starting drag when the last contact ends.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public partial class hummerScript : MonoBehaviour {

	public bermaScript bScript;
	public Transform centerOfRotation;
	public float rate, power, rotationSpeed, minDistanceRange, collisionDrag;

	Rigidbody rb;
	float normalDrag;
	int numberOfColliders;
	bool collisionStayIsCalled;
	bool isInCollision;
	Transform firstChild, secondChild, thirdChild, fourthChild, fifthChild, sixthChild;
	Vector3 directionToGo, joyStickPosition, perpVector;

	// Use this for initialization
	void Start () 
	{
		numberOfColliders = 0;
		collisionStayIsCalled = false;
		isInCollision = false;
		rb = GetComponent<Rigidbody>();
		normalDrag = bScript.getDrag();
		firstChild = transform.GetChild (0);
		secondChild = transform.GetChild (1);
		thirdChild = transform.GetChild (2);
		fourthChild = transform.GetChild (3);
		fifthChild = transform.GetChild (4);
		sixthChild = transform.GetChild (5);

	}
	
	// Update is called once per frame
	void Update () 
	{
		// The target is the joystick vector scaled by rate around the center, so at zero input it
		// is the center itself.
		directionToGo = new Vector3(CrossPlatformInputManager.GetAxis("Horizontal"), CrossPlatformInputManager.GetAxis("Vertical"),0)*rate + centerOfRotation.position;
		joyStickPosition = new Vector3(CrossPlatformInputManager.GetAxis("Horizontal"), CrossPlatformInputManager.GetAxis("Vertical"),0);


		if(transform.position.y - centerOfRotation.position.y > -0.5)
			{
			firstChild.rotation = Quaternion.Lerp(firstChild.rotation, thirdChild.rotation, rotationSpeed*Time.deltaTime);
			secondChild.rotation = Quaternion.Lerp(secondChild.rotation, fourthChild.rotation, rotationSpeed*Time.deltaTime);
			}
		else
			{
			firstChild.rotation = Quaternion.Lerp(firstChild.rotation, fifthChild.rotation, rotationSpeed*Time.deltaTime);
			secondChild.rotation = Quaternion.Lerp(secondChild.rotation, sixthChild.rotation, rotationSpeed*Time.deltaTime);
			}

		if(transform.position.x - centerOfRotation.position.x > 0)
			transform.LookAt (centerOfRotation.position, Vector3.up);
		else
			transform.LookAt (centerOfRotation.position, -Vector3.up);
	}

	void FixedUpdate()
	{
		// Reset each physics step so that OnCollisionStay forwards at most one addForce call per
		// step.
		collisionStayIsCalled = false;

		// Closer than minDistanceRange, only the tangential part of the pull applies, plus a small
		// outward push, so the hammer circles instead of reaching the center.
		if((transform.position - centerOfRotation.position).magnitude < minDistanceRange)
		{
			perpVector = Vector3.Cross (transform.position - centerOfRotation.position, -transform.right);
			rb.AddForce(Vector3.Project((directionToGo-transform.position)*power*Time.deltaTime, perpVector.normalized));			
			rb.AddForce((transform.position-centerOfRotation.position).normalized*power/10*Time.deltaTime);
		}
		else
			rb.AddForce((directionToGo-transform.position)*power*Time.deltaTime);


	}

	void OnCollisionEnter()
	{
		bScript.setDrag(collisionDrag);
		// Resets the joystick baseline so that the first push is measured from the moment of
		// contact.
		bScript.setLastDirection(joyStickPosition);
		numberOfColliders ++;
	}

	void OnCollisionStay()
	{
		if(collisionStayIsCalled == false)
		{
			bScript.addForce(directionToGo,transform, joyStickPosition);
			collisionStayIsCalled = true;
		}
	}

	void OnCollisionExit()
	{
		numberOfColliders--;
		// Clamped so that an extra exit never leaves the count negative.
		if(numberOfColliders < 0)
			numberOfColliders = 0;

		if(numberOfColliders == 0)
		{
			bScript.setDrag(normalDrag);

		}
	}



}
