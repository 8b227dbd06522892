/*
 * Drives the level-select canvas. It shows the achievement badge and first pop-up once a level has
 * been finished, and serves button callbacks that load levels and toggle pop-ups.
 */
using UnityEngine;

public class canvasScript : MonoBehaviour {

	GameObject achieved; 
	GameObject firstPopUp;
	GameObject secondPopUp;


	// Use this for initialization
	void Start () {
		// Child indices 5, 6 and 7 must match the order of the canvas hierarchy.
		achieved = transform.GetChild (5).gameObject;
		firstPopUp = transform.GetChild (6).gameObject;
		secondPopUp = transform.GetChild (7).gameObject;
			
		if (PlayerPrefs.GetInt ("finishedLevels") == 1)
				{
					achieved.SetActive(true);
					firstPopUp.SetActive(true);
				}
		else		{
					achieved.SetActive(false);
					firstPopUp.SetActive(false);
						}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnLevelClick(int level)
	{
		// Shows a child object before the scene load starts.
		transform.GetChild (1).GetChild (1).gameObject.SetActive(true);
		Application.LoadLevel (level);
	}

	public void closingFirstPopUp()
	{
		firstPopUp.SetActive(false);
	}

	public void activatingSecondPopUp()
	{
		secondPopUp.SetActive(true);
	}

	public void closingSecondPopUp()
	{
		secondPopUp.SetActive(false);
	}

	public  void rateUsClicked()
	{
		Application.OpenURL("http://play.google.com/store/apps/details?id=com.example.app");
	}
}
