/*
 * Trigger probe that counts overlapping non-trigger Hex colliders, so HexDetected stays true until
 * the last one is left; the count is held at zero or above.
 */
using System;
using UnityEngine;

[System.Serializable]
public class HexDetector : MonoBehaviour
{
  private bool hexDetected;
  private int hexHitCount;

  public void OnTriggerEnter(Collider aCollider) {
    if (!aCollider.isTrigger) {
      if (aCollider.GetComponent(typeof(Hex))) {
        hexDetected = true;
        hexHitCount++;
      }
    }
  }

  public void OnTriggerExit(Collider aCollider) {
    if (!aCollider.isTrigger) {
      if (aCollider.GetComponent(typeof(Hex))) {
        hexHitCount--;

        if (hexHitCount <= 0) {
          hexHitCount = 0;
          hexDetected = false;
        }
      }
    }
  }

  public bool HexDetected() {
    return hexDetected;
  }
}
