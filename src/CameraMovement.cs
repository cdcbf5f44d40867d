/*
 * Moves the camera from static values in UIManager: each frame it eases its local position toward
 * the shared zoom target. It then either spins its parent pivot by the shared orbit amount, which
 * decays, or turns the pivot at a steady rate while auto orbit is on. Rotating the parent swings
 * the child camera around the model.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {
    //serialized
    public float sensitivity;
    public float initialZoom;
    public Vector3 constantOrbit;

    //auxiliary variables
    private Vector3 auxRotation;
    public float autoRotateSensitivity;

    // Use this for initialization
    void Awake()
    {
        AimCamera();
    }

    // Use this for initialization
    void Start () {
        UIManager.zoomTargetPosition = transform.localPosition;
        auxRotation = Vector3.zero;
    }
	
	// Update is called once per frame
	void Update () {
        if (transform.localPosition != UIManager.zoomTargetPosition)
        {
            Zoom();
        }
        if (UIManager.autoOrbitCamera == false)
        {
            Orbit();
        } else if (UIManager.autoOrbitCamera == true)
        {
            ConstantOrbit();
            UIManager.cameraOrbitateSensitivity = Vector3.zero;
        }
            
        
    }

    //method to look at the mesh
    void AimCamera()
    {
        transform.LookAt(transform.parent);
    }

    //method to zoom camera
    void Zoom()
    {
        UIManager.zoomTargetPosition.z = Mathf.Clamp(UIManager.zoomTargetPosition.z, UIManager.zoomOutLimit, UIManager.zoomInLimit);
        // Eases by a fixed fraction per frame: with sensitivity 0.1, a z of -100 and a target of
        // -80 it gives -98, then -96.2.
        transform.localPosition = Vector3.Lerp(transform.localPosition, UIManager.zoomTargetPosition, sensitivity);
    }

    //method to orbit round object
    void Orbit()
    {
        AimCamera();
        transform.parent.Rotate(UIManager.cameraOrbitateSensitivity.x, UIManager.cameraOrbitateSensitivity.y, 0);
        // Decays the orbit amount each frame so a swipe coasts to a stop.
        UIManager.cameraOrbitateSensitivity = Vector3.Lerp(UIManager.cameraOrbitateSensitivity, Vector3.zero, sensitivity);
    }

    void ConstantOrbit()
    {
        transform.parent.Rotate(Vector3.up, autoRotateSensitivity * Time.deltaTime);
    }
}
