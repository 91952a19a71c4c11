/*
 * Gives each test a freshly loaded level and the helpers that drive it frame by frame. Input,
 * Application.hasQuit and GameObject.live are static and shared, so the constructor resets the
 * input state before loading, and parallel test runs are turned off. The first frame after loading
 * makes the single player that every test starts from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads level "Test" from example/ through Application.LoadLevel; each test then drives its frames.
public abstract class LevelTest {
  protected PlayerController player;

  protected LevelTest() {
    Input.axes.Clear();
    Input.buttons.Clear();
    Input.mousePosition = new Vector3(400, 300, 0);
    Application.hasQuit = false;
    Level.Register();
    Application.LoadLevel("Test");
    // The player only exists after this first frame, so Single would throw without it.
    Application.RunFrame();
    player = All<PlayerController>().Single();
  }

  protected static void Run(float aSeconds) {
    // The frame count is rounded to the nearest whole number; for instance, with a deltaTime of
    // 0.02, Run(0.05) gives 2.5, which Math.Round takes to 2.
    for (int frame = 0; frame < Math.Round(aSeconds / Time.deltaTime); frame++) {
      Application.RunFrame();
    }
  }

  protected static void RunUntil(Func<bool> aDone, float aLimit) {
    for (float end = Time.time + aLimit; !aDone(); Application.RunFrame()) {
      // The condition is checked before every frame, so a condition that already holds runs no
      // frames at all.
      Assert.True(Time.time < end, "not done in time");
    }
  }

  protected static void Press(string aButton) {
    Input.buttonsDown.Add(aButton);
    Application.RunFrame();
  }

  protected static List<T> All<T>() where T : Component {
    // Only objects active in the hierarchy are searched, and the bool conversion drops objects
    // that lack the component as well as destroyed ones.
    return GameObject.live.Where(live => live.activeInHierarchy).Select(live => live.GetComponent<T>()).Where(found => found).ToList();
  }

  protected static T At<T>(float aX, float aZ) where T : Component {
    // This throws unless exactly one match lies within 0.01 on both x and z.
    return All<T>().Single(found => Math.Abs(found.transform.position.x - aX) < 0.01f && Math.Abs(found.transform.position.z - aZ) < 0.01f);
  }

  protected static GameObject Named(string aName) {
    return GameObject.live.SingleOrDefault(live => live.activeInHierarchy && live.name == aName);
  }

  protected static void MoveSpawner(string aName, Vector3 aPos) {
    Named(aName).transform.position = aPos;
  }

  // Far off the field, where what it spawns hovers, harmless, out of everyone's reach.
  protected static void SendAway(string aSpawner) {
    MoveSpawner(aSpawner, new Vector3(1000, 1000, 1000));
  }

  protected static void Calm() {
    SendAway("BuzzBot spawner");
    SendAway("CannonBot spawner");
  }

  // The level's camera shows 40 pixels a unit, with the screen's centre over x 6.5, z 5.
  protected static void Aim(float aX, float aZ) {
    // For example, Aim(6, 10) gives a mouse position of 380, 500.
    Input.mousePosition = new Vector3(400 + (aX - 6.5f) * 40, 300 + (aZ - 5) * 40, 0);
  }

  protected static City CityNamed(string aName) {
    return Named(aName).GetComponent<City>();
  }
}
