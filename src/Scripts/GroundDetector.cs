/*
 * Trigger probe that reports grounded while touching a non-trigger collider carrying a Hex.
 * OnTriggerStay re-asserts the flag each physics step, and leaving any hex clears it even if
 * another is still touched.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GroundDetector : MonoBehaviour
{
  private bool isGrounded;

  public void OnTriggerEnter(Collider aCollider) {
    if (!aCollider.isTrigger) {
      if (aCollider.GetComponent(typeof(Hex))) {
        isGrounded = true;
      }
    }
  }

  public void OnTriggerExit(Collider aCollider) {
    if (!aCollider.isTrigger) {
      if (aCollider.GetComponent(typeof(Hex))) {
        isGrounded = false;
      }
    }
  }

  public void OnTriggerStay(Collider aCollider) {
    if (!aCollider.isTrigger) {
      if (aCollider.GetComponent(typeof(Hex))) {
        isGrounded = true;
      }
    }
  }

  public bool IsGrounded() {
    return isGrounded;
  }
}
