// Stand-in for Unity's math types (UnityEngine): Vector2, Vector3, Quaternion, Mathf and Color.
// The math is real, since every job's result is computed with it; System.Numerics does the
// quaternion arithmetic.
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);
        public float magnitude => (float)System.Math.Sqrt(x * x + y * y);
        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static bool operator ==(Vector2 a, Vector2 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public override bool Equals(object other) => other is Vector2 v && this == v;
        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode();
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 one => new Vector3(1f, 1f, 1f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 right => new Vector3(1f, 0f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public float magnitude => (float)System.Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => LerpUnclamped(a, b, Mathf.Clamp01(t));
        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) => a + (b - a) * t;

        /// <summary>
        /// Turns the direction along the arc and moves the length along the line.
        /// </summary>
        public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            float lengthA = a.magnitude, lengthB = b.magnitude;
            if (lengthA < 1e-5f || lengthB < 1e-5f)
                return Lerp(a, b, t);
            double angle = System.Math.Acos(Mathf.Clamp(Dot(a, b) / (lengthA * lengthB), -1f, 1f));
            if (angle < 1e-4 || angle > System.Math.PI - 1e-4)
                return Lerp(a, b, t);
            double sin = System.Math.Sin(angle);
            Vector3 direction = a / lengthA * (float)(System.Math.Sin((1 - t) * angle) / sin) + b / lengthB * (float)(System.Math.Sin(t * angle) / sin);
            return direction * (lengthA + (lengthB - lengthA) * t);
        }

        /// <summary>
        /// A critically damped spring over Time.deltaTime that stops at the target instead of
        /// passing it.
        /// </summary>
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime)
        {
            float omega = 2f / Mathf.Max(0.0001f, smoothTime);
            float x = omega * Time.deltaTime;
            float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            Vector3 change = current - target;
            Vector3 temp = (velocity + change * omega) * Time.deltaTime;
            velocity = (velocity - temp * omega) * decay;
            Vector3 result = target + (change + temp) * decay;
            if (Dot(target - current, result - target) > 0f)
            {
                velocity = zero;
                return target;
            }
            return result;
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);
        N.Quaternion numeric => new N.Quaternion(x, y, z, w);
        static Quaternion From(N.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);

        /// <summary>
        /// Degrees about z first, then x, then y.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => From(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        /// <summary>
        /// The angles that Euler takes, each in 0..360; looking straight up or down puts all the
        /// turn into y.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                double m12 = 2.0 * ((double)y * z - (double)x * w);
                double ex = System.Math.Asin(System.Math.Clamp(-m12, -1.0, 1.0)), ey, ez = 0.0;
                if (System.Math.Abs(m12) < 0.999999)
                {
                    ey = System.Math.Atan2(2.0 * ((double)x * z + (double)y * w), 1.0 - 2.0 * ((double)x * x + (double)y * y));
                    ez = System.Math.Atan2(2.0 * ((double)x * y + (double)z * w), 1.0 - 2.0 * ((double)x * x + (double)z * z));
                }
                else
                {
                    ey = System.Math.Atan2(-2.0 * ((double)x * z - (double)y * w), 1.0 - 2.0 * ((double)y * y + (double)z * z));
                }
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
        }

        static float Degrees(double radians)
        {
            float degrees = (float)(radians * 180.0 / System.Math.PI);
            degrees %= 360f;
            if (degrees < 0f)
                degrees += 360f;
            return degrees >= 360f ? degrees - 360f : degrees + 0f;
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.numeric * b.numeric);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), q.numeric);
            return new Vector3(r.X, r.Y, r.Z);
        }

        public static bool operator ==(Quaternion a, Quaternion b) => Dot(a, b) > 1f - 1e-6f;
        public static bool operator !=(Quaternion a, Quaternion b) => !(a == b);
        public override bool Equals(object other) => other is Quaternion q && this == q;
        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode() ^ w.GetHashCode();

        public static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        public static Quaternion Inverse(Quaternion q) => From(N.Quaternion.Inverse(q.numeric));
        /// <summary>
        /// Unity returns exactly 0 when the two rotations are equal by ==; here nearly equal
        /// rotations still give a small non-zero angle.
        /// </summary>
        public static float Angle(Quaternion a, Quaternion b) => (float)(System.Math.Acos(System.Math.Min(System.Math.Abs(Dot(a, b)), 1.0)) * 2.0 * 180.0 / System.Math.PI);
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => From(N.Quaternion.Slerp(a.numeric, b.numeric, Mathf.Clamp01(t)));
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => From(N.Quaternion.Lerp(a.numeric, b.numeric, Mathf.Clamp01(t)));

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            return angle < 1e-4f ? to : From(N.Quaternion.Slerp(from.numeric, to.numeric, Mathf.Min(1f, maxDegreesDelta / angle)));
        }

        /// <summary>
        /// Turns z onto forward and keeps y as near Vector3.up as it can.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 axisZ = forward.normalized;
            if (axisZ == Vector3.zero)
                return identity;
            Vector3 axisX = Vector3.Cross(Vector3.up, axisZ).normalized;
            if (axisX == Vector3.zero)
                axisX = Vector3.right;
            Vector3 axisY = Vector3.Cross(axisZ, axisX);
            return From(N.Quaternion.Normalize(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(
                axisX.x, axisX.y, axisX.z, 0f, axisY.x, axisY.y, axisY.z, 0f, axisZ.x, axisZ.y, axisZ.z, 0f, 0f, 0f, 0f, 1f))));
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(System.Math.PI / 180.0);

        /// <summary>
        /// Tests min first, then max, so reversed bounds throw nothing.
        /// </summary>
        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
                value = min;
            else if (value > max)
                value = max;
            return value;
        }

        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Abs(float value) => System.Math.Abs(value);
        public static float Min(float a, float b) => System.Math.Min(a, b);
        public static float Max(float a, float b) => System.Math.Max(a, b);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black => new Color(0f, 0f, 0f, 1f);
        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color blue => new Color(0f, 0f, 1f, 1f);
        /// <summary>
        /// Colours match only when all four channels are exactly equal; Unity compares them as
        /// Vector4 values, so it treats channels that differ by a tiny amount as equal.
        /// </summary>
        public static bool operator ==(Color p, Color q) => p.r == q.r && p.g == q.g && p.b == q.b && p.a == q.a;
        public static bool operator !=(Color p, Color q) => !(p == q);
        public override bool Equals(object other) => other is Color c && this == c;
        public override int GetHashCode() => r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode();
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }
}
