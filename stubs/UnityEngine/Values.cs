// Stand-in for the Unity engine (not the engine): Vector3, Quaternion (on System.Numerics), Time,
// Random, PlayerPrefs (kept in memory), WaitForSeconds and HideInInspector.
using System.Collections.Generic;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => System.MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float m = d.magnitude;
            return m <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / m);
        }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    public struct Quaternion
    {
        N.Quaternion q;
        Quaternion(N.Quaternion q) { this.q = q; }
        const float Deg = System.MathF.PI / 180;

        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
        // Turns about z, then x, then y, as the engine does; the same matrices as System.Numerics' yaw, pitch, roll.
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Deg, x * Deg, z * Deg));
        public static Quaternion AngleAxis(float angle, Vector3 axis) => axis.magnitude == 0 ? identity
            : new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(new N.Vector3(axis.x, axis.y, axis.z)), angle * Deg));
        /// <summary>
        /// A zero forward vector gives NaN angles here, whereas Unity returns the identity
        /// rotation.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward) =>
            Euler(-System.MathF.Asin(forward.y / forward.magnitude) / Deg, System.MathF.Atan2(forward.x, forward.z) / Deg, 0);
        public static Quaternion Inverse(Quaternion rotation) => new Quaternion(N.Quaternion.Inverse(rotation.q));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
        public static Vector3 operator *(Quaternion r, Vector3 v)
        {
            N.Vector3 t = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), r.q);
            return new Vector3(t.X, t.Y, t.Z);
        }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is a writable field here but read-only in Unity.
        /// </summary>
        public static float deltaTime, timeScale = 1;
        public static float time => (float)Engine.Now;
    }

    public static class Random
    {
        static readonly System.Random R = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => R.Next(minInclusive, maxExclusive);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> Store = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => Store.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Store.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Store.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Store[key] = value;
        public static void SetFloat(string key, float value) => Store[key] = value;
        public static void SetString(string key, string value) => Store[key] = value;
        public static void DeleteAll() => Store.Clear();
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HideInInspector : System.Attribute { }
}
