// Builds level "Test" in code: the host's part that a Unity scene and its prefabs would hold.
using UnityEngine;

/// <summary>
/// Registers a builder that, when level "Test" loads, lays out a camera, a 7 by 6 grid of hex
/// tiles, the player, two cities, two enemy spawners and four seeds. Build creates the live objects
/// directly and makes templates through Prefab, which leaves them inactive so they get no Start,
/// Update or trigger messages themselves. Components then hold references to those templates,
/// chaining plant to bloom to seed. The private helpers stack: Effect and Enemy start from Prefab,
/// Model and Sensors attach children through Child, and Box adds and sizes either collider type.
/// Register only stores Build, so it has to run before the frame that loads "Test".
/// </summary>
public static class Level {
  public static void Register() {
    // Stores Build without running it; the next Application.RunFrame after LoadLevel("Test")
    // removes every live object and then calls it.
    Application.levels["Test"] = Build;
  }

  private static void Build() {
    GameObject camera = new GameObject("Camera");
    // Centres the camera over the grid, where tile x runs 0 to 13 and z 0 to 10, giving (6.5, 5);
    // with the stub's 800 by 600 screen, size 7.5 shows 15 units of z and 20 of x.
    camera.transform.position = new Vector3(6.5f, 20, 5);
    camera.AddComponent<Camera>().orthographicSize = 7.5f;

    GameObject seed = Prefab("Seed");
    seed.AddComponent<Seed>();
    seed.AddComponent<Rigidbody>();
    // A trigger, so Physics.Step reports its overlaps with solid boxes such as the tiles; two
    // solid boxes never produce a contact.
    Box<Collider>(seed, new Vector3(0.2f, 0.2f, 0.2f), true);
    seed.AddComponent<SelfDestructor>().lifespan = 5;

    GameObject bloom = Prefab("Bloom");
    // Template chain: the plant refers to this bloom, and the bloom to the seed.
    bloom.AddComponent<SeedSpawner>().seedPrefab = seed;

    GameObject plantPrefab = Prefab("Plant");
    Plant plant = plantPrefab.AddComponent<Plant>();
    Box<Collider>(plantPrefab, new Vector3(0.5f, 1, 0.5f), true);
    plant.plantModel = Model(plantPrefab);
    // The bloom point sits 1 unit above the plant's origin.
    plant.bloomTransform = Child(plantPrefab, "Plant bloom point", new Vector3(0, 1, 0)).transform;
    plant.bloomPrefab = bloom.GetComponent<SeedSpawner>();

    GameObject grassTop = Prefab("Grass top");
    Child(grassTop, "Grass top renderer", Vector3.zero).AddComponent<Renderer>();

    for (int row = 0; row < 6; row++) {
      for (int column = 0; column < 7; column++) {
        GameObject tile = new GameObject("Hex " + column + "," + row);
        // Odd rows shift one unit in x, as in a hex grid; column 3, row 1 lands at (7, 0, 2).
        tile.transform.position = new Vector3(2 * column + row % 2, 0, 2 * row);
        // Solid 2 by 1 by 2 boxes, exactly the spacing along a row, so neighbours touch without
        // overlapping; only trigger colliders such as the hex detector produce contacts with them.
        Box<Collider>(tile, new Vector3(2, 1, 2), false);
        Hex hex = tile.AddComponent<Hex>();
        // Column 1, row 1 is at x = 2 + 1 = 3, z = 2, and column 5, row 4 at x = 10, z = 8,
        // matching the two AddCity positions below.
        hex.hasCity = (column == 1 && row == 1) || (column == 5 && row == 4);
        // Every tile shares these same templates and colours.
        hex.newPlantPrefab = plant;
        hex.grassTopPrefab = grassTop;
        hex.noPlantsColor = new Color(0.6f, 0.5f, 0.2f, 1);
        hex.fullPlantsColor = new Color(0.1f, 0.8f, 0.1f, 1);
      }
    }

    GameObject player = new GameObject("Player");
    // Starts above tile column 3, row 2 at (6, 0, 4); the 3-unit controller centred at y 1.5 puts
    // its base at y 0.
    player.transform.position = new Vector3(6, 1.5f, 4);
    Box<CharacterController>(player, new Vector3(1, 3, 1), false);
    PlayerAnimation playerAnimation = player.AddComponent<PlayerAnimation>();
    playerAnimation.playerModel = Model(player);
    PlayerController controller = player.AddComponent<PlayerController>();
    // Controller and animation drive one shared model child.
    controller.playerModel = playerAnimation.playerModel;
    // Aim is not parented to the player, so it does not follow the player's transform.
    controller.aimTransform = new GameObject("Aim").transform;
    controller.genesisEffects = Effect("Genesis effect", 2);
    controller.respawnEffects = Effect("Respawn effect", 2);
    controller.deathSound = player.AddComponent<AudioSource>();
    // Builds a "Player projectile" template carrying the player's team, plus a gun child at the
    // player's centre.
    Armed(player, Team.ePlayer);
    player.AddComponent<Damageable>().team = Team.ePlayer;
    Sensors(player);
    new GameObject("HUD").AddComponent<PlayerHUD>();

    AddCity("City 1", new Vector3(3, 1.5f, 2));
    AddCity("City 2", new Vector3(10, 1.5f, 8));

    // Both enemies are inactive templates handed to spawners, not live enemies.
    GameObject buzzBot = Enemy<EnemyBuzzBot, TargetPlantFinder>("BuzzBot");
    EnemyBuzzBot buzzer = buzzBot.GetComponent<EnemyBuzzBot>();
    buzzer.enemyModel = Model(buzzBot);
    buzzer.deathPrefab = Effect("BuzzBot death", 1);
    buzzer.hitPrefab = Effect("BuzzBot hit", 0.5f);
    // A trigger box hanging 1 unit below the BuzzBot's centre, spanning y -2 to 0 relative to it,
    // carries the PlantKiller.
    Box<Collider>(Child(buzzBot, "BuzzBot plant killer", new Vector3(0, -1, 0)), new Vector3(1.5f, 2, 1.5f), true).gameObject.AddComponent<PlantKiller>();
    Spawner("BuzzBot spawner", new Vector3(1, 6, 10), buzzBot);

    GameObject cannonBot = Enemy<EnemyCannonBot, TargetCityFinder>("CannonBot");
    EnemyCannonBot cannon = cannonBot.GetComponent<EnemyCannonBot>();
    cannon.enemyModel = Model(cannonBot);
    cannon.deathPrefab = Effect("CannonBot death", 1);
    cannon.hitPrefab = Effect("CannonBot hit", 0.5f);
    // Only the CannonBot gets a gun; the BuzzBot has no Shootable.
    Armed(cannonBot, Team.eMonster);
    Spawner("CannonBot spawner", new Vector3(12, 6, 0), cannonBot);

    foreach (Vector3 pos in new[] { new Vector3(0.5f, 2, 6), new Vector3(2.5f, 2, 8), new Vector3(4.5f, 2, 6), new Vector3(9, 2, 2.5f) }) {
      Object.Instantiate(seed, pos, Quaternion.identity);
    }
  }

  /// <summary>
  /// Builds one live city on the player's team with 5 health, against an enemy's 2; each call makes
  /// its own "Dead city" and "City hit" templates, so both cities' templates share those names.
  /// </summary>
  private static void AddCity(string aName, Vector3 aPos) {
    GameObject cityObject = new GameObject(aName);
    cityObject.transform.position = aPos;
    Box<Collider>(cityObject, new Vector3(1.5f, 3, 1.5f), false);
    City city = cityObject.AddComponent<City>();
    Damageable damageable = cityObject.AddComponent<Damageable>();
    damageable.team = Team.ePlayer;
    damageable.maxHealth = 5;
    city.cityModel = Model(cityObject);
    // The health text floats 2 units above the city's centre.
    city.healthText = Child(cityObject, aName + " health", new Vector3(0, 2, 0)).AddComponent<TextMesh>();
    city.deadCityPrefab = Prefab("Dead city");
    city.hitEffect = Effect("City hit", 0.5f);
  }

  /// <summary>
  /// Returns an inactive enemy template with a 1 by 3 by 1 controller box, the given enemy script
  /// and target finder, 2 health on the monster team, and ground and hex sensors.
  /// </summary>
  private static GameObject Enemy<TEnemy, TFinder>(string aName) where TEnemy : MonoBehaviour, new() where TFinder : TargetFinder, new() {
    GameObject enemy = Prefab(aName);
    Box<CharacterController>(enemy, new Vector3(1, 3, 1), false);
    enemy.AddComponent<TEnemy>();
    enemy.AddComponent<TFinder>();
    Damageable damageable = enemy.AddComponent<Damageable>();
    damageable.team = Team.eMonster;
    damageable.maxHealth = 2;
    Sensors(enemy);
    return enemy;
  }

  /// <summary>
  /// Gives aShooter a gun child at its centre and a projectile template named after it, carrying
  /// aTeam and 1 damage; the projectile flies without gravity and is a trigger, so its hits are
  /// reported.
  /// </summary>
  private static void Armed(GameObject aShooter, Team aTeam) {
    GameObject projectile = Prefab(aShooter.name + " projectile");
    Projectile shot = projectile.AddComponent<Projectile>();
    shot.team = aTeam;
    shot.damage = 1;
    projectile.AddComponent<Rigidbody>().useGravity = false;
    Box<Collider>(projectile, new Vector3(0.3f, 0.3f, 0.3f), true);
    projectile.AddComponent<SelfDestructor>().lifespan = 3;

    Shootable shootable = aShooter.AddComponent<Shootable>();
    shootable.shootingTransform = Child(aShooter, aShooter.name + " gun", Vector3.zero).transform;
    shootable.projectilePrefab = shot;
  }

  /// <summary>
  /// Hangs two trigger columns under a walker: the ground detector spans 0 to 2 units below its
  /// centre, reaching 0.5 below the feet of a 3-unit controller; the hex detector spans 0 to 60
  /// below, so it reaches the tile beneath from far above.
  /// </summary>
  private static void Sensors(GameObject aWalker) {
    Box<Collider>(Child(aWalker, aWalker.name + " ground detector", new Vector3(0, -1, 0)), new Vector3(0.5f, 2, 0.5f), true).gameObject.AddComponent<GroundDetector>();
    Box<Collider>(Child(aWalker, aWalker.name + " hex detector", new Vector3(0, -30, 0)), new Vector3(0.5f, 60, 0.5f), true).gameObject.AddComponent<HexDetector>();
  }

  /// <summary>
  /// A live, active object, unlike the enemy template it holds.
  /// </summary>
  private static void Spawner(string aName, Vector3 aPos, GameObject aSpawned) {
    GameObject spawner = new GameObject(aName);
    spawner.transform.position = aPos;
    spawner.AddComponent<Spawner>().spawned = aSpawned;
  }

  /// <summary>
  /// Inactive objects and their children are skipped by Physics.Live, so templates get no Start,
  /// Update, physics or trigger messages in the stub's frames.
  /// </summary>
  private static GameObject Prefab(string aName) {
    GameObject prefab = new GameObject(aName);
    prefab.SetActive(false);
    return prefab;
  }

  private static GameObject Effect(string aName, float aLifespan) {
    GameObject effect = Prefab(aName);
    effect.AddComponent<SelfDestructor>().lifespan = aLifespan;
    return effect;
  }

  /// <summary>
  /// The model is a child at the owner's origin, named after the owner, with an Animation.
  /// </summary>
  private static GameObject Model(GameObject aOwner) {
    GameObject model = Child(aOwner, aOwner.name + " model", Vector3.zero);
    model.AddComponent<Animation>();
    return model;
  }

  /// <summary>
  /// Parents first, then sets localPosition, so aLocalPos counts from the parent rather than from
  /// the world origin.
  /// </summary>
  private static GameObject Child(GameObject aParent, string aName, Vector3 aLocalPos) {
    GameObject child = new GameObject(aName);
    child.transform.parent = aParent.transform;
    child.transform.localPosition = aLocalPos;
    return child;
  }

  /// <summary>
  /// Works for Collider and CharacterController alike and returns the component, so callers can
  /// chain .gameObject to add a script beside it.
  /// </summary>
  private static T Box<T>(GameObject aObject, Vector3 aSize, bool aTrigger) where T : Collider, new() {
    T box = aObject.AddComponent<T>();
    box.size = aSize;
    box.isTrigger = aTrigger;
    return box;
  }
}
