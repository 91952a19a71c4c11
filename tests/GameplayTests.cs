/*
 * Plays the level through the LevelTest helpers and checks what a player would see. Most tests
 * first park one or both enemy spawners far away with Calm or SendAway, so that only the behaviour
 * under test runs. Each test then advances whole frames with Run or RunUntil, changing Input
 * between frames where needed. It reads the results from the GUILayout lines, the animations that
 * are playing and the live objects found by All and Named. Every object these tests hold is
 * checked with the stub's bool conversion, which turns false once the object is destroyed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests : LevelTest {
  /// <summary>
  /// The animations sit on the player's model object, not on the object that holds the
  /// PlayerController.
  /// </summary>
  private Animation PlayerAnims() {
    return player.playerModel.GetComponent<Animation>();
  }

  [Fact]
  public void GameStartsWithLivesEnergyAndABomb() {
    Calm();
    Application.RunFrame();
    // The HUD starts at 3 lives, 10 plant energy and 1 bomb, with the time shown as a whole
    // number.
    Assert.Equal(new[] { "lives : 3   plant energy: 10", "genesis bombs: 1   time survived: 0" }, GUILayout.shown);
    // About 2.1 seconds of frames shows a survived time of 2.
    Run(2.1f);
    Assert.Equal("genesis bombs: 1   time survived: 2", GUILayout.shown[1]);
  }

  [Fact]
  public void PlayerRunsOnTheTilesAndHoversOffTheEdge() {
    Calm();
    Run(0.5f);
    float groundY = player.transform.position.y;
    Assert.True(PlayerAnims().IsPlaying("idle"));

    Input.axes["Horizontal"] = 1;
    Run(1);
    Assert.InRange(player.transform.position.x, 10.8f, 11.2f);
    // While running along the tiles the player may sink by up to 0.3 below its resting height, but
    // it never rises above it.
    Assert.InRange(player.transform.position.y, groundY - 0.3f, groundY);
    Assert.True(PlayerAnims().IsPlaying("run"));

    Run(1.5f);
    float hoverY = player.transform.position.y;
    Run(0.5f);
    // After it runs off the edge, the player's height holds steady across half a second of frames,
    // and the fly animation plays.
    Assert.Equal(hoverY, player.transform.position.y);
    Assert.True(PlayerAnims().IsPlaying("fly"));
  }

  [Fact]
  public void AimedShotsHitThenKillAnEnemy() {
    Calm();
    // The bot spawns at x 6, z 10, the same point that Aim(6, 10) puts the cursor on, and a speed
    // of 0 keeps it there.
    MoveSpawner("BuzzBot spawner", new Vector3(6, 2, 10));
    Application.RunFrame();
    EnemyBuzzBot bot = All<EnemyBuzzBot>().Single();
    bot.moveSpeed = 0;
    Aim(6, 10);
    Input.buttons.Add("Fire1");
    Run(1);
    Assert.Equal(6, player.aimTransform.position.x, 0.01f);
    Assert.Equal(10, player.aimTransform.position.z, 0.01f);
    // After one second of holding fire, two shots are in flight and none has reached the bot yet.
    Assert.Equal(2, All<Projectile>().Count);
    Assert.Null(Named("BuzzBot hit(Clone)"));

    RunUntil(() => Named("BuzzBot hit(Clone)"), 1);
    Assert.True(bot);
    RunUntil(() => Named("BuzzBot death(Clone)"), 1);
    // The death effect shows before the bot is removed, and one more frame is needed before the
    // bot reads as false.
    Application.RunFrame();
    Assert.False(bot);
  }

  [Fact]
  public void GenesisBombJumpsSpendsEnergyAndHealsCities() {
    Calm();
    Run(0.5f);
    City city = CityNamed("City 1");
    city.gameObject.GetComponent<Damageable>().TakeDamage(2);
    Assert.Equal("3 health", city.healthText.text);
    float groundY = player.transform.position.y;

    Press("Jump");
    // A jump with 10 energy spends all of it, and heals City 1 from 3 back to 5.
    Assert.Equal(0u, GameManager.Singleton().PlantEnergy());
    Assert.Equal("5 health", city.healthText.text);
    Assert.Equal(groundY + 5, Named("Genesis effect(Clone)").transform.position.y, 0.1f);
    Run(0.3f);
    Assert.True(player.transform.position.y > groundY + 1);
    Assert.True(PlayerAnims().IsPlaying("jump"));

    Run(4);
    groundY = player.transform.position.y;
    // With no energy left, the second Jump gives no effect and no lift.
    Press("Jump");
    Run(0.3f);
    Assert.Null(Named("Genesis effect(Clone)"));
    Assert.Equal(groundY, player.transform.position.y);
  }

  [Fact]
  public void SeedsPlantOnTilesAndColourTheGrass() {
    Calm();
    Run(1);
    Assert.Equal(4, All<Plant>().Count);
    At<Plant>(4.5f, 6);
    Renderer grass = At<Renderer>(5, 6);
    Assert.True(grass.enabled);
    // Worked through: r = 0.5 + 0.0167 ≈ 0.517 and g = 0.417 + 0.133 = 0.55, which is five sixths
    // of one colour plus one sixth of the other.
    Assert.Equal(0.6f * 5 / 6 + 0.1f / 6, grass.material.color.r, 0.001f);
    Assert.Equal(0.5f * 5 / 6 + 0.8f / 6, grass.material.color.g, 0.001f);
    // The tile at x 7, z 6 has no plant, so its grass renderer stays off.
    Assert.False(At<Renderer>(7, 6).enabled);
  }

  [Fact]
  public void PlantBloomsThrowsSeedsAndDies() {
    Calm();
    RunUntil(() => GameManager.Singleton().PlantEnergy() > 10, 20);
    Assert.Equal(11u, GameManager.Singleton().PlantEnergy());
    Plant plant = All<Plant>().Single(grown => grown.plantModel.GetComponent<Animation>().IsPlaying("spawn"));
    // The grass renderer nearest the blooming plant is taken as the grass of that plant's own
    // tile.
    Renderer grass = All<Renderer>().OrderBy(top => Vector3.Distance(top.transform.position, plant.transform.position)).First();
    Assert.True(grass.enabled);
    Assert.Empty(All<Seed>());

    RunUntil(plant.IsDying, 1);
    // Once the plant starts dying, it has thrown two seeds and its tile's grass has gone out, and
    // 0.6 seconds later the plant itself is gone.
    Assert.Equal(2, All<Seed>().Count);
    Assert.False(grass.enabled);
    Run(0.6f);
    Assert.False(plant);
  }

  [Fact]
  public void SpawnerMakesAnEnemyEverySpawnTime() {
    SendAway("CannonBot spawner");
    Application.RunFrame();
    Assert.Single(All<EnemyBuzzBot>());
    Run(9.9f);
    // The second bot comes between 9.9 and 10.1 seconds after the first.
    Assert.Single(All<EnemyBuzzBot>());
    Run(0.2f);
    Assert.Equal(2, All<EnemyBuzzBot>().Count);
  }

  [Fact]
  public void BuzzBotFallsEatsPlantsThenThePlayer() {
    SendAway("CannonBot spawner");
    Run(1);
    EnemyBuzzBot bot = All<EnemyBuzzBot>().Single();
    // GetComponentInChildren returns a plain Component, so the result is cast to reach IsGrounded.
    Assert.True(((GroundDetector)bot.GetComponentInChildren(typeof(GroundDetector))).IsGrounded());
    Assert.InRange(bot.transform.position.y, 0.5f, 2.5f);
    Transform target = bot.gameObject.GetComponent<TargetFinder>().TargetTransform();
    float distance = Vector3.Distance(target.position, bot.transform.position);
    Application.RunFrame();
    Assert.True(Vector3.Distance(target.position, bot.transform.position) < distance);

    RunUntil(() => target.gameObject.GetComponent<Plant>().IsDying(), 5);
    RunUntil(() => All<Plant>().Count == 0, 20);
    // Once no plants are left, the bot is set down at x 0, and within half a second it has moved
    // past x 0.8 on its way toward the player.
    bot.transform.position = new Vector3(0, 2, 10);
    Run(0.5f);
    Assert.True(bot.transform.position.x > 0.8f);
    RunUntil(() => GameManager.Singleton().LivesRemaining() < 3, 20);
  }

  [Fact]
  public void CannonBotStopsNearACityAndShoots() {
    SendAway("BuzzBot spawner");
    City city = CityNamed("City 2");
    RunUntil(() => city.healthText.text == "4 health", 15);
    EnemyCannonBot bot = All<EnemyCannonBot>().Single();
    Assert.Same(city.transform, bot.gameObject.GetComponent<TargetFinder>().TargetTransform());
    Vector3 pos = bot.transform.position;
    Assert.True(Vector3.Distance(pos, city.transform.position) <= bot.shootDist);
    Run(0.5f);
    // The bot keeps its x and z while it shoots; only its height is left unchecked.
    Assert.Equal(pos.x, bot.transform.position.x);
    Assert.Equal(pos.z, bot.transform.position.z);
    Assert.Contains(All<Projectile>(), shot => shot.team == Team.eMonster);
  }

  [Fact]
  public void ShotCityLosesHealthThenDiesAndIsHuntedNoMore() {
    SendAway("BuzzBot spawner");
    City city = CityNamed("City 2");
    RunUntil(() => city.healthText.text == "4 health", 15);
    Assert.NotNull(Named("City hit(Clone)"));
    Damageable damageable = city.gameObject.GetComponent<Damageable>();

    RunUntil(() => !city, 5);
    Assert.Equal(city.transform.position.x, Named("Dead city(Clone)").transform.position.x);
    GameManager.Singleton().HealCities();
    // HealCities leaves a destroyed city at 0 health.
    Assert.Equal(0, damageable.Health());
    Application.RunFrame();
    // The frame after City 2 dies, the cannon bot turns to City 1.
    Assert.Same(CityNamed("City 1").transform, All<EnemyCannonBot>().Single().gameObject.GetComponent<TargetFinder>().TargetTransform());
  }

  [Fact]
  public void PlayerDiesRespawnsAndRunsOutOfLives() {
    Calm();
    MoveSpawner("BuzzBot spawner", player.transform.position);
    RunUntil(() => PlayerAnims().IsPlaying("death"), 1);
    Damageable damageable = player.gameObject.GetComponent<Damageable>();
    damageable.maxHealth = 2;
    damageable.TakeDamage(1);
    Assert.Equal(1, damageable.Health());
    float deathY = player.transform.position.y;

    Run(0.9f);
    // Counted from when the death animation starts, the life is lost between 0.9 and 1.1 seconds.
    Assert.Equal(3, GameManager.Singleton().LivesRemaining());
    Run(0.2f);
    Assert.Equal(2, GameManager.Singleton().LivesRemaining());
    Assert.Equal(deathY + 5, Named("Respawn effect(Clone)").transform.position.y, 0.5f);
    Assert.True(PlayerAnims().IsPlaying("idle"));
    Run(2.8f);
    Assert.Equal(1, damageable.Health());
    Run(0.2f);
    // The player's health is reset to the lowered maxHealth of 2 between 3.9 and 4.1 seconds after
    // the death animation starts.
    Assert.Equal(2, damageable.Health());

    RunUntil(() => GameManager.Singleton().IsGameOver(), 60);
    Assert.Equal(0, GameManager.Singleton().LivesRemaining());
  }

  [Fact]
  public void GameOverShowsRetryWhichStartsAFreshGame() {
    Calm();
    Run(2.1f);
    GameManager.Singleton().GameOver();
    Application.RunFrame();
    Assert.Equal(new[] { "GAME OVER", "time survived: 2", "[Retry]" }, GUILayout.shown);

    GUILayout.clicked = "Retry";
    Application.RunFrame();
    // A single frame after Retry, the old player is gone and exactly one new PlayerController
    // exists; the HUD comes back on the next frame.
    Assert.False(player);
    Assert.Single(All<PlayerController>());
    Application.RunFrame();
    Assert.Equal("lives : 3   plant energy: 10", GUILayout.shown[0]);
  }

  [Fact]
  public void EscapeQuits() {
    Input.keysDown.Add(KeyCode.Escape);
    Application.RunFrame();
    Assert.True(Application.hasQuit);
  }

  [Fact]
  public void EffectsAndSeedsGoWhenTheirLifespanEnds() {
    Calm();
    Seed seed = All<Seed>().First();
    // The seed is moved off the field so that it lands on no tile and simply waits out its
    // lifespan.
    seed.transform.position = new Vector3(100, 2, 100);
    Run(0.5f);
    Press("Jump");
    GameObject effect = Named("Genesis effect(Clone)");
    Run(1.9f);
    Assert.True(effect);
    Run(0.2f);
    // The effect survives 1.9 seconds and is gone by 2.1 seconds.
    Assert.False(effect);

    Run(2);
    Assert.True(seed);
    Run(0.5f);
    // The seed lasts about 2 seconds longer than the effect, then is gone within another 0.5
    // seconds.
    Assert.False(seed);
  }
}
