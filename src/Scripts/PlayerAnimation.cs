/*
 * Picks the player's animation each frame from three flags set elsewhere. Flying takes priority
 * over jumping, jumping over running, and idle plays when none is set. The death animation blocks
 * all switching until Respawned.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PlayerAnimation : MonoBehaviour
{
  public GameObject playerModel;
  public string idleAnimName;
  public string runAnimName;
  public string jumpAnimName;
  public string flyAnimName;
  public string deathAnimName;

  public bool isRunning;
  public bool isJumping;
  public bool isFlying;

  private Animation playerAnims;
  private bool isDying;

  public PlayerAnimation() {
    idleAnimName = "idle";
    runAnimName = "run";
    jumpAnimName = "jump";
    flyAnimName = "fly";
    deathAnimName = "death";
  }

  public void Start() {
    playerAnims = playerModel.GetComponent(typeof(Animation)) as Animation;
    playerAnims.wrapMode = WrapMode.Loop;

    // Jump and death hold their last frame instead of looping.
    playerAnims[jumpAnimName].wrapMode = WrapMode.ClampForever;
    playerAnims[deathAnimName].wrapMode = WrapMode.ClampForever;
  }

  public void Update() {
    if (isDying) return;

    if (isFlying) {
      // The IsPlaying check stops the crossfade from restarting every frame.
      if (!playerAnims.IsPlaying(flyAnimName)) {
        playerAnims.CrossFade(flyAnimName, 0.1f);
      }
    } else if (isJumping) {
      if (!playerAnims.IsPlaying(jumpAnimName)) {
        playerAnims.CrossFade(jumpAnimName, 0.1f);
      }
    } else if (isRunning) {
      if (!playerAnims.IsPlaying(runAnimName)) {
        playerAnims.CrossFade(runAnimName, 0.1f);
      }
    }

    if (!isJumping && !isFlying && !isRunning) {
      if (!playerAnims.IsPlaying(idleAnimName)) {
        playerAnims.CrossFade(idleAnimName, 0.1f);
      }
    }
  }

  public void PlayDeathAnim() {
    isFlying = false;
    isJumping = false;
    isRunning = false;
    // Clearing the flags and setting isDying keeps Update from overriding the death animation.
    isDying = true;
    playerAnims.CrossFade(deathAnimName, 0.1f);
  }

  public void Respawned() {
    isDying = false;
  }
}
