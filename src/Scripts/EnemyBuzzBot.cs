/*
 * Walks an enemy across the ground toward the target that TargetFinder reports, or toward the
 * player when there is none. It applies its own simple gravity and turns its model to face the way
 * it moves. Die and Hit are answered with spawned effect prefabs.
 */
using System;
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(CharacterController))]
public class EnemyBuzzBot : MonoBehaviour
{
  public float gravity;
  public float fallSpeed;
  public float moveSpeed;

  public GameObject enemyModel;
  public GameObject deathPrefab;
  public GameObject hitPrefab;

  private CharacterController controller;
  private TargetFinder targeting;
  private GroundDetector groundDetector;
  private HexDetector hexDetector;

  /// <summary>
  /// Vertical speed is in the same units as the horizontal direction, since the whole movement
  /// vector is scaled by moveSpeed below.
  /// </summary>
  private float airVelocity;

  public EnemyBuzzBot() {
    gravity = 10;
    fallSpeed = 20;
    moveSpeed = 3;
  }

  public void Start() {
    controller = GetComponent(typeof(CharacterController)) as CharacterController;
    targeting = GetComponent(typeof(TargetFinder)) as TargetFinder;
    groundDetector = GetComponentInChildren(typeof(GroundDetector)) as GroundDetector;
    hexDetector = GetComponentInChildren(typeof(HexDetector)) as HexDetector;

    Animation modelAnim = enemyModel.GetComponent(typeof(Animation)) as Animation;
    modelAnim.wrapMode = WrapMode.Loop;
  }

  public void Update() {
    Vector3 targetPos;

    if (targeting.TargetTransform()) {
      targetPos = targeting.TargetTransform().position;
    } else {
      targetPos = GameManager.Singleton().PlayerPos();
    }

    // Gravity builds only while airborne and stops adding once the fall passes -fallSpeed; with
    // the defaults it adds -10 per second until about -20.
    if (airVelocity > -fallSpeed && !groundDetector.IsGrounded()) {
      airVelocity -= gravity * Time.deltaTime;
    }

    if (groundDetector.IsGrounded() && airVelocity < 0) {
      airVelocity = 0;
    }

    // With no hex below, vertical motion is cancelled, so the bot keeps its height instead of
    // falling.
    if (!hexDetector.HexDetected()) {
      airVelocity = 0;
    }

    // Only the flattened, normalised direction is kept, so speed does not depend on distance;
    // directly over the target it is the zero vector.
    Vector3 dif = new Vector3(targetPos.x - transform.position.x, 0, targetPos.z - transform.position.z).normalized;
    Vector3 movement = new Vector3(dif.x, airVelocity, dif.z) * moveSpeed * Time.deltaTime;

    controller.Move(movement);

    // Atan2(x, z) measures yaw from +Z toward +X, matching Unity's Y rotation; e.g. direction
    // (1,0,0) gives 90 degrees.
    float yaw = Mathf.Atan2(dif.x, dif.z);
    float angle = yaw * Mathf.Rad2Deg;

    Vector3 modelAngles = enemyModel.transform.eulerAngles;
    modelAngles.y = angle;
    enemyModel.transform.eulerAngles = modelAngles;
  }

  public void Die() {
    Instantiate(deathPrefab, transform.position, Quaternion.identity);
    Destroy(gameObject);
  }

  public void Hit() {
    Instantiate(hitPrefab, transform.position, Quaternion.identity);
  }
}
