using UnityEngine;

public partial class cameraScript : MonoBehaviour {

	public Transform objectToFollow;
	Vector3 offset;

	void Awake()
	{
		// Frame rate is capped at 50 for the whole app, not just this camera.
		Application.targetFrameRate = 50;
	}
	// Use this for initialization
	void Start () {
		offset = transform.position - objectToFollow.position;   
		}
	
	// Better for the follow script. Makes the offset undetectable.
	void LateUpdate () {
		// LateUpdate runs after the target has moved this frame, so the camera keeps a fixed
		// offset without lagging.
		transform.position = offset + objectToFollow.position;
	}
}
