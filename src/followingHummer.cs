using UnityEngine;

public partial class followingHummer : MonoBehaviour {

	public Transform hummer;
	
	// Use this for initialization
	void Start () {
		// Snapped here in Start and again each Update, so it copies the hammer with no smoothing.
		transform.position = hummer.position;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = hummer.position;
	}
}
