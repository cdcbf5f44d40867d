/*
 * Spins this object every frame by UIManager.meshTargetRotation, read as degrees per frame, so the
 * turn speed follows the frame rate.
 */
using UnityEngine;

public class MeshTransformEditor : MonoBehaviour
{
    public static bool lerpStarted;
    public static bool lerpStopped;
    public float lerpSensitivity;
    void Start()
    {

    }

    void Update()
    {
        Rotate();
    }

    void Rotate()
    {
        transform.Rotate(UIManager.meshTargetRotation);
    }

    void Move()
    {
        transform.GetChild(0).transform.localPosition = Vector3.Lerp(transform.GetChild(0).transform.localPosition, UIManager.meshTargetPosition, lerpSensitivity);
    }

}
