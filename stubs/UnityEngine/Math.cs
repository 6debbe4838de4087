// Stands in for Unity's engine: vectors, rotations and the math helpers that the scripts call.
// Rotations follow Unity's (Euler angles in degrees, z then x then y); the math is System.Numerics'.
using System;
using Numerics = System.Numerics;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static float Distance(Vector3 a, Vector3 b) => new Numerics.Vector3(a.x - b.x, a.y - b.y, a.z - b.z).Length();
    public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
}

public struct Quaternion
{
    const float Radians = MathF.PI / 180;
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    Quaternion(Numerics.Quaternion q) : this(q.X, q.Y, q.Z, q.W) { }
    Numerics.Quaternion numerics => new Numerics.Quaternion(x, y, z, w);

    public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    public static Quaternion Euler(float x, float y, float z) =>
        new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(y * Radians, x * Radians, z * Radians));
    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
        new Quaternion(Numerics.Quaternion.Slerp(a.numerics, b.numerics, Math.Clamp(t, 0, 1)));
    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.numerics * b.numerics);
    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var r = Numerics.Vector3.Transform(new Numerics.Vector3(v.x, v.y, v.z), q.numerics);
        return new Vector3(r.X, r.Y, r.Z);
    }

    public Vector3 eulerAngles => new Vector3(
        Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
        Degrees(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
        Degrees(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

    static float Degrees(float radians) => (radians / Radians + 360) % 360;
}

public static class Mathf
{
    public static float Round(float f) => MathF.Round(f);
    /// <summary>
    /// A difference of exactly 180 degrees gives -180 here, where Unity's DeltaAngle gives 180.
    /// </summary>
    public static float DeltaAngle(float current, float target) => ((target - current) % 360 + 540) % 360 - 180;
}

public static class Random
{
    public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    public static int RandomRange(int min, int max) => Range(min, max);

    public static Vector2 insideUnitCircle
    {
        get
        {
            var angle = System.Random.Shared.NextSingle() * 2 * MathF.PI;
            var radius = MathF.Sqrt(System.Random.Shared.NextSingle());
            return new Vector2(radius * MathF.Cos(angle), radius * MathF.Sin(angle));
        }
    }
}
