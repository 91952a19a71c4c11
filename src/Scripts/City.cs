/*
 * Registers a city with the shared game manager, shows its health on a text mesh, and reacts to
 * messages from its Damageable. Hit plays a damage animation and refreshes the text. Die
 * unregisters the city, tells every recorded targeter its target is gone, and swaps in a wreck
 * prefab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class City : MonoBehaviour
{
  public int cityLevel;

  public GameObject cityModel;
  public TextMesh healthText;

  public GameObject deadCityPrefab;
  public GameObject hitEffect;

  private Damageable damageable;
  private Animation cityAnims;
  private List<TargetFinder> targeters = new List<TargetFinder>();
  private bool isDying;

  public void Start() {
    cityAnims = cityModel.GetComponent(typeof(Animation)) as Animation;
    cityAnims["Idle"].wrapMode = WrapMode.Loop;

    damageable = GetComponent(typeof(Damageable)) as Damageable;
    // Health is reset here, not left to Damageable.Start, so the first UpdateHealthDisp below
    // shows the full value whichever Start runs first.
    damageable.RestoreHealth();

    StartCoroutine(IdleAnim());

    GameManager.Singleton().AddCity(this);
    UpdateHealthDisp();
  }

  /// <summary>
  /// Waits 0.2 s so a Damaged crossfade started just before can play before blending back to the
  /// looping idle.
  /// </summary>
  public IEnumerator IdleAnim() {
    yield return new WaitForSeconds(0.2f);
    cityAnims.CrossFade("Idle", .2f);
  }

  public void Update() {
  }

  public void Hit() {
    Instantiate(hitEffect, transform.position, Quaternion.identity);
    UpdateHealthDisp();
    cityAnims.CrossFade("Damaged", .2f);
    StartCoroutine(IdleAnim());
  }

  public void UpdateHealthDisp() {
    healthText.text = damageable.Health() + " health";
  }

  public void Targeted(TargetFinder aTargeter) {
    targeters.Add(aTargeter);
  }

  public void Die() {
    // This guard makes repeated Die messages harmless, so the city is removed and the wreck
    // spawned only once.
    if (isDying) return;

    GameManager.Singleton().RemoveCity(this);
    isDying = true;

    foreach (TargetFinder finder in targeters) {
      if (finder) {
        finder.TargetKilled();
      }
    }

    Instantiate(deadCityPrefab, transform.position, Quaternion.identity);
    Destroy(gameObject);
  }

  public bool IsDying() { return isDying; }
}
