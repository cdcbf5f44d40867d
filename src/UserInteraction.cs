using UnityEngine;

/// <summary>
/// This class name differs from the file name PinchZoom.
/// </summary>
public class UserInteraction : MonoBehaviour {
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
