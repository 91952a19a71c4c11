/*
 * Holds global game state in one static instance that outlives scene loads: lives, the
 * elapsed-time clock, plant energy, a seed counter, the player transform and the list of live
 * cities. Cities add themselves on Start and remove themselves on Die. Reset clears that list and
 * restores lives and energy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameManager {

  [System.NonSerialized]
  private static GameManager instance = new GameManager();

  public static GameManager Singleton() { return instance; }

  private bool gameOver;
  private int lives;
  private uint randSeed;

  private Transform playerTransform;

  public uint plantEnergy;
  private uint plantEnergyPerGenesis;

  private uint finishTime;

  private float gameStart;

  private List<City> cities = new List<City>();

  public GameManager() {
    plantEnergyPerGenesis = 10;
  }

  public void Restart() {
    Reset();
    Application.LoadLevel("Test");
  }

  public void Reset() {
    lives = 3;
    // Energy restarts at one genesis worth, so GenesisCount is 1 right after Reset.
    plantEnergy = plantEnergyPerGenesis;
    gameStart = Time.time;
    gameOver = false;
    cities = new List<City>();
  }

  public void GameOver() {
    finishTime = GameTime();
    gameOver = true;
  }

  public bool IsGameOver() {
    return gameOver;
  }

  public uint FinishTime() {
    return finishTime;
  }

  public uint GameTime() {
    // Truncated to whole seconds; e.g. 12.9 s since Reset gives 12.
    return (uint)(Time.time - gameStart);
  }

  public uint PlantEnergy() {
    return plantEnergy;
  }

  public uint GenesisCount() {
    // Integer division: 25 energy at 10 per genesis gives 2.
    return plantEnergy / plantEnergyPerGenesis;
  }

  public void Respawn() {
    lives--;
  }

  public int LivesRemaining() {
    return lives;
  }

  public uint RandSeed() {
    // Pre-increment makes the first seed 1 and gives each call a new value.
    return ++randSeed;
  }

  public void SetPlayerTransform(Transform aTransform) {
    playerTransform = aTransform;
  }

  public Vector3 PlayerPos() {
    // Unity's object truthiness makes an unset or destroyed player read as the origin.
    return playerTransform ? playerTransform.position : Vector3.zero;
  }

  public void AddCity(City aCity) {
    cities.Add(aCity);
  }

  public void RemoveCity(City aCity) {
    int index = 0;
    foreach (City city in cities) {
      if (city == aCity) {
        cities.RemoveAt(index);
        break;
      }

      index++;
    }
  }

  public void HealCities() {
    foreach (City city in cities) {
      Damageable damageable = city.GetComponent(typeof(Damageable)) as Damageable;
      damageable.RestoreHealth();

      city.UpdateHealthDisp();
    }
  }
}
