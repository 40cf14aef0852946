/*
 * Runs after all Update calls each frame, easing this object toward smoothFollow's position and
 * turning it toward lookAt. SpeedFollow acts as a SmoothDamp time, so larger values lag more,
 * while a larger SpeedLookAt turns faster.
 */
using UnityEngine;
using UnityEngine.UI;

public class LookAt : MonoBehaviour {
    public Transform lookAt;
    public Transform smoothFollow;
    public Vector3 velocity;
    public float SpeedLookAt;
    public float SpeedFollow;
    private Quaternion targetRotation;

    private void Update() {
        
    }

    private void LateUpdate()
    {
        Quaternion.RotateTowards(transform.rotation, smoothFollow.rotation, 0.05f);

        transform.position = Vector3.SmoothDamp(transform.position, smoothFollow.position, ref velocity, Time.deltaTime * SpeedFollow);

        targetRotation = Quaternion.LookRotation(lookAt.transform.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, SpeedLookAt * Time.deltaTime);
    }
}
