using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour {
    public float counter;
    private bool transition;

    void Start () {
        transition = false;
	}
	
	void Update () {
        //if counter is positive -> count
        if (counter > 0)
        {
            // counter is the splash time in seconds, set in the inspector.
            counter -= Time.deltaTime;

            //after the counter the transition will start the next if (alpha down)
        } else if (counter <= 0)
        {
            // Once counter reaches zero, transition is set every frame.
            transition = true;
        }

        //starts alpha downs; a touch also skips it
        if (transition == true || Input.touchCount > 0)
        {
            // The splash object deactivates itself, so Update stops and no second toggle happens.
            UIManager.TogglerAtSplash(gameObject);
            transition = false;
        }
	}
}
