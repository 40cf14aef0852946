/*
 * Points the camera along a compass heading. Sensors are switched on in Start and off in
 * OnDestroy, and each frame the filtered orientation x becomes the yaw.
 */
using UnityEngine;

public class MagneticFieldCamera : MonoBehaviour
{
    FloatFilter magneticFilter = new AngleFilter(10f);


    void Start()
    {
        Sensor.Activate(Sensor.Type.MagneticField, Sensor.Delay.Game);
        Sensor.Activate(Sensor.Type.Accelerometer, Sensor.Delay.Game);
    }

    void OnDestroy()
    {
        Sensor.Deactivate(Sensor.Type.MagneticField);
        Sensor.Deactivate(Sensor.Type.Accelerometer);
    }

    void Update()
    {
        // A pitch of 90 keeps the camera looking straight down, so only the yaw follows the
        // sensor.
        transform.rotation = Quaternion.Euler(90f, magneticFilter.Update(Sensor.GetOrientation().x), 0);
    }
}
