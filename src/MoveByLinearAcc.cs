/*
 * Slides a rigidbody across the horizontal plane from linear-acceleration readings. Each physics
 * step halves the reading, passes it through the peak-hold filter in FilterMax, and writes its x
 * and y negated into x and z.
 */
using UnityEngine;

public class MoveByLinearAcc : MonoBehaviour
{
    Rigidbody r;
    Vector3 holder = Vector3.zero;
    Vector3 max = Vector3.zero;
    Vector3 velocity = Vector3.zero;

    void Start()
    {
        Sensor.Activate(Sensor.Type.LinearAcceleration, Sensor.Delay.Game);
        r = GetComponent<Rigidbody>();
    }

    void OnDestroy()
    {
        Sensor.Deactivate(Sensor.Type.LinearAcceleration);
    }

    void FixedUpdate()
    {
        Vector3 vel = FilterMax(Sensor.linearAcceleration / 20f * 10f);
        r.position = new Vector3(-vel.x, r.position.y, -vel.y);
    }

    Vector3 FilterMax(Vector3 input)
    {
        if (input.magnitude > max.magnitude)
        {
            max = input;
        }

        // The output eases toward the strongest input held, over about 0.1 seconds.
        holder = Vector3.SmoothDamp(holder, max, ref velocity, 0.1f);

        // Once the output is within 0.4 of the peak, the peak drops to zero, so the output swings
        // out and then returns; a reading of (2,0,0) is held until the output passes about 1.6.
        if (Vector3.Distance(holder, max) < 0.4f)
        {
            max = Vector3.zero;
        }

        return holder;
    }
}
