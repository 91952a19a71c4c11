// A plain stand-in for Unity's engine: box colliders, trigger contacts, bodies that fly and fall.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  /// <summary>
  /// Every collider here is a box of size centred on its object, ignoring rotation and scale;
  /// Unity's Collider has no size.
  /// </summary>
  public class Collider : Component {
    public bool isTrigger;
    public Vector3 size = new Vector3(1, 1, 1);

    internal bool Touches(Vector3 aPoint, float aRadius) {
      Vector3 centre = transform.position;
      Vector3 nearest = new Vector3(Math.Clamp(aPoint.x, centre.x - size.x / 2, centre.x + size.x / 2),
                                    Math.Clamp(aPoint.y, centre.y - size.y / 2, centre.y + size.y / 2),
                                    Math.Clamp(aPoint.z, centre.z - size.z / 2, centre.z + size.z / 2));
      return Vector3.Distance(nearest, aPoint) <= aRadius;
    }

    internal bool Overlaps(Collider aOther) {
      Vector3 gap = transform.position - aOther.transform.position;
      Vector3 reach = (size + aOther.size) * 0.5f;
      return Math.Abs(gap.x) < reach.x && Math.Abs(gap.y) < reach.y && Math.Abs(gap.z) < reach.z;
    }
  }

  public class CharacterController : Collider {
    /// <summary>
    /// Moves straight through other colliders, unlike Unity's, which stops or slides against them
    /// and returns collision flags.
    /// </summary>
    public void Move(Vector3 aMotion) {
      transform.position += aMotion;
    }
  }

  public class Rigidbody : Component {
    public Vector3 velocity;
    public bool useGravity = true;
  }

  public static class Physics {
    private static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

    internal static List<T> Live<T>() {
      return GameObject.live.Where(live => live.activeInHierarchy).SelectMany(live => live.components.OfType<T>()).ToList();
    }

    public static Collider[] OverlapSphere(Vector3 aPos, float aRadius) {
      return Live<Collider>().Where(collider => collider.Touches(aPos, aRadius)).ToArray();
    }

    internal static void Step() {
      foreach (Rigidbody body in Live<Rigidbody>()) {
        if (body.useGravity) body.velocity.y -= 9.81f * Time.deltaTime;
        body.transform.position += body.velocity * Time.deltaTime;
      }

      List<Collider> colliders = Live<Collider>();
      HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
      for (int first = 0; first < colliders.Count; first++) {
        for (int second = first + 1; second < colliders.Count; second++) {
          Collider a = colliders[first], b = colliders[second];
          if ((a.isTrigger || b.isTrigger) && a.Overlaps(b)) touching.Add((a, b));
        }
      }

      HashSet<(Collider, Collider)> before = contacts;
      contacts = touching;
      foreach ((Collider a, Collider b) in touching) {
        Send(before.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter", a, b);
      }
      foreach ((Collider a, Collider b) in before.Where(pair => !touching.Contains(pair) && pair.Item1 && pair.Item2)) {
        Send("OnTriggerExit", a, b);
      }
    }

    private static void Send(string aMessage, Collider aFirst, Collider aSecond) {
      aFirst.SendMessage(aMessage, aSecond);
      aSecond.SendMessage(aMessage, aFirst);
    }
  }
}
