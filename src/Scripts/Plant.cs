/*
 * Grows a plant on a hex in two timed phases: first the plant scales up over growTime, then its
 * bloom scales up over fruitTime. When both end, it adds one plant energy, plays a spawn
 * animation, releases seeds through the bloom unless the hex is full, and then dies. Dying
 * notifies targeters, lowers the hex's count, and destroys the object after the die animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Plant : MonoBehaviour
{
  public float growTime;
  public float fruitTime;
  public GameObject plantModel;
  public SeedSpawner bloomPrefab;
  public Transform bloomTransform;

  private Hex hex;

  private Vector3 originalScale;
  private Vector3 originalBloomScale;
  private Animation plantAnims;
  private float spawnTime;
  private SeedSpawner bloomObject;

  private bool isDying;
  private List<TargetFinder> targeters = new List<TargetFinder>();

  public Plant() {
    growTime = 10f;
    fruitTime = 5f;
  }

  public void Start() {
    originalScale = transform.localScale;

    plantAnims = plantModel.GetComponent(typeof(Animation)) as Animation;
    plantAnims.wrapMode = WrapMode.Loop;
    plantAnims["sprout"].wrapMode = WrapMode.ClampForever;
    plantAnims["spawn"].wrapMode = WrapMode.ClampForever;
    plantAnims["die"].wrapMode = WrapMode.ClampForever;

    // Seeding Unity's global random generator from the manager's counter gives each plant a
    // different sequence.
    UnityEngine.Random.seed = (int)GameManager.Singleton().RandSeed();

    growTime += UnityEngine.Random.value;

    float angle = 360f * UnityEngine.Random.value;
    // A value in [0,1] times 3, truncated, gives 0, 1 or 2, or 3 when the value is exactly 1,
    // which falls through to idle-3.
    uint randomAnim = (uint)(3 * UnityEngine.Random.value);

    Quaternion rotation = transform.rotation;
    Vector3 euler = rotation.eulerAngles;
    euler.y = angle;
    rotation.eulerAngles = euler;
    transform.rotation = rotation;

    if (randomAnim < 1) {
      plantAnims.CrossFade("idle-1", 0.2f);
    } else if (randomAnim < 2) {
      plantAnims.CrossFade("idle-2", 0.2f);
    } else {
      plantAnims.CrossFade("idle-3", 0.2f);
    }

    spawnTime = Time.time;

    bloomObject = Instantiate(bloomPrefab, bloomTransform.position, bloomTransform.rotation) as SeedSpawner;
    bloomObject.transform.parent = bloomTransform;

    originalBloomScale = bloomObject.transform.localScale;
  }

  public void Update() {
    float diff = Time.time - spawnTime;

    if (diff < growTime) {
      // Scale runs from 1x to 2x the original; e.g. halfway through growTime gives 1.5x.
      float growthPercent = (1 + diff / growTime);
      Vector3 newScale = growthPercent * originalScale;
      transform.localScale = newScale;
    }
    else if (diff < growTime + fruitTime) {
      // The bloom likewise grows from 1x to 2x its prefab scale across fruitTime.
      float revealPercent = (1 + (diff - growTime) / fruitTime);
      Vector3 newScale = revealPercent * originalBloomScale;
      bloomObject.transform.localScale = newScale;
    }
    else {
      // This runs every frame after both phases, and the didSpawnSeeds flag makes only the first
      // coroutine act.
      StartCoroutine(SpawnSeeds());
    }
  }

  private bool didSpawnSeeds;
  public IEnumerator SpawnSeeds() {
    if (didSpawnSeeds) yield break;

    GameManager.Singleton().plantEnergy++;
    didSpawnSeeds = true;
    plantAnims.CrossFade("spawn", 0.2f);
    yield return new WaitForSeconds(0.5f);

    if (!hex.IsFull()) {
      bloomObject.SpawnSeeds();
    }

    StartCoroutine(Die());
  }

  public void SetHex(Hex aHex) {
    hex = aHex;
    hex.PlantAdded();
  }

  public void Pregrow(float aPregrowAmount) {
    // This shortens the grow phase; Start only adds to growTime afterwards, so the shortening is
    // kept.
    growTime -= aPregrowAmount;
  }

  public void Targeted(TargetFinder aTargeter) {
    targeters.Add(aTargeter);
  }

  public IEnumerator Die() {
    if (isDying) yield break;

    isDying = true;

    foreach (TargetFinder targeter in targeters) {
      if (targeter) {
        targeter.TargetKilled();
      }
    }

    // The hex count drops once, guarded by isDying, before the 0.5 s delay.
    hex.PlantRemoved();
    plantAnims.CrossFade("die", 0.2f);
    yield return new WaitForSeconds(0.5f);
    Destroy(gameObject);
  }

  public bool IsDying() {
    return isDying;
  }
}
