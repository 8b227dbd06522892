using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class joystickScript : MonoBehaviour {

	// True while the joystick is held off its centre.
	public bool x;

	// Update is called once per frame
	void Update () {
		x = CrossPlatformInputManager.GetAxis("Horizontal") != 0 || CrossPlatformInputManager.GetAxis("Vertical") != 0;
	}
}
