using UnityEngine;

public partial class fingerControll : MonoBehaviour {

	public joystickScript shitty;
	GameObject finger;
	float timer;

	// Use this for initialization
	void Start () 
	{
		finger = transform.GetChild(2).GetChild(0).gameObject;
		timer = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		// The hint finger stays in play for the first 60 seconds only, then is hidden for good.
		if(timer < 60f)
		{
			timer = timer + Time.deltaTime;
			// Finger hides while shitty.x is true and reappears when it turns false.
			if(shitty.x)
				{
					finger.SetActive(false);
				}
			else
				{
					finger.SetActive(true);
					}
		}
		else
			finger.SetActive(false);
	}
}
