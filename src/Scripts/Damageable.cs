/*
 * Tracks a health pool and turns damage into Hit or Die messages sent to the other components on
 * the same object; a flag can block all damage.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Damageable : MonoBehaviour
{
  public Team team;
  public int maxHealth;

  private int health;
  private bool invincible;

  public Damageable() {
    maxHealth = 1;
  }

  public void Start() {
    health = maxHealth;
  }

  public void TakeDamage(int aDamage) {
    // Once health is at or below zero, further damage is ignored, so Die goes out only once; e.g.
    // 3 health and 5 damage gives -2 and Die.
    if (health > 0 && !invincible) {
      health -= aDamage;

      if (health <= 0) {
        SendMessage("Die");
      } else {
        SendMessage("Hit");
      }
    }
  }

  public int Health() {
    return health;
  }

  public void RestoreHealth() {
    health = maxHealth;
  }

  public void MakeInvincible() {
    invincible = true;
  }

  public void MakeVincible() {
    invincible = false;
  }
}
