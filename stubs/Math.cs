// Stand-in for Unity's math types (Vector2, Vector3, Quaternion, Color, Mathf, Random): not Unity,
// only the members that the game's scripts and the player use.
using System;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public Vector2 normalized {
            get {
                float length = MathF.Sqrt(x * x + y * y);
                return length > 0 ? new Vector2(x / length, y / length) : new Vector2(0, 0);
            }
        }

        public static Vector2 operator *(Vector2 a, float d) {
            return new Vector2(a.x * d, a.y * d);
        }

        public static Vector2 operator /(Vector2 a, float d) {
            return new Vector2(a.x / d, a.y / d);
        }

        public static implicit operator Vector2(Vector3 v) {
            return new Vector2(v.x, v.y);
        }

        public static implicit operator Vector3(Vector2 v) {
            return new Vector3(v.x, v.y, 0);
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y) : this(x, y, 0) {
        }

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
            t = Mathf.Clamp(t, 0, 1);
            return a + (b - a) * t;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d) {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    /// <summary>Only the z angle: the game turns in 2D.</summary>
    public struct Quaternion {
        /// <summary>
        /// Only the z angle is kept and Euler ignores x and y, unlike Unity's four-component
        /// rotation.
        /// </summary>
        internal float z;

        public static Quaternion Euler(float x, float y, float z) {
            return new Quaternion { z = z };
        }
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf {
        public static float Clamp(float value, float min, float max) {
            return value < min ? min : value > max ? max : value;
        }

        public static int RoundToInt(float f) {
            return (int)Math.Round(f);
        }
    }

    public static class Random {
        static System.Random random = new System.Random();

        public static void InitState(int seed) {
            random = new System.Random(seed);
        }

        /// <summary>Max excluded; returns min when max is not above it.</summary>
        public static int Range(int min, int max) {
            return max > min ? random.Next(min, max) : min;
        }

        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max) {
            return min + (max - min) * (float)(random.Next() / (double)(int.MaxValue - 1));
        }
    }
}
