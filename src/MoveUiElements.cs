/*
 * Toggles a UI element between its start position and an offset from it. Each MoveUIElement call
 * flips the target, and after the first call Update holds the element there every frame.
 */
using UnityEngine;

public class MoveUiElements : MonoBehaviour
{
    //private vars
    private Vector3 initialPosition;
    public Vector3 finalPosition;
    private Vector3 finalPositionAux;
    public float speed;
    private bool used;
    private bool started;

    void Start () {
        initialPosition = transform.position;
        finalPositionAux = transform.position + finalPosition;
        used = false;
        started = false;
	}

	void Update () {
        if (started == true)
        {
            transform.position = finalPositionAux;
        }
	}

    public void MoveUIElement()
    {
        used = !used;
        
        if (started == false)
        {
            started = true;
        }

        if (used == false)
        {
            finalPositionAux = initialPosition;
        }
        else if (used == true)
        {
            // The offset is measured from where the element sits now, which is the start position
            // after a return.
            finalPositionAux = transform.position + finalPosition;
        }
    }
}
