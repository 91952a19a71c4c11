/*
 * A ground tile that spawns plants where seeds land and tracks how many it holds. Plants call
 * PlantAdded and PlantRemoved on it, which show a grass overlay while at least one plant exists
 * and tint it between two colours by count.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Hex : MonoBehaviour
{
  public bool hasCity;
  public Plant newPlantPrefab;
  public float minPlantDist;
  public GameObject grassTopPrefab;

  public Color noPlantsColor;
  public Color fullPlantsColor;

  private Renderer grassTopRenderer;

  private int plantCount;
  private int maxPlants;

  public Hex() {
    minPlantDist = 0.3f;
    maxPlants = 8;
  }

  public void Start() {
    GameObject grassTop = Instantiate(grassTopPrefab, transform.position, Quaternion.identity) as GameObject;
    grassTopRenderer = grassTop.GetComponentInChildren(typeof(Renderer)) as Renderer;
    grassTopRenderer.enabled = false;
  }

  public void Update() {
  }

  public void SeedHit(Vector3 aPos, float aPregrownAmount) {
    // Tiles with a city never grow plants; seeding stops only once plantCount exceeds maxPlants.
    if (hasCity || plantCount > maxPlants) {
      return;
    }

    // The point is dropped to the tile's height so the overlap test and new plant sit on its
    // surface.
    aPos.y = transform.position.y;

    // Any plant collider within minPlantDist blocks the new plant, keeping plants spaced apart.
    Collider[] overlaps = Physics.OverlapSphere(aPos, minPlantDist);
    bool hadPlant = false;

    foreach (Collider collider in overlaps) {
      if (collider.GetComponent(typeof(Plant))) {
        hadPlant = true;
        break;
      }
    }

    if (!hadPlant) {
      Plant plant = Instantiate(newPlantPrefab, aPos, Quaternion.identity) as Plant;
      // SetHex calls PlantAdded, so the count rises as soon as the plant is created.
      plant.SetHex(this);

      if (aPregrownAmount > 0) {
        plant.Pregrow(aPregrownAmount);
      }
    }
  }

  public void PlantAdded() {
    if (plantCount == 0) {
      grassTopRenderer.enabled = true;
    }

    plantCount++;

    RefreshGrassTopColor();
  }

  public void PlantRemoved() {
    plantCount--;
    if (plantCount <= 0) {
      plantCount = 0;
      grassTopRenderer.enabled = false;
    }

    RefreshGrassTopColor();
  }

  public bool IsFull() {
    return plantCount >= maxPlants;
  }

  private void RefreshGrassTopColor() {
    // Colour saturates at six plants; e.g. three plants give fullness 0.5, an even mix of the two
    // colours.
    float fullness = plantCount / 6f;
    fullness = Mathf.Min(1f, fullness);

    float emptiness = 1f - fullness;
    Color col = new Color(fullPlantsColor.r * fullness + noPlantsColor.r * emptiness,
                          fullPlantsColor.g * fullness + noPlantsColor.g * emptiness,
                          fullPlantsColor.b * fullness + noPlantsColor.b * emptiness,
                          fullPlantsColor.a * fullness + noPlantsColor.a * emptiness);
    grassTopRenderer.material.color = col;
  }
}
