/*
 * Drives a close-up view that an orbit controller hands over to and takes back. GoToPoint disables
 * the orbit and turns its OrbitPoint to a preset yaw and roll over secondsToRotate. It then points
 * the follow camera at this camera and lookAt, and sets control. While control is set and
 * uniShare.blockcontrol is clear, Update turns lookAt from drags and moves the camera's local z
 * from pinches or the scroll wheel. Going below ZClamp.y calls ExitPoint, which returns the view
 * to the orbit after one second.
 */
using UnityEngine;
using System.Collections;
using HedgehogTeam.EasyTouch;

  

public class ZoomCamera : MonoBehaviour
{
   
    /// <summary>
    /// Set only at the end of GoToPointSmooth and cleared by ExitPoint; Update ignores all input
    /// while it is false.
    /// </summary>
    public bool control = false;
    public ZoomCamera zoomCamera;
    public OrbitController orbit;
    public Canvas pCanvas;
    public Transform lookAt;
    public Camera pCamera;

    [Header("Y dell'Orbitpoint")]
    public float yOrbit;
    [Header("Z dell'OrbitPoint")]
    public float zOrbit;
    [Header("Distanza Dall'Orbita prima della Zoommata")]
    public float distance;

    private UniShare uniShare;

    public float sensibilityScroll = 1;
    public float sensibilityPinch = 1;
    public float secondsToRotate = 1;
    public float speedFollow = 10;
    public float speedLookAt = 1;
    public Vector2 XClamp;
    public Vector2 YClamp;
    /// <summary>
    /// ZClamp runs the other way from XClamp and YClamp: x is the highest allowed local z, y the
    /// lowest, and going below y leaves the point.
    /// </summary>
    public Vector2 ZClamp;

    private Quaternion defaultRotation;
    private Vector3 defaultCameraPosition;
    private Vector3 defaultLookAtPosition;


	// Use this for initialization
	void Start ()
    {
        uniShare = FindObjectOfType<UniShare>();
        defaultRotation = lookAt.localRotation;
        defaultCameraPosition = pCamera.transform.localPosition;
        defaultLookAtPosition = lookAt.position;
	}
	
	void Update ()
    {      
        if (control)
        {
            if (!uniShare.blockcontrol)
            {
                // se usiamo 2 dita non voglio girare la camera
                Gesture gesture = EasyTouch.current;
                if (gesture.touchCount < 2)
                {
                    // Dividing by screen size keeps the turn independent of resolution: a
                    // 192-pixel swipe on a 1920-wide screen with sensibilityScroll 50 adds 5
                    // degrees of yaw.
                    float newY = lookAt.localRotation.eulerAngles.y + gesture.deltaPosition.x / Screen.width * sensibilityScroll;
                    newY = Mathf.Clamp(newY, YClamp.x, YClamp.y);

                    float newX = lookAt.localRotation.eulerAngles.x + gesture.deltaPosition.y / Screen.height * -sensibilityScroll;
                    newX = Mathf.Clamp(newX, XClamp.x, XClamp.y);

                    // Slerp clamps its factor to 1, so at 60 fps (0.0167 × 90 ≈ 1.5) the rotation
                    // jumps straight to the target; it only eases above 90 fps.
                    lookAt.localRotation = Quaternion.Slerp(lookAt.localRotation, Quaternion.Euler(new Vector3(newX, newY, 0)), Time.deltaTime * 90);
                }

                // se faccio pinch  out la ho fatto anche da pc
                if (gesture.type == EasyTouch.EvtType.On_PinchOut)
                {
                    if (pCamera.transform.localPosition.z < ZClamp.x)
                    {
                        float newZ = pCamera.transform.localPosition.z + gesture.deltaPinch * sensibilityPinch;
                        newZ = Mathf.Clamp(newZ, ZClamp.y, ZClamp.x);

                        pCamera.transform.localPosition = new Vector3(pCamera.transform.localPosition.x, pCamera.transform.localPosition.y, newZ);
                    }
                }

                if (gesture.type == EasyTouch.EvtType.On_PinchIn)
                {
                    float newz = pCamera.transform.localPosition.z;

                    // Unlike pinch out, the result is not clamped: with ZClamp.y = 2, z = 2.3 and
                    // deltaPinch × sensibilityPinch = 0.5, z becomes 1.8, which calls ExitPoint
                    // and is still written back.
                    if (newz > ZClamp.y - 1)
                    {
                        newz -= gesture.deltaPinch * sensibilityPinch;
                    }

                    if (newz < ZClamp.y)
                    {
                        ExitPoint();
                    }
                    pCamera.transform.localPosition = new Vector3(pCamera.transform.localPosition.x, pCamera.transform.localPosition.y, newz);
                }

                var scroll = Input.GetAxis("Mouse ScrollWheel");
                if (scroll > 0)
                {
                    if (pCamera.transform.localPosition.z < ZClamp.x)
                    {
                        var newz = Mathf.Clamp(pCamera.transform.localPosition.z + scroll, ZClamp.y, ZClamp.x);

                        pCamera.transform.localPosition = new Vector3(pCamera.transform.localPosition.x, pCamera.transform.localPosition.y, newz);
                    }
                }
                else if (scroll < 0)
                {
                    var newz = pCamera.transform.localPosition.z;
                    if (newz > ZClamp.y - 0.1f)
                    {
                        newz = pCamera.transform.localPosition.z + scroll;
                    }

                    if (newz < ZClamp.y)
                    {
                        ExitPoint();
                    }
                    pCamera.transform.localPosition = new Vector3(pCamera.transform.localPosition.x, pCamera.transform.localPosition.y, newz);
                }
            }
        }
        
	}

    public void ExitPoint()
    {
        // Clearing control first keeps Update from calling ExitPoint again on later frames while
        // the coroutine runs.
        control = false;
        lookAt.localRotation = defaultRotation;
        orbit.UpdateCamera(speedFollow * 2, speedLookAt);
        Debug.Log("Esci");
        StartCoroutine(ExitInSec(1));
    }

    IEnumerator ExitInSec(float sec)
    {
        orbit.UpdateCamera(speedFollow * 10, speedLookAt / 2);
        orbit.cameraLook.smoothFollow = orbit.OrbitCamera;
        // vel comes from the first frame's deltaTime only; the loop runs until sec seconds of
        // frame time pass, nudging lookAt toward OrbitLookAt each frame.
        float vel = sec * Time.deltaTime;
        while (sec > 0)
        {
            sec -= Time.deltaTime;
            lookAt.position = Vector3.Lerp(lookAt.position, orbit.OrbitLookAt.position, Time.deltaTime * vel);
            yield return null;
        }

        orbit.cameraLook.lookAt = orbit.OrbitLookAt;
        orbit.UpdateSmoothFollow();
        orbit.control = true;
        orbit.SetZoom(false, this);
        yield return null;
    }

    public void GoToPoint()
    {
        // orbit.control stays false from here until ExitInSec ends, so taps during a transition or
        // zoom start no second coroutine.
        if (orbit.control)
        {
            orbit.zcp.Unhide(false);
            orbit.control = false;
            Quaternion finalRotation = Quaternion.Euler(new Vector3(orbit.OrbitPoint.localRotation.eulerAngles.x, yOrbit, zOrbit));
            orbit.distanceFromOrbit = distance;

            StartCoroutine(GoToPointSmooth(finalRotation, secondsToRotate));
        }
        else
        {
            return;
        }
    }

    IEnumerator GoToPointSmooth(Quaternion finalRotation, float sec)
    {
        orbit.UpdateCamera(speedFollow * 2, speedLookAt);
        pCamera.transform.localPosition = defaultCameraPosition; //rimetto la camera nella sua posizione di default
        orbit.UpdateCamera(speedFollow * 2, speedLookAt);

        Debug.Log("courutins partitt");
        while (sec > 0)
        {
            // Quaternion inequality tolerates tiny differences, so this loop can stop early; the
            // outer loop keeps counting down sec, so the handover always takes about sec seconds.
            while (orbit.OrbitPoint.transform.localRotation != finalRotation)
            {
                sec -= Time.deltaTime;
                if (sec < 0)
                    break;
                Debug.Log(sec.ToString());
                orbit.OrbitPoint.localRotation = Quaternion.Slerp(orbit.OrbitPoint.localRotation, finalRotation, Time.deltaTime * 10);
                yield return null;
            }
            sec -= Time.deltaTime;
            
            yield return null;
        }

        orbit.UpdateCamera(speedFollow * 2, speedLookAt);
        orbit.cameraLook.smoothFollow = pCamera.transform;
        orbit.cameraLook.lookAt = lookAt;
        control = true;
        orbit.SetZoom(true, this);
        yield return null;
    }
  
}
