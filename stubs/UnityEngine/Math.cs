// A plain stand-in for Unity's engine: vectors, rotations, random numbers, planes, rays and colours.
using System;

namespace UnityEngine {
  public struct Vector3 {
    public float x;
    public float y;
    public float z;

    public Vector3(float aX, float aY, float aZ) {
      x = aX;
      y = aY;
      z = aZ;
    }

    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public static Vector3 up { get { return new Vector3(0, 1, 0); } }

    public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
    public Vector3 normalized { get { return magnitude > 0 ? this * (1 / magnitude) : zero; } }

    public static float Distance(Vector3 aFrom, Vector3 aTo) {
      return (aTo - aFrom).magnitude;
    }

    public static float Dot(Vector3 aLeft, Vector3 aRight) {
      return aLeft.x * aRight.x + aLeft.y * aRight.y + aLeft.z * aRight.z;
    }

    public static Vector3 operator +(Vector3 aLeft, Vector3 aRight) {
      return new Vector3(aLeft.x + aRight.x, aLeft.y + aRight.y, aLeft.z + aRight.z);
    }

    public static Vector3 operator -(Vector3 aLeft, Vector3 aRight) {
      return new Vector3(aLeft.x - aRight.x, aLeft.y - aRight.y, aLeft.z - aRight.z);
    }

    public static Vector3 operator *(Vector3 aVector, float aScale) {
      return new Vector3(aVector.x * aScale, aVector.y * aScale, aVector.z * aScale);
    }

    public static Vector3 operator *(float aScale, Vector3 aVector) {
      return aVector * aScale;
    }
  }

  // Holds a rotation by its Euler angles, all that the scripts read or write of it.
  public struct Quaternion {
    public Vector3 eulerAngles;

    public static Quaternion identity { get { return new Quaternion(); } }
  }

  public static class Mathf {
    public const float PI = (float)Math.PI;
    public const float Rad2Deg = 180f / PI;

    public static float Atan2(float aY, float aX) { return (float)Math.Atan2(aY, aX); }
    public static float Abs(float aValue) { return Math.Abs(aValue); }
    public static float Min(float aLeft, float aRight) { return Math.Min(aLeft, aRight); }
  }

  public static class Random {
    /// <summary>
    /// Seeded with 0, so every run repeats; Unity seeds its generator with an arbitrary value at
    /// startup.
    /// </summary>
    private static System.Random generator = new System.Random(0);

    public static int seed { set { generator = new System.Random(value); } }
    public static float value { get { return (float)generator.NextDouble(); } }

    public static Vector3 onUnitSphere {
      get {
        Vector3 point;
        do {
          point = new Vector3(value * 2 - 1, value * 2 - 1, value * 2 - 1);
        } while (point.magnitude > 1 || point.magnitude < 0.01f);
        return point.normalized;
      }
    }
  }

  public struct Ray {
    public Vector3 origin;
    public Vector3 direction;

    public Ray(Vector3 aOrigin, Vector3 aDirection) {
      origin = aOrigin;
      direction = aDirection.normalized;
    }

    public Vector3 GetPoint(float aDistance) {
      return origin + direction * aDistance;
    }
  }

  public struct Plane {
    private Vector3 normal;
    private float distance;

    public void SetNormalAndPosition(Vector3 aNormal, Vector3 aPoint) {
      normal = aNormal.normalized;
      distance = -Vector3.Dot(normal, aPoint);
    }

    public bool Raycast(Ray aRay, out float aEnter) {
      float facing = Vector3.Dot(normal, aRay.direction);
      aEnter = facing == 0 ? 0 : -(Vector3.Dot(normal, aRay.origin) + distance) / facing;
      return facing != 0 && aEnter > 0;
    }
  }

  public struct Color {
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float aR, float aG, float aB, float aA) {
      r = aR;
      g = aG;
      b = aB;
      a = aA;
    }
  }

  public struct Rect {
    /// <summary>
    /// Drops all four arguments and keeps no fields, unlike Unity's Rect, which stores position and
    /// size.
    /// </summary>
    public Rect(float aX, float aY, float aWidth, float aHeight) {
    }
  }
}
