using UnityEngine;

public partial class collisionDetection : MonoBehaviour {

	public wateverScript wut;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		

	}

	void OnTriggerEnter()
	{
		wut.enablePopUp();

		// Any trigger entry marks progress; the stored value is always 1, not a count.
		PlayerPrefs.SetInt("finishedLevels", 1);
	}
}
