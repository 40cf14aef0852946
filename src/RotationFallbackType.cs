using UnityEngine;
/// <summary>
/// What was the input type was it a phone with a rotationvector or one without a rotation vector.
/// This can be used to change the sensitivity of the controls etc.
/// </summary>
public enum RotationFallbackType {RotationQuaternion, OrientationAndAcceleration, MagneticField, AccelerationOnly}
