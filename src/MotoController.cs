/*
 * Lets touch gestures handle a model while control is true. One finger spins it about the vertical
 * axis, a two-finger swipe slides it over the ground relative to cameraT, and pinches set a target
 * scale. Position and scale are eased each frame toward finalPosition and finalScale rather than
 * set directly. status tracks the swipe move and status2 the pinch direction, and both clear
 * whenever the touch count is not two. recenterPosition only moves the target, leaving Update to
 * glide the model back.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class MotoController : MonoBehaviour {
    /// <summary>
    /// status only takes Nothing or SwipeMove, while status2 only takes Nothing, PinchIn or
    /// PinchOut.
    /// </summary>
    public enum Status {Nothing, PinchIn, PinchOut, SwipeMove };
    public Status status;
    public Status status2;

    public bool control = false;


    private Vector3 startPosition;
    private Vector3 localStartPosition;
    private Quaternion localStartRotation;
    private Vector3 localScale;

    public float sensibiltyRoll;
    public float maxDeltaX;

    public float sensibilityPinchZoom;
    public float sensibilityMove;
    public float sensibilityHMove;
    public float sensibilityTime;
    public float sensibilityToPinch;
    public float pinchTime;

    public Transform cameraT;

    private float pointY, pointX;
    private Vector3 move;
    private bool pinch;

    private float startPinch;
    public Vector3 minSize;
    public Vector3 maxSize;
    private Vector3 finalPosition;
    public Vector3 finalScale;

    void Start () {
        startPosition = transform.position;
        localStartPosition = transform.localPosition;
        localStartRotation = transform.localRotation;
        localScale = transform.localScale;
        // Starting the target at the current scale means no scaling happens until a pinch changes
        // it.
        finalScale = localScale;
    }

    void OnEnable()
    {
        // Control starts from where the model is placed, not from an old or unset target.
        finalPosition = transform.position;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (!control)
            return;

        Gesture g = EasyTouch.current;

        //rotation controller
        if (g.touchCount == 1)
        {
           
                pointX = g.deltaPosition.x;
                // The yaw step is the horizontal drag as a share of screen width. For example, a
                // 50 px drag on a 1000 px screen with sensibiltyRoll 180 gives 9 degrees, which is
                // then capped to plus or minus maxDeltaX.
                pointY = g.deltaPosition.x / Screen.width * sensibiltyRoll;

                pointY = Mathf.Clamp(pointY, -maxDeltaX, maxDeltaX);
                move = new Vector3(0, pointY, 0);
                transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles - move);
        }

        //zoom Controller
        if (g.touchCount == 2)
        {

            if (g.type == EasyTouch.EvtType.On_SwipeStart2Fingers && status == Status.Nothing)
                status = Status.SwipeMove;


            if (g.type == EasyTouch.EvtType.On_SwipeEnd2Fingers)
            {
                // Pinning the target to the current position stops the remaining glide where the
                // fingers lifted.
                finalPosition = transform.position;
                status = Status.Nothing;
            }

            if(transform.localScale != finalScale && status2 != Status.Nothing)
            {
                
                // The limits compare only the x component, then replace the whole target with
                // minSize or maxSize.
                if(finalScale.x < minSize.x)
                {
                    finalScale = minSize;
                }
                if(finalScale.x > maxSize.x)
                {
                    finalScale = maxSize;
                }
                transform.localScale = Vector3.Lerp(transform.localScale, finalScale, Time.deltaTime * (pinchTime));
            }

            
        }
        else
        {
            status = Status.Nothing;
            status2 = Status.Nothing;
        }
        //pinch
        if (g.type == EasyTouch.EvtType.On_PinchIn)
        {
            // When the pinch reverses, the target restarts from the current scale instead of
            // continuing from the old target.
            if(status2 == Status.PinchOut)
                finalScale = transform.localScale;


            // Pinch steps at or below sensibilityToPinch are ignored. The new target is uniform
            // and built from the current x scale.
            if (g.deltaPinch > sensibilityToPinch)
            {
                pointX = transform.localScale.x - g.deltaPinch * Time.deltaTime * sensibilityPinchZoom;
                finalScale = new Vector3(pointX, pointX, pointX);
            }
            status2 = Status.PinchIn;

        }

        if (g.type == EasyTouch.EvtType.On_PinchOut)
        {
            if (status2 == Status.PinchIn)
                finalScale = transform.localScale;

            if (g.deltaPinch > sensibilityToPinch)
            {
                pointX = transform.localScale.x + g.deltaPinch * Time.deltaTime * sensibilityPinchZoom;
                finalScale = new Vector3(pointX, pointX, pointX);
            }
            status2 = Status.PinchOut;
        }

        //move
        if(status == Status.SwipeMove)
        {

            // The drag is normalized by screen size and mapped onto the camera's forward and right
            // axes. The vertical part is dropped so the model keeps its height.
            move = cameraT.forward * (g.deltaPosition.y / Screen.height) * sensibilityMove + cameraT.right * (g.deltaPosition.x / Screen.width) * sensibilityHMove;
            move = new Vector3(move.x, 0, move.z);
            move = move * Time.deltaTime;
            finalPosition = transform.position + move;

        }
        // Lerping by a fraction of the remaining gap each frame gives an ease-out that slows near
        // the target.
        if(transform.position != finalPosition)
            transform.position = Vector3.Lerp(transform.position, finalPosition, Time.deltaTime * sensibilityTime);

    }

    public void resetScale()
    {
        transform.localPosition = localStartPosition;
        transform.localRotation = localStartRotation;
        transform.localScale = localScale;
        finalScale = localScale;
        finalPosition = transform.position;
    }

    public void recenterPosition()
    {
        // finalPosition is in world space, so the saved local start is converted through the
        // parent, which must exist.
        finalPosition = transform.parent.TransformPoint(localStartPosition);
    }
}
