/*
 * Kill zone: trigger colliders entering it are checked for a Plant and solid ones for a
 * PlayerController, and either gets its own Die coroutine started.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PlantKiller : MonoBehaviour
{
  public void OnTriggerEnter(Collider aCollider) {
    if (aCollider.isTrigger) {
      Plant plant = aCollider.gameObject.GetComponent(typeof(Plant)) as Plant;
      if (plant) {
        plant.StartCoroutine(plant.Die());
      }
    } else {
      PlayerController player = aCollider.gameObject.GetComponent(typeof(PlayerController)) as PlayerController;
      if (player) {
        player.StartCoroutine(player.Die());
      }
    }
  }
}
