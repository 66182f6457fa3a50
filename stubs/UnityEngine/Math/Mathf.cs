// Stand-in for UnityEngine (Unity engine): Mathf and Random.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public const float Infinity = float.PositiveInfinity;

        public static float Abs(float f) => Math.Abs(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static float Sign(float f) => f >= 0f ? 1f : -1f;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;

        public static float PingPong(float t, float length)
        {
            var m = t % (2f * length);
            if (m < 0f)
            {
                m += 2f * length;
            }
            return length - Math.Abs(m - length);
        }

        // A critically damped spring towards target, solved exactly over deltaTime.
        public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime,
            float maxSpeed, float deltaTime)
        {
            var delta = (target - current) % 360f;
            if (delta > 180f)
            {
                delta -= 360f;
            }
            else if (delta < -180f)
            {
                delta += 360f;
            }
            target = current + delta;
            if (deltaTime <= 0f)
            {
                return current;
            }
            var omega = 2f / Math.Max(0.0001f, smoothTime);
            var maxOffset = maxSpeed * smoothTime;
            var c = Clamp(current - target, -maxOffset, maxOffset);
            var k = currentVelocity + omega * c;
            // Unity approximates this exponential, and when maxSpeed clamps the offset it eases
            // toward current minus the clamped offset, not toward target as here.
            var e = (float)Math.Exp(-omega * deltaTime);
            var result = target + (c + k * deltaTime) * e;
            currentVelocity = (currentVelocity - omega * k * deltaTime) * e;
            if ((target - current > 0f) == (result > target))
            {
                result = target;
                currentVelocity = 0f;
            }
            return result;
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);

        public static int Range(int minInclusive, int maxExclusive) =>
            minInclusive >= maxExclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * (rng.Next(0, (1 << 24) + 1) / (float)(1 << 24));
    }
}
