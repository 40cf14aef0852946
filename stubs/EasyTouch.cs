// Working replacement of the EasyTouch gesture library (HedgehogTeam.EasyTouch), with only the
// members that the scripts call: it works out each frame's gesture from Unity's touches.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public int touchCount;
        public Vector2 deltaPosition;
        public float deltaPinch;
        public EasyTouch.EvtType type;
    }

    public static class EasyTouch
    {
        public enum EvtType
        {
            None, On_PinchIn, On_PinchOut, On_PinchEnd, On_SwipeStart2Fingers, On_Swipe2Fingers, On_SwipeEnd2Fingers
        }

        static Gesture gesture;
        static int frame = -1;
        static EvtType twoFingers;

        /// <summary>
        /// The gesture of this frame, the same for every caller in it.
        /// </summary>
        public static Gesture current
        {
            get
            {
                if (frame != Time.frameCount)
                {
                    frame = Time.frameCount;
                    gesture = Read();
                }
                return gesture;
            }
        }

        /// <summary>
        /// Two fingers pinch when the distance between them changes more than they move together,
        /// and swipe when they move together; the frame one of them ends closes that gesture.
        /// </summary>
        static Gesture Read()
        {
            Gesture read = new Gesture { touchCount = Input.touchCount };
            if (read.touchCount == 1)
                read.deltaPosition = Input.GetTouch(0).deltaPosition;
            if (read.touchCount != 2)
            {
                twoFingers = EvtType.None;
                return read;
            }
            Touch a = Input.GetTouch(0), b = Input.GetTouch(1);
            read.deltaPosition = (a.deltaPosition + b.deltaPosition) / 2f;
            float change = Vector2.Distance(a.position, b.position) - Vector2.Distance(a.position - a.deltaPosition, b.position - b.deltaPosition);
            read.deltaPinch = Mathf.Abs(change);
            if (a.phase == TouchPhase.Ended || b.phase == TouchPhase.Ended)
            {
                read.type = twoFingers == EvtType.On_PinchIn ? EvtType.On_PinchEnd : twoFingers == EvtType.On_Swipe2Fingers ? EvtType.On_SwipeEnd2Fingers : EvtType.None;
                twoFingers = EvtType.None;
            }
            else if (read.deltaPinch > read.deltaPosition.magnitude)
            {
                read.type = change < 0f ? EvtType.On_PinchIn : EvtType.On_PinchOut;
                twoFingers = EvtType.On_PinchIn;
            }
            else if (read.deltaPosition != Vector2.zero)
            {
                read.type = twoFingers == EvtType.On_Swipe2Fingers ? EvtType.On_Swipe2Fingers : EvtType.On_SwipeStart2Fingers;
                twoFingers = EvtType.On_Swipe2Fingers;
            }
            return read;
        }
    }
}
