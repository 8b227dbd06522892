using UnityEngine;

public partial class thisWayScam : MonoBehaviour {

	GameObject thisWay;
	GameObject sorry;

	// Use this for initialization
	void Start () {
		// Child 1 holds the sign shown first, child 2 the one swapped in on entry.
		thisWay = transform.GetChild (1).gameObject;
		sorry = transform.GetChild (2).gameObject;
		thisWay.SetActive (true);
		sorry.SetActive (false);

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Any collider entering swaps the signs; nothing swaps them back.
	/// </summary>
	void OnTriggerEnter()
	{
		thisWay.SetActive (false);
		sorry.SetActive (true);
	}
}
