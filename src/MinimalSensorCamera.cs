/*
 * Copies the device rotation from SensorHelper onto the transform each frame, with rotation
 * tracking switched on and off together with the component.
 */
using UnityEngine;

public class MinimalSensorCamera : MonoBehaviour
{
    void Start()
    {
        useGUILayout = false;
    }


    void Update()
    {
        transform.rotation = SensorHelper.rotation;
    }


    void OnEnable()
    {
        SensorHelper.ActivateRotation();
    }


    void OnDisable()
    {
        SensorHelper.DeactivateRotation();
        // Disabling also resets the local rotation to identity.
        transform.localRotation = Quaternion.Euler(Vector3.zero);
    }
}
