using UnityEngine;

public class launch : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Starts the tracker once, when this object's first frame begins.
		Partytrack.start(1, "sample");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
