using UnityEngine;

public class TCS_ProjectorRotation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Keeps the projector pointing straight down while following only the root's yaw.
        transform.eulerAngles = new Vector3 (90, transform.root.eulerAngles.y, 0);
	}
}
