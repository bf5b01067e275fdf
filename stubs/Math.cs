// Stand-in for the game engine's vector and rotation types (UnityEngine.Vector3, Quaternion, Mathf):
// the members the scripts call, handing the arithmetic on to System.Numerics.
using System;
using Num = System.Numerics;

namespace UnityEngine
{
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

        public static implicit operator Num.Vector3(Vector3 v) => new Num.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(Num.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => (Num.Vector3)a + (Num.Vector3)b;
        public static Vector3 operator -(Vector3 a, Vector3 b) => (Num.Vector3)a - (Num.Vector3)b;

        public static float Distance(Vector3 a, Vector3 b)
        {
            return Num.Vector3.Distance(a, b);
        }

        // Never overshoots the target.
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance <= maxDistanceDelta)
            {
                return target;
            }
            return (Num.Vector3)current + ((Num.Vector3)target - (Num.Vector3)current) * (maxDistanceDelta / distance);
        }

        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
        {
            return new Vector3(
                Mathf.SmoothDamp(current.x, target.x, ref currentVelocity.x, smoothTime),
                Mathf.SmoothDamp(current.y, target.y, ref currentVelocity.y, smoothTime),
                Mathf.SmoothDamp(current.z, target.z, ref currentVelocity.z, smoothTime));
        }

        public override string ToString()
        {
            return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
        }
    }

    // Rotations compose as in the engine: Euler applies z, then x, then y (roll, pitch, yaw).
    public struct Quaternion
    {
        Num.Quaternion q;

        Quaternion(Num.Quaternion q)
        {
            this.q = q;
        }

        const float Deg = 180f / MathF.PI;

        public static Quaternion identity => new Quaternion(Num.Quaternion.Identity);

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion(Num.Quaternion.CreateFromYawPitchRoll(y / Deg, x / Deg, z / Deg));
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            // A zero forward gives NaN components here because Normalize divides by a zero length,
            // unlike Unity, which logs a message and returns the identity rotation.
            var f = Num.Vector3.Normalize(forward);
            var side = Num.Vector3.Cross(Num.Vector3.UnitY, f);
            var right = side == Num.Vector3.Zero ? Num.Vector3.UnitX : Num.Vector3.Normalize(side);
            var up = Num.Vector3.Cross(f, right);
            return new Quaternion(Num.Quaternion.CreateFromRotationMatrix(new Num.Matrix4x4(
                right.X, right.Y, right.Z, 0f, up.X, up.Y, up.Z, 0f, f.X, f.Y, f.Z, 0f, 0f, 0f, 0f, 1f)));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            return new Quaternion(Num.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0f, 1f)));
        }

        public static Quaternion Inverse(Quaternion rotation)
        {
            return new Quaternion(Num.Quaternion.Inverse(rotation.q));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
        public static Vector3 operator *(Quaternion rotation, Vector3 point) => Num.Vector3.Transform(point, rotation.q);

        public Vector3 eulerAngles
        {
            get
            {
                float x = MathF.Asin(Math.Clamp(2f * (q.W * q.X - q.Y * q.Z), -1f, 1f));
                float y = MathF.Atan2(2f * (q.W * q.Y + q.X * q.Z), 1f - 2f * (q.X * q.X + q.Y * q.Y));
                float z = MathF.Atan2(2f * (q.W * q.Z + q.X * q.Y), 1f - 2f * (q.X * q.X + q.Z * q.Z));
                return new Vector3((x * Deg + 360f) % 360f, (y * Deg + 360f) % 360f, (z * Deg + 360f) % 360f);
            }
        }
    }

    public static class Mathf
    {
        public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime)
        {
            // An exact half turn gives -180 here where Unity's DeltaAngle gives +180, so the two
            // turn opposite ways at that one point; for example, current 0 and target 180 head
            // toward -180.
            float delta = ((target - current) % 360f + 540f) % 360f - 180f;
            return SmoothDamp(current, current + delta, ref currentVelocity, smoothTime);
        }

        // A critically damped spring, one frame long; it stops at the target rather than pass it.
        internal static float SmoothDamp(float current, float target, ref float velocity, float smoothTime)
        {
            float omega = 2f / Math.Max(0.0001f, smoothTime);
            float x = omega * Time.deltaTime;
            float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target;
            float temp = (velocity + omega * change) * Time.deltaTime;
            velocity = (velocity - omega * temp) * decay;
            float output = target + (change + temp) * decay;
            if (target - current > 0f == output > target)
            {
                velocity = 0f;
                return target;
            }
            return output;
        }
    }
}
