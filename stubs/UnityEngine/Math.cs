// Stand-in for the Unity engine: vectors, rotations and random numbers.
using System;

namespace UnityEngine;

public record struct Vector2(float x, float y)
{
    public Vector2 normalized => this * (1 / MathF.Max(MathF.Sqrt(x * x + y * y), 1e-5f));

    public static Vector2 operator *(Vector2 v, float f) => new(v.x * f, v.y * f);
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 down => new(0, -1, 0);
    public float magnitude => MathF.Sqrt(Dot(this, this));
    public Vector3 normalized => this * (1 / MathF.Max(magnitude, 1e-5f));

    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public record struct Quaternion(float x, float y, float z, float w)
{
    public static Quaternion identity => new(0, 0, 0, 1);

    internal static Quaternion Turn(float radians, Vector3 axis)
    {
        Vector3 v = axis.normalized * MathF.Sin(radians / 2);
        return new(v.x, v.y, v.z, MathF.Cos(radians / 2));
    }

    // No roll: up is Vector3.up.
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) =>
        Turn(MathF.Atan2(forward.x, forward.z), upwards)
        * Turn(MathF.Atan2(-forward.y, MathF.Sqrt(forward.x * forward.x + forward.z * forward.z)), new Vector3(1, 0, 0));

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
    {
        var turn = b * new Quaternion(-a.x, -a.y, -a.z, a.w);
        if (turn.w < 0) turn = new(-turn.x, -turn.y, -turn.z, -turn.w);
        return Turn(2 * MathF.Acos(Math.Min(turn.w, 1)) * Math.Clamp(t, 0, 1), new(turn.x, turn.y, turn.z)) * a;
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Vector3 u = new(q.x, q.y, q.z), t = Vector3.Cross(u, v) * 2;
        return v + t * q.w + Vector3.Cross(u, t);
    }
}

public record struct Ray(Vector3 origin, Vector3 direction)
{
    public Vector3 GetPoint(float distance) => origin + direction * distance;
}

public record struct Plane(Vector3 inNormal, Vector3 inPoint)
{
    public bool Raycast(Ray ray, out float enter) => (enter = Vector3.Dot(inPoint - ray.origin, inNormal) / Vector3.Dot(ray.direction, inNormal)) > 0;
}

public static class Mathf
{
    public const float Deg2Rad = MathF.PI / 180;

    public static float Sin(float f) => MathF.Sin(f);
    public static float Cos(float f) => MathF.Cos(f);
}

public static class Random
{
    static System.Random random = new();

    public static void InitState(int seed) => random = new System.Random(seed);
    /// <summary>
    /// Never returns max in this stub, unlike Unity's float Range, which includes it.
    /// </summary>
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    public static int Range(int min, int max) => random.Next(min, max);

    public static Vector2 insideUnitCircle => Polar(Range(0, 2 * MathF.PI), MathF.Sqrt(Range(0f, 1f)));

    static Vector2 Polar(float angle, float radius) => new(MathF.Cos(angle) * radius, MathF.Sin(angle) * radius);
}

public record struct Color(float r, float g, float b, float a = 1)
{
    public static Color red => new(1, 0, 0);
    public static Color white => new(1, 1, 1);
}
