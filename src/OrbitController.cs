/*
 * Drives an orbit camera rig from touch and mouse input while control is on and share.blockcontrol
 * is off. Drags rotate OrbitPoint in yaw and tilt, and pinches and the scroll wheel change
 * distanceFromOrbit. The yaw then slides OrbitPoint and OrbitLookAt along the line between
 * FrontPoint and BackPoint, and OrbitPoint's first child is pushed out along local x.
 * UpdateSmoothFollow turns the distance into scroll sensitivity and the follow speed of
 * cameraLook.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class OrbitController : MonoBehaviour {
    public enum Status { Normal, Zoom}
    public Status status;
    public ZoomCamera zoom;
    public LookAt cameraLook;
    public float sensibilityScroll;
    public float minSensibilityScroll;
    public float maxSensibilityScroll;

    public Transform FrontPoint;
    public Transform BackPoint;
    public Transform OrbitPoint;
    public Transform OrbitLookAt;
    public Transform OrbitCamera;
    public float OrbitLookAtOffset;
    public Vector3 offSetOrbitPosition;
    public float offSetOrbitPositionMinY;
    public float offSetOrbitPositionMaxY;
    public float minOrbitLookAt;
    public float maxOrbitVertical;
    public float distanceFromOrbit;
    public float distanceNoClamp;
    private Transform childOrbit;
    public float currentRotation;
    private float currentRotationZ;
    public float clampValue;

    [HideInInspector]
    public float maxZoom;
    [HideInInspector]
    public float minZoom;
    public float currX;
    public float currZ;
    public float sensibilityPinch = 0.1f;

    public Vector3 FrontPointLookAt;
    public Vector3 BackPointLookAt;

    public ZoomCameraPoint zcp;

    private float clampMax;
    private float clampMin;
    private float clampF;
    private float clampX;

    private float deltax;
    private float currentZoom;
    public float smoothFollowZoomIn = 1;
    public float smoothFollowZoomOut = 60;

    private float counter;
    public float unHideIconTime = 1;

    public bool control = true;
    public bool lastState = true;

    public GameObject ScreenShoot;
    public UniShare share;
  

    private Vector3 lookAtPosition;

    public void SetZoom(bool a ,ZoomCamera stat)
    {
        // Switching zoom off keeps the ZoomCamera stored earlier.
        if (a)
        {
            status = Status.Zoom;
            zoom = stat;
        }
        else
            status = Status.Normal;
    }
    void Start () {
        // Requires OrbitPoint to have at least one child.
        childOrbit = OrbitPoint.GetChild(0);
        // The look-at anchors take FrontPoint's x plus OrbitLookAtOffset and BackPoint's x minus
        // it, with y and z zeroed.
        FrontPointLookAt = new Vector3(FrontPoint.localPosition.x + OrbitLookAtOffset, 0, 0);
        BackPointLookAt = new Vector3(BackPoint.localPosition.x - OrbitLookAtOffset, 0, 0);
        UpdateSmoothFollow();
    }

    private void Update() {
        if(control && !share.blockcontrol)
        {
            Gesture gesture = EasyTouch.current;

            // Any touch shows the zcp icons and restarts the countdown, so the icons hide again
            // after unHideIconTime seconds without touches.
            if(gesture.touchCount >0)
            {
                zcp.Unhide(true);
                counter = unHideIconTime;
            }
            else
            {
                if(zcp.unhidden)
                {
                    counter -= Time.deltaTime;
                    if(counter < 0)
                    {
                        zcp.Unhide(false);
                    }                
                }
            }

            if (gesture.touchCount < 2)
            {
                // horizontal orbit
                float rotation = OrbitPoint.rotation.eulerAngles.y + ((gesture.deltaPosition.x / Screen.width) * sensibilityScroll);
                // eulerAngles.y is read in the range 0 to 360, so one wrap keeps the sum in range.
                // The tilt is clamped from 0 to maxOrbitVertical.
                if (rotation >= 360)
                    rotation -= 360;
                float vertical = Mathf.Clamp(OrbitPoint.rotation.eulerAngles.z + ((gesture.deltaPosition.y / Screen.height) * -sensibilityScroll), 0,maxOrbitVertical);
                // Slerp clamps t to 1, so below 90 fps the rotation reaches its target in a single
                // frame.
                OrbitPoint.rotation = Quaternion.Slerp(OrbitPoint.rotation, Quaternion.Euler(new Vector3(0, rotation, vertical)), Time.deltaTime * 90);           
            }

            //Pinch
            if (gesture.type == EasyTouch.EvtType.On_PinchIn)
            {
                // Pinch in raises distanceFromOrbit and pinch out lowers it, both kept between
                // maxZoom and minZoom. The follow speed is fixed at 10 during the pinch and
                // recomputed at On_PinchEnd.
                cameraLook.SpeedFollow = 10;
                distanceFromOrbit = Mathf.Clamp(distanceFromOrbit + gesture.deltaPinch * sensibilityPinch, maxZoom, minZoom);
            }
            if (gesture.type == EasyTouch.EvtType.On_PinchOut)
            {
                cameraLook.SpeedFollow = 10;
                distanceFromOrbit = Mathf.Clamp(distanceFromOrbit - gesture.deltaPinch * sensibilityPinch, maxZoom, minZoom);
            }
            if (gesture.type == EasyTouch.EvtType.On_PinchEnd)
            {
                UpdateSmoothFollow();
            }
            // mouse zoom
            float mouseWheel = Input.GetAxis("Mouse ScrollWheel");
            // Wheel up lowers distanceFromOrbit and wheel down raises it, with the same clamp, and
            // sensitivity and follow speed are recomputed at once.
            if (mouseWheel>0)
            {
                distanceFromOrbit = Mathf.Clamp(distanceFromOrbit - mouseWheel, maxZoom, minZoom);
                UpdateSmoothFollow();
            }
            else  if (mouseWheel < 0)
            {
                distanceFromOrbit = Mathf.Clamp(distanceFromOrbit - mouseWheel, maxZoom, minZoom);
                UpdateSmoothFollow();
            }




            currentRotation = OrbitPoint.transform.localRotation.eulerAngles.y;
            currentRotationZ = OrbitPoint.transform.localRotation.eulerAngles.z;

            deltax = offSetOrbitPositionMaxY - offSetOrbitPositionMinY;
            // The height offset eases toward offSetOrbitPositionMinY plus the min-to-max span
            // scaled by tilt over 90. For example, min 0, max 2 and tilt 45 target a height of 1.
            deltax = deltax / 90 * currentRotationZ;
            deltax = Mathf.Lerp(offSetOrbitPosition.y, offSetOrbitPositionMinY + deltax, Time.deltaTime);
            offSetOrbitPosition = new Vector3(0, deltax, 0);

            // Beyond distanceNoClamp, a clampValue of 0.5 pins currX to the midpoint between front
            // and back. Closer in, clampF grows from 0 at maxZoom to 0.5 at distanceNoClamp
            // (maxZoom 2, distanceNoClamp 10 and distance 6 give 0.25). clampX grows with tilt to
            // 0.5 at maxOrbitVertical, and clampValue eases toward the larger of the two.
            if (distanceFromOrbit > (distanceNoClamp)) {
                clampValue = 0.5f;
            } else
            {
                clampMax = distanceNoClamp - maxZoom;
                clampMin = distanceFromOrbit - maxZoom;
                clampF = (0.5f / clampMax) * clampMin;
                clampX = (0.5f / maxOrbitVertical * currentRotationZ);

                if (clampF > clampX)
                    clampValue = Mathf.Lerp(clampValue, clampF, 1 * Time.deltaTime);
                else
                    clampValue = Mathf.Lerp(clampValue, clampX, 1 * Time.deltaTime);

            }
            // Yaw 0 to 180 maps currX from 0 to 1 going front to back, and yaw 180 to 360 runs
            // back to front, so a full turn goes out and back. For example, yaw 270 gives currX
            // 0.5, midway from BackPoint to FrontPoint.
            if (currentRotation < 180)
            {
                currX = (1 / 180f) * currentRotation;               
                    currX = Mathf.Clamp(currX, clampValue, 1 - clampValue);
 
                //LookAt
                lookAtPosition = Vector3.LerpUnclamped(FrontPointLookAt, BackPointLookAt, currX) + offSetOrbitPosition;
                //Position
                OrbitPoint.localPosition = Vector3.Slerp(OrbitPoint.localPosition, Vector3.LerpUnclamped(FrontPoint.localPosition, BackPoint.localPosition, currX) + offSetOrbitPosition, Time.deltaTime * 90);
            }
            else
            {
                currX = (1 / 180f) * (currentRotation - 180);
                  currX = Mathf.Clamp(currX, clampValue, 1 - clampValue);

                //LookAt
                lookAtPosition = Vector3.LerpUnclamped(BackPointLookAt, FrontPointLookAt, currX) + offSetOrbitPosition;
                //Position
                OrbitPoint.localPosition = Vector3.Slerp(OrbitPoint.localPosition, Vector3.LerpUnclamped(BackPoint.localPosition, FrontPoint.localPosition, currX) + offSetOrbitPosition, Time.deltaTime * 90);
            }


            // The look-at point's height never drops below minOrbitLookAt.
            if(lookAtPosition.y < minOrbitLookAt)
            {
                lookAtPosition = new Vector3(lookAtPosition.x, minOrbitLookAt, lookAtPosition.z);
            }
            OrbitLookAt.transform.localPosition = lookAtPosition;
            // The first child sits distanceFromOrbit along OrbitPoint's local x.
            childOrbit.localPosition = new Vector3(distanceFromOrbit, 0, 0);


        }


    }

    public void UpdateSmoothFollow()
    {
        // currentZoom is the distance as a percentage of the way from maxZoom to minZoom. For
        // example, maxZoom 2, minZoom 12 and distance 7 give 50, which puts sensibilityScroll
        // halfway between its limits and SpeedFollow at 50 * (60 - 1) / 100 = 29.5 with the
        // default bounds.
        currentZoom = ((distanceFromOrbit - maxZoom) / ((minZoom - maxZoom) / 100));
         sensibilityScroll = (((maxSensibilityScroll - minSensibilityScroll) / 100) * currentZoom) + minSensibilityScroll;
        cameraLook.SpeedFollow = Mathf.Clamp(currentZoom * ((smoothFollowZoomOut - smoothFollowZoomIn) / 100), smoothFollowZoomIn, smoothFollowZoomOut);
    }
    /// <summary>
    /// Sets both LookAt speeds directly, and the next UpdateSmoothFollow call replaces SpeedFollow.
    /// </summary>
    public void UpdateCamera(float speedFollow, float speedLookAt)
    {
        cameraLook.SpeedFollow = speedFollow;
        cameraLook.SpeedLookAt = speedLookAt;
    }
    

    /// <summary>
    /// Draws the front-to-back line in the editor while the object is selected.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(FrontPoint.position, BackPoint.position);
    }
}
