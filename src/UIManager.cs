/*
 * Turns touch input into shared camera state: one-finger swipes become an orbit amount, two-finger
 * pinches become zoom steps, and no touch brings back auto orbit. These values live in static
 * fields that CameraMovement and MeshTransformEditor read every frame. Button handlers change the
 * same statics, swap the model under the object tagged GeometryManager, and reset the camera. They
 * also pick and play a narration clip on the main camera's AudioSource by model and button name.
 * Start copies the inspector zoom limits into statics and caches that audio source, which the
 * handlers rely on.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {
    //variables for camera movement
    public static Vector3 zoomTargetPosition;
    public static Vector3 meshTargetPosition;
    /// <summary>
    /// Degrees per frame that MeshTransformEditor turns the model by; only y is set, from
    /// meshConstantRotationSpeed.
    /// </summary>
    public static Vector3 meshTargetRotation;
    /// <summary>
    /// Static copies of the inspector limits below, made in Start, so CameraMovement can clamp z
    /// between zoomOutLimit and zoomInLimit without a reference to this component.
    /// </summary>
    public static float zoomOutLimit;
    public static float zoomInLimit;
    public float zoomOutLimitAux;
    public float zoomInLimitAux;
    public float zoomSensitivity;

    //events variables
    private AudioSource auxAudioSource;
    public AudioClip casaBatlloEnglishClip;
    public AudioClip casaBatlloSpanishClip;
    public AudioClip casaBatlloCatalanClip;
    public AudioClip casaBatlloRusianClip;

    public AudioClip sagradaFamiliaEnglishClip;
    public AudioClip sagradaFamiliaSpanishClip;
    public AudioClip sagradaFamiliaCatalanClip;
    public AudioClip sagradaFamiliaRusianClip;

    public AudioClip pedreraEnglishClip;
    public AudioClip pedreraSpanishClip;
    public AudioClip pedreraCatalanClip;
    public AudioClip pedreraRusianClip;

    public AudioClip parkGuellEnglishClip;
    public AudioClip parkGuellSpanishClip;
    public AudioClip parkGuellCatalanClip;
    public AudioClip parkGuellRusianClip;

    public AudioClip agbarEnglishClip;
    public AudioClip agbarSpanishClip;
    public AudioClip agbarCatalanClip;
    public AudioClip agbarRusianClip;

    //model variables
    public float meshConstantRotationSpeed;

    //rotate camera on y axis
    public static Vector3 cameraOrbitateSensitivity;
    public float cameraOrbitateInitSpeed;
    public float cameraVerticalMovementSensitivity;
    /// <summary>
    /// autoOrbitCoolDown and autoOrbitCoolDownAux are not read.
    /// </summary>
    public float autoOrbitCoolDown;
    private float autoOrbitCoolDownAux;
    /// <summary>
    /// While true, CameraMovement spins the pivot steadily and zeroes the orbit amount; a single
    /// touch clears it.
    /// </summary>
    public static bool autoOrbitCamera;
    public float stopCameraSensitivity;

    //pinch zoom utils
    private Touch touch;
    private float currentDistance;
    private float lastDistance;

    void Start()
    {
        cameraOrbitateSensitivity = Vector3.zero;

        autoOrbitCoolDownAux = 1;

        touch = new Touch();

        zoomTargetPosition = Camera.main.transform.position;

        meshTargetPosition = Vector3.zero;
        meshTargetRotation = Vector3.zero;

        //get the audio source from the camera
        auxAudioSource = Camera.main.GetComponent<AudioSource>();

        // The model spins at the inspector speed from the first frame.
        meshTargetRotation.y = meshConstantRotationSpeed;

        zoomOutLimit = zoomOutLimitAux;
        zoomInLimit = zoomInLimitAux;
    }

    void Update()
    {
        //pinch zoom and touch orbit
        if (Input.touchCount == 1)
        {
            if (autoOrbitCamera == true)
            {
                autoOrbitCamera = false;
            }

            touch = Input.GetTouch(0);
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // A vertical swipe becomes rotation about x and a horizontal one about y: dragging
                // 12 pixels right sets y to 12, turning the pivot 12 degrees that frame before it
                // eases out.
                cameraOrbitateSensitivity.x = -touch.deltaPosition.y;
                cameraOrbitateSensitivity.y = touch.deltaPosition.x;
                cameraOrbitateSensitivity.z = 0;
                touch.deltaPosition = Vector2.zero;
            }
        }
        else if (Input.touchCount == 2)
        {
            // Only the first finger's phase is checked, so a pinch with that finger held still
            // does not zoom.
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {

                Touch touchZero = Input.GetTouch(0);
                Touch touchOne = Input.GetTouch(1);
                currentDistance = Vector2.Distance(touchZero.position, touchOne.position);

                // The distance is compared with the previous frame's: if the fingers spread, the
                // camera zooms in one step, and an equal or shorter distance zooms out.
                if (currentDistance > lastDistance)
                {
                    ZoomIn();
                }
                else
                {
                    ZoomOut();
                }

                lastDistance = currentDistance;
            } 
        }
        else if (Input.touchCount > 2 || cameraOrbitateSensitivity == Vector3.zero)
        {
            // With no finger, auto orbit comes back once a swipe or rotate button has eased out;
            // with three or more fingers, at once.
            autoOrbitCamera = true;
        }

    }

    //method to toggle a menu
    public void Toggler(GameObject target)
    {
        // Flips the target's active state, so one button can both open and close a menu.
        if (target.gameObject.activeSelf)
        {
            target.gameObject.SetActive(false);
        }
        else
        {
            target.gameObject.SetActive(true);
        }
    }

    //toggler for the splash canvas
    public static void TogglerAtSplash(GameObject target)
    {
        // Static twin of Toggler, so SplashScreen can call it without a UIManager reference.
        if (target.gameObject.activeSelf)
        {
            target.gameObject.SetActive(false);
        }
        else
        {
            target.gameObject.SetActive(true);
        }
    }

    //method to change scene by buttons
    public void SceneChanger(string sceneName)
    {
        Application.LoadLevel(sceneName);
    }

    //method to replace the model into the scene
    public void ReplaceModel(GameObject prefab)
    {
        //erases the previous model
        if (GameObject.FindGameObjectWithTag("GeometryManager").transform.childCount != 0)
        {
            // Destroy takes effect at the end of the frame, so until then the old model is still
            // child 0 and the new one sits after it.
            Destroy(GameObject.FindGameObjectWithTag("GeometryManager").transform.GetChild(0).gameObject);
        }
        
        //instantiates the received prefab
        var auxModel = Instantiate(prefab);
        // Setting parent this way keeps the instance's world position, so the prefab's own
        // placement is kept under the pivot.
        auxModel.transform.parent = GameObject.FindGameObjectWithTag("GeometryManager").transform;

        //stop the audio clip playing is already playing one
        StopAudioClip();

        //restart camera
        RestartCamera();
    }
    
    //method to change the audio clip and automatically play it
    public void ChangeAudioClipAndPlaySelectedClip(AudioClip clip)
    {
        auxAudioSource.clip = clip;
        auxAudioSource.Play();
    }

    //method to change the audio clip depending on the button pressed and the model actually rendered
    public void ChangeAudioClipAndPlay(GameObject button)
    {
        //casa battlo
        if (GameObject.FindGameObjectWithTag("GeometryManager").transform.GetChild(0).name == "CasaBatllo(Clone)")
        {
            // The model is matched by its instance name, which Instantiate forms from the prefab
            // name plus (Clone). Within a model, a button name other than the four keeps the
            // current clip.
            if (button.name == "EnglishButton")
            {
                auxAudioSource.clip = casaBatlloEnglishClip;
            } else if (button.name == "SpanishButton")
            {
                auxAudioSource.clip = casaBatlloSpanishClip;
            } else if (button.name == "CatalanButton")
            {
                auxAudioSource.clip = casaBatlloCatalanClip;
            } else if (button.name == "RussianButton")
            {
                auxAudioSource.clip = casaBatlloRusianClip;
            }

        //sagrada familia
        } else if (GameObject.FindGameObjectWithTag("GeometryManager").transform.GetChild(0).name == "SagradaFamilia(Clone)")
        {
            if (button.name == "EnglishButton")
            {
                auxAudioSource.clip = sagradaFamiliaEnglishClip;
            } else if (button.name == "SpanishButton")
            {
                auxAudioSource.clip = sagradaFamiliaSpanishClip;
            } else if (button.name == "CatalanButton")
            {
                auxAudioSource.clip = sagradaFamiliaCatalanClip;
            } else if (button.name == "RussianButton")
            {
                auxAudioSource.clip = sagradaFamiliaRusianClip;
            }
            
        //pedrera
        } else if (GameObject.FindGameObjectWithTag("GeometryManager").transform.GetChild(0).name == "Pedrera(Clone)")
        {
            if (button.name == "EnglishButton")
            {
                auxAudioSource.clip = pedreraEnglishClip;
            } else if (button.name == "SpanishButton")
            {
                auxAudioSource.clip = pedreraSpanishClip;
            } else if (button.name == "CatalanButton")
            {
                auxAudioSource.clip = pedreraCatalanClip;
            } else if (button.name == "RussianButton")
            {
                auxAudioSource.clip = pedreraRusianClip;
            }

        //agbar
        } else if (GameObject.FindGameObjectWithTag("GeometryManager").transform.GetChild(0).name == "Agbar(Clone)")
        {
            if (button.name == "EnglishButton")
            {
                auxAudioSource.clip = agbarEnglishClip;
            } else if (button.name == "SpanishButton")
            {
                auxAudioSource.clip = agbarSpanishClip;
            } else if (button.name == "CatalanButton")
            {
                auxAudioSource.clip = agbarCatalanClip;
            } else if (button.name == "RussianButton")
            {
                auxAudioSource.clip = agbarRusianClip;
            }
            
        //park guell
        } else if (GameObject.FindGameObjectWithTag("GeometryManager").transform.GetChild(0).name == "ParkGuell(Clone)")
        {
            if (button.name == "EnglishButton")
            {
                auxAudioSource.clip = parkGuellEnglishClip;
            } else if (button.name == "SpanishButton")
            {
                auxAudioSource.clip = parkGuellSpanishClip;
            } else if (button.name == "CatalanButton")
            {
                auxAudioSource.clip = parkGuellCatalanClip;
            } else if (button.name == "RussianButton")
            {
                auxAudioSource.clip = parkGuellRusianClip;
            }
        }
        else
        {
            // An unknown model leaves the source with no clip.
            auxAudioSource.clip = null;
        }
        
        //pause if is playing another source; play if there is no source playing
        if (!auxAudioSource.isPlaying)
        {
            // Acts as a play/pause toggle: a source that is not playing starts, and a playing one
            // pauses.
            auxAudioSource.Play();
        } else
        {
            auxAudioSource.Pause();
        }
    }

    //method to stop the clip automatically
    public void StopAudioClip()
    {
        auxAudioSource.Stop();
        // With the clip cleared, a later PauseToggleAudioClip has nothing to resume until a new
        // clip is chosen.
        auxAudioSource.clip = null;
    }

    //method to toggle pause on the actual playing clip
    public void PauseToggleAudioClip()
    {
        if (auxAudioSource.isPlaying)
        {
            auxAudioSource.Pause();
        } else if (!auxAudioSource.isPlaying)
        {
            auxAudioSource.Play();
        }
    }
    
    //method to ZoomIn
    public void ZoomIn()
    {
        // Only the target moves; CameraMovement clamps it to the limits and eases the camera
        // there, so presses past a limit are pulled back.
        zoomTargetPosition.z += zoomSensitivity;
    }

    //method to ZoomOut
    public void ZoomOut()
    {
        zoomTargetPosition.z -= zoomSensitivity;
    }

    //method to restart camera
    public void RestartCamera()
    {
        // Levels the pivot first, so the fixed local offset below puts the camera straight behind
        // it.
        Camera.main.transform.parent.transform.eulerAngles = Vector3.zero;
        // The camera is placed 100 units behind the pivot on local z, and the zoom target and
        // orbit speed are reset with it, so the camera stays there.
        Camera.main.transform.localPosition = new Vector3(0, 0, -100);
        zoomTargetPosition = Camera.main.transform.localPosition;
        cameraOrbitateSensitivity = Vector3.zero;
        // With zero local angles the camera looks along the pivot's z axis, straight at it from
        // (0, 0, -100).
        Camera.main.transform.localEulerAngles = Vector3.zero;
    }

    //method to change rotation speed
    public void MeshConstantRotationChangeSpeed (string direction)
    {
        if (direction == "up")
        {
            // Each press steps the speed by 0.1 degrees per frame. The check for down happens
            // before subtracting, so 0.05 becomes -0.05 but goes no lower.
            meshConstantRotationSpeed += 0.1f;
        }
        if (direction == "down" && meshConstantRotationSpeed > 0)
        {
            meshConstantRotationSpeed -= 0.1f;
        }
        // Takes effect at once, since MeshTransformEditor reads meshTargetRotation every frame.
        meshTargetRotation.y = meshConstantRotationSpeed;
    }

    public void RotateCameraYAxis(string direction)
    {
        if (direction == "left")
        {
            // Sets a spin that CameraMovement then eases out; left turns the pivot by positive y
            // degrees.
            cameraOrbitateSensitivity.y = cameraOrbitateInitSpeed;
        } else if (direction == "right")
        {
            cameraOrbitateSensitivity.y = -cameraOrbitateInitSpeed;
        }
    }

    public void MoveCameraYAxis(string direction)
    {
        if (direction == "up")
        {
            // Moves the target up or down; only z is clamped, so height has no limit.
            zoomTargetPosition.y += cameraVerticalMovementSensitivity;
        } else if (direction == "down")
        {
            zoomTargetPosition.y -= cameraVerticalMovementSensitivity;
        }
    }

    public void GoToURL(string url)
    {
        // Hands the link to the platform, which opens it outside the app.
        Application.OpenURL(url);
    }
}
