using UnityEngine;

public class AndroidBackButtonBack : MonoBehaviour {
    public GameObject aux;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // The first press only shows aux; a second press while aux stays active quits the app.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (!aux.activeSelf)
            {
                aux.SetActive(true);
            } else if (aux.activeSelf)
            {
                Application.Quit();
            }
        }
	}
}
