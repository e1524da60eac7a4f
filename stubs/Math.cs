// Stand-in for Unity's math types (Unity can't run here).
using System;
using System.Linq;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero => new(0, 0, 0);
    public static Vector3 one => new(1, 1, 1);
    public static Vector3 up => new(0, 1, 0);
    public static Vector3 down => new(0, -1, 0);
    public static Vector3 forward => new(0, 0, 1);

    /// <summary>
    /// Any index other than 0 or 1 gives z in this stub, unlike Unity, which throws for an index
    /// outside 0 to 2.
    /// </summary>
    internal float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => a * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float max_distance_delta) =>
        Distance(current, target) <= max_distance_delta ? target : current + (target - current).normalized * max_distance_delta;
}

public struct Quaternion
{
    System.Numerics.Quaternion q;
    Quaternion(System.Numerics.Quaternion q) => this.q = q;
    public static Quaternion identity => new(System.Numerics.Quaternion.Identity);
    public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.q * b.q);
    public static Quaternion Inverse(Quaternion a) => new(System.Numerics.Quaternion.Inverse(a.q));

    public static Vector3 operator *(Quaternion a, Vector3 v)
    {
        System.Numerics.Vector3 r = System.Numerics.Vector3.Transform(new(v.x, v.y, v.z), a.q);
        return new(r.X, r.Y, r.Z);
    }

    /// Turns z degrees about z, then x about x, then y about y.
    public static Quaternion Euler(Vector3 e) => new(System.Numerics.Quaternion.CreateFromYawPitchRoll(e.y / Mathf.Rad2Deg, e.x / Mathf.Rad2Deg, e.z / Mathf.Rad2Deg));

    public static Quaternion LookRotation(Vector3 forward)
    {
        forward = forward.normalized;
        return Euler(new Vector3(-MathF.Asin(forward.y), MathF.Atan2(forward.x, forward.z), 0) * Mathf.Rad2Deg);
    }

    public Vector3 eulerAngles
    {
        get
        {
            (float x, float y, float z, float w) = (q.X, q.Y, q.Z, q.W);
            float sin_x = Math.Clamp(2 * (w * x - y * z), -1, 1);
            Vector3 e = new Vector3(MathF.Asin(sin_x), MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)), MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))) * Mathf.Rad2Deg;
            if (Math.Abs(sin_x) > 0.9999f) e = new Vector3(e.x, MathF.Atan2(2 * (w * y - x * z), 1 - 2 * (y * y + z * z)) * Mathf.Rad2Deg, 0);
            return new Vector3((e.x + 360) % 360, (e.y + 360) % 360, (e.z + 360) % 360);
        }
    }
}

public static class Mathf
{
    public const float Infinity = float.PositiveInfinity, Rad2Deg = 180 / MathF.PI;
    public static int RoundToInt(float f) => (int)Math.Round(f);
    public static float Log(float f, float p) => MathF.Log(f, p);
    /// <summary>
    /// An empty argument list throws here, from LINQ's Min, unlike Unity, which returns 0.
    /// </summary>
    public static float Min(params float[] values) => values.Min();
    public static float Abs(float f) => Math.Abs(f);
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    /// <summary>
    /// Differs from Unity for negative t, because % keeps the sign: t = -1 with length 2 gives -1
    /// here, while Unity gives 1.
    /// </summary>
    public static float PingPong(float t, float length) => length - Math.Abs(t % (2 * length) - length);

    public static float SmoothDamp(float current, float target, ref float current_velocity, float smooth_time, float max_speed)
    {
        float omega = 2 / Math.Max(0.0001f, smooth_time), x = omega * Time.deltaTime;
        float decay = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
        float change = Clamp(current - target, -max_speed / omega * 2, max_speed / omega * 2);
        float temp = (current_velocity + omega * change) * Time.deltaTime;
        current_velocity = (current_velocity - omega * temp) * decay;
        float output = current - change + (change + temp) * decay;
        if (target - current > 0 != output > target) return output;
        current_velocity = 0;
        return target;
    }
}

public static class Random
{
    static System.Random random = new();
    public static float Range(float min, float max) => min + (max - min) * random.Next(0x1000001) / 0x1000000;
    public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;

    public static Vector2 insideUnitCircle
    {
        get
        {
            float angle = random.NextSingle() * 2 * MathF.PI, radius = MathF.Sqrt(random.NextSingle());
            return new(radius * MathF.Cos(angle), radius * MathF.Sin(angle));
        }
    }
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color yellow => new(1, 0.92f, 0.016f);
    public static Color cyan => new(0, 1, 1);
}

public struct Bounds
{
    public Vector3 min, max;
    internal void Encapsulate(Vector3 p)
    {
        min = new(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
        max = new(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
    }
}

public struct LayerMask
{
    public int value;
    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new() { value = value };
}
