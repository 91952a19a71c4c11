/*
 * Checks single game rules by calling game methods directly, such as SeedHit, Die, FindTarget,
 * GenesisCount and RemoveCity, or by setting fields such as plantEnergy and searchRadius. Each
 * test runs on a fresh LevelTest level, usually with the spawners parked, and checks the result
 * either at once or a frame later.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : LevelTest {
  // Seeds the tile around x 7, z 6 on a grid of spots 0.6 apart, four a row, none too near another.
  private static void Sow(Hex aHex, int aSeeds) {
    for (int spot = 0; spot < aSeeds; spot++) {
      // For example, spot 5 sits at x 6.7, z 5.7; 12 seeds cover x 6.1 to 7.9 and z 5.1 to 6.3.
      aHex.SeedHit(new Vector3(6.1f + spot % 4 * 0.6f, 2, 5.1f + spot / 4 * 0.6f), 0);
    }
  }

  [Fact]
  public void DamageableTakesNoHitFromItsOwnTeam() {
    Calm();
    // The player aims at City 1, which is on its own team, so the city keeps 5 health and no hit
    // effect appears.
    Aim(3, 2);
    Input.buttons.Add("Fire1");
    Run(1.5f);
    Assert.Equal("5 health", CityNamed("City 1").healthText.text);
    Assert.Null(Named("City hit(Clone)"));
  }

  [Fact]
  public void TargetFinderTakesTheNearestLivePlantInRangeAndLooksAgain() {
    Calm();
    Run(1);
    MoveSpawner("BuzzBot spawner", new Vector3(12, 2, 10));
    // Setting lastSpawn far in the past makes the moved spawner produce a bot within 0.1 seconds;
    // it is the only finder below x 100.
    Named("BuzzBot spawner").GetComponent<Spawner>().lastSpawn = -1000;
    Run(0.1f);
    TargetFinder finder = All<TargetPlantFinder>().Single(found => found.transform.position.x < 100);
    Assert.Same(At<Plant>(9, 2.5f).transform, finder.TargetTransform());

    Plant nearest = At<Plant>(9, 2.5f), next = At<Plant>(4.5f, 6);
    nearest.StartCoroutine(nearest.Die());
    Application.RunFrame();
    // The finder drops a dying plant by the next frame and moves to the next nearest plant.
    Assert.Same(next.transform, finder.TargetTransform());

    finder.searchRadius = 1;
    next.StartCoroutine(next.Die());
    Application.RunFrame();
    // With a search radius of 1, the last plant is out of range, so the finder has no target.
    Assert.Null(finder.TargetTransform());
  }

  [Fact]
  public void TargetFinderPassesOverADyingCity() {
    SendAway("BuzzBot spawner");
    Run(0.5f);
    TargetFinder finder = All<TargetFinder>().Single(found => found is TargetCityFinder);
    Assert.Same(CityNamed("City 2").transform, finder.TargetTransform());
    CityNamed("City 2").Die();
    // Die clears the target at once, without a frame; only a new FindTarget picks City 1.
    Assert.Null(finder.TargetTransform());
    finder.FindTarget();
    Assert.Same(CityNamed("City 1").transform, finder.TargetTransform());
  }

  [Fact]
  public void CannonBotHeadsForThePlayerWithNoCityInRange() {
    SendAway("BuzzBot spawner");
    // The spawner's template is changed directly; Instantiate copies public fields, so every
    // cannon bot made from it starts with a search radius of 0.
    Named("CannonBot spawner").GetComponent<Spawner>().spawned.GetComponent<TargetFinder>().searchRadius = 0;
    RunUntil(() => player.playerModel.GetComponent<Animation>().IsPlaying("death"), 10);
    EnemyCannonBot bot = All<EnemyCannonBot>().Single();
    Assert.True(Vector3.Distance(bot.transform.position, player.transform.position) <= bot.shootDist);
  }

  [Fact]
  public void SeedHitPlantsNothingOnACityNearAPlantOrOverTheLimit() {
    Calm();
    Run(1);
    At<Hex>(3, 2).SeedHit(new Vector3(3, 2, 2), 0);
    // The first seed lands on a city and the second lands 0.2 away from the plant at x 4.5, z 6,
    // so neither plants anything.
    At<Hex>(5, 6).SeedHit(new Vector3(4.7f, 2, 6), 0);
    Assert.Equal(4, All<Plant>().Count);

    Sow(At<Hex>(7, 6), 12);
    // The empty tile takes 9 of the 12 seeds.
    Assert.Equal(4 + 9, All<Plant>().Count);
  }

  [Fact]
  public void PlantOnAFullTileThrowsNoSeeds() {
    Calm();
    Run(1);
    Hex hex = At<Hex>(7, 6);
    Sow(hex, 8);
    // Together with the 8 sown seeds, this makes 9 plants on the tile, the same count the tile
    // accepted in the test above.
    hex.SeedHit(new Vector3(7.5f, 2, 6.7f), 9);
    Plant plant = At<Plant>(7.5f, 6.7f);
    RunUntil(plant.IsDying, 10);
    Assert.Empty(All<Seed>());
  }

  [Fact]
  public void GenesisCountRoundsDown() {
    GameManager.Singleton().plantEnergy = 19;
    Assert.Equal(1u, GameManager.Singleton().GenesisCount());
    GameManager.Singleton().plantEnergy = 9;
    // Energy counts in whole bombs, rounded down: 19 gives 1 and 9 gives 0.
    Assert.Equal(0u, GameManager.Singleton().GenesisCount());
  }

  [Fact]
  public void RemoveCityTakesOnlyThatCity() {
    Calm();
    Run(0.5f);
    City first = CityNamed("City 1"), second = CityNamed("City 2");
    first.gameObject.GetComponent<Damageable>().TakeDamage(1);
    second.gameObject.GetComponent<Damageable>().TakeDamage(1);
    GameManager.Singleton().RemoveCity(first);
    GameManager.Singleton().HealCities();
    // Once it is removed, City 1 is no longer healed and stays at 4, while City 2 goes back to 5.
    Assert.Equal("4 health", first.healthText.text);
    Assert.Equal("5 health", second.healthText.text);
  }

  [Fact]
  public void JumpIsRefusedWhenAirborne() {
    Calm();
    Run(0.5f);
    GameManager.Singleton().plantEnergy = 20;
    Press("Jump");
    Run(0.3f);
    Press("Jump");
    // Starting from 20, the first jump spends 10; the press made 0.3 seconds later, in the air,
    // spends nothing.
    Assert.Equal(10u, GameManager.Singleton().PlantEnergy());
  }
}
