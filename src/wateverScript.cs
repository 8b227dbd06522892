using UnityEngine;

public class wateverScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void enablePopUp()
	{
		// Child 0 must be the pop-up; both methods toggle only that child.
		transform.GetChild (0).gameObject.SetActive(true);
	}

	public void disablePopUp()
	{
		transform.GetChild (0).gameObject.SetActive(false);
	}

	public  void rateUsClicked()
	{
			// Opens the same store page as the level menu's rate button.
			Application.OpenURL("http://play.google.com/store/apps/details?id=com.example.app");
	}
}
