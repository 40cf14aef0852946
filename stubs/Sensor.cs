// The sensor plug-in's classes, with only the members that the scripts call. Sensor is a
// stand-in for the phone's sensors: each reading is what the start sets. SensorHelper,
// FloatFilter and AngleFilter are working replacements.
using System.Collections.Generic;
using UnityEngine;

public static class Sensor
{
    public enum Type
    {
        Accelerometer, MagneticField, LinearAcceleration, RotationVector
    }

    public enum Delay
    {
        Game
    }

    /// <summary>
    /// Azimuth, pitch and roll in degrees.
    /// </summary>
    public static Vector3 orientation;
    public static Vector3 linearAcceleration;
    /// <summary>
    /// In Android's frame: x right, y up the screen, z out of it; world x east, y north, z up.
    /// </summary>
    public static Quaternion rotationVector = Quaternion.identity;
    static readonly HashSet<Type> active = new HashSet<Type>();

    public static void Activate(Type type, Delay delay) => active.Add(type);
    public static void Deactivate(Type type) => active.Remove(type);
    public static bool IsActive(Type type) => active.Contains(type);
    public static Vector3 GetOrientation() => orientation;
}

public static class SensorHelper
{
    public static void ActivateRotation() => Sensor.Activate(Sensor.Type.RotationVector, Sensor.Delay.Game);
    public static void DeactivateRotation() => Sensor.Deactivate(Sensor.Type.RotationVector);

    /// <summary>
    /// The camera's rotation in Unity's frame (x east, y up, z north), looking out of the phone's
    /// back: flat on its back with its top to the north it looks down.
    /// </summary>
    public static Quaternion rotation
    {
        get
        {
            Quaternion reading = Sensor.rotationVector;
            return new Quaternion(-reading.x, -reading.z, -reading.y, reading.w) * Quaternion.Euler(90f, 0f, 0f);
        }
    }
}

/// <summary>
/// Takes the first value as it comes, then moves 1/factor of the way toward each new one.
/// </summary>
public class FloatFilter
{
    readonly float factor;
    float value;
    bool started;

    public FloatFilter(float factor)
    {
        this.factor = factor;
    }

    public float Update(float input)
    {
        value = Wrap(started ? value + Difference(value, input) / factor : input);
        started = true;
        return value;
    }

    protected virtual float Difference(float from, float to) => to - from;
    protected virtual float Wrap(float input) => input;
}

/// <summary>
/// Goes the shorter way round and returns 0..360.
/// </summary>
public class AngleFilter : FloatFilter
{
    public AngleFilter(float factor) : base(factor)
    {
    }

    protected override float Difference(float from, float to) => Wrap(to - from + 180f) - 180f;
    protected override float Wrap(float input) => (input % 360f + 360f) % 360f;
}
