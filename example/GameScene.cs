/*
 * Builds the whole game scene in code. Load registers Build under the name "GameScene" and loads
 * that scene, so Build runs on an emptied scene. Build makes inactive templates through Prefab
 * (explosion, bullet, ship, asteroids and enemies) and active objects (camera, planet, spawners
 * and game manager), then hands each template to the object that uses it. Solid adds a sphere
 * collider and Health, and Asteroid and Enemy build on Solid and Prefab. Solid reads the shared
 * explosion field, so Build must set that field before its first Solid call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// Builds in code what Unity's GameScene file would hold.
public static class GameScene
{
    /// <summary>
    /// Explosion template shared with Solid, which copies it into every Health it makes.
    /// </summary>
    static SpriteController explosion;

    public static void Load()
    {
        // LoadScene looks its builder up by this key, so the key must match the name passed next.
        // Assigning through the indexer replaces any earlier entry, so calling Load again, as a
        // restart does, is harmless.
        SceneManager.builders["GameScene"] = Build;
        SceneManager.LoadScene("GameScene", LoadSceneMode.Single);
    }

    static void Build()
    {
        // Must stay first: the planet, asteroids and enemies made below take this value through
        // Solid, and made earlier they would get null.
        explosion = Prefab().AddComponent<SpriteController>();
        explosion.gameObject.AddComponent<SpriteRenderer>();
        // Three sprites at SpriteController's default 12 a second make an explosion last 3/12 =
        // 0.25 s, about 15 frames of 1/60 s.
        explosion.sprites = new[] { new Sprite(), new Sprite(), new Sprite() };

        var camera = new GameObject();
        // Twenty units above the origin, looking down; the tests expect the height to stay at 20
        // while the camera follows.
        camera.transform.position = new Vector3(0, 20, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>().speed = 3;

        // Made active and left in the scene at the origin, unlike the templates: radius 1.5, 10
        // hit points, Health.scale 3.
        var planet = Solid(new GameObject(), 1.5f, 10).AddComponent<Planet>();

        var bullet = Prefab();
        bullet.AddComponent<Bullet>().speed = 25;
        // A trigger collider gets OnTriggerEnter on overlap and is never pushed apart like solid
        // bodies.
        Collider(bullet, 0.2f).isTrigger = true;

        // The ship template stays inactive; the ship that plays is a separate object placed at
        // spawnPoint.
        var ship = Prefab();
        ship.AddComponent<Rigidbody>();
        Collider(ship, 0.5f);
        var player = ship.AddComponent<PlayerController>();
        player.speed = 3;
        player.rotationSpeed = 5;
        var shooter = ship.AddComponent<Shooter>();
        shooter.bullet = bullet;
        // The shoot point is a child one unit ahead along local z, so its world position turns
        // with the ship. Instantiate copies children with their parent, so every copy of the ship
        // gets its own shoot point.
        shooter.shootPoint = new GameObject().transform;
        shooter.shootPoint.parent = ship.transform;
        shooter.shootPoint.localPosition = new Vector3(0, 0, 1);

        // Small asteroid: radius 0.5, 1 hit point, leaves nothing. The large one lists it twice,
        // so it splits into two copies of the same template.
        var small = Asteroid(0.5f, 1);
        var asteroids = new GameObject().AddComponent<AsteroidSpawner>();
        asteroids.spawner = Asteroid(1, 2, small, small);
        asteroids.spawnRate = 3;
        // The tests show that the spawner makes no asteroids while target is null.
        asteroids.target = planet.transform;

        var enemies = new GameObject().AddComponent<EnemySpawner>();
        enemies.spawnRate = 5;
        // Order matters: the tests read index 0 as the Chase template and index 1 as the
        // SpiralMove template.
        enemies.spawner = new[] { Enemy(EnemyType.Chase), Enemy(EnemyType.SpiralMove) };

        var game = new GameObject().AddComponent<GameManager>();
        // The tests read the ring that marks the play area from this LineRenderer, at playRadius
        // from the origin.
        game.gameObject.AddComponent<LineRenderer>();
        game.playRadius = 12;
        game.homePlanet = planet;
        game.playerShip = player;
        game.spawnPoint = new Vector3(0, 0, -4);
        game.startScreenUI = new GameObject().AddComponent<Canvas>();
        game.startScreenUI.gameObject.AddComponent<CanvasGroup>();
        // Alpha holds at 1 until t=1, then falls in a straight line to -0.1 at t=2. At t=1.5 it is
        // 1 − 1.1×0.5 = 0.45, and it crosses zero near t=1.91. The tests show that only a value
        // below zero hides the start screen.
        game.startScreenAlpha = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1), new Keyframe(2, -0.1f));
        game.endScreenUI = new GameObject().AddComponent<Canvas>();
    }

    // Inactive: takes no part in frames.
    static GameObject Prefab()
    {
        var prefab = new GameObject();
        // Deactivated before anything is attached, so no OnDisable is sent. Inactive objects are
        // skipped by FindObjectsOfType, so templates never update or collide.
        prefab.SetActive(false);
        return prefab;
    }

    static SphereCollider Collider(GameObject g, float radius)
    {
        var collider = g.AddComponent<SphereCollider>();
        collider.radius = radius;
        return collider;
    }

    static GameObject Solid(GameObject g, float radius, int hitPoints)
    {
        // Health.scale is the diameter, so the planet's explosion is drawn at 3 and a small
        // asteroid's at 1.
        Collider(g, radius);
        var health = g.AddComponent<Health>();
        health.hitPoints = hitPoints;
        health.explosionSprite = explosion;
        health.scale = radius * 2;
        return g;
    }

    static AsteroidController Asteroid(float radius, int hitPoints, params AsteroidController[] spawnOnDeath)
    {
        var asteroid = Solid(Prefab(), radius, hitPoints).AddComponent<AsteroidController>();
        asteroid.gameObject.AddComponent<Rigidbody>();
        // The params array becomes the list of pieces spawned on death. An empty call leaves an
        // empty array, not null.
        asteroid.spawnOnDeath = spawnOnDeath;
        return asteroid;
    }

    static EnemyController Enemy(EnemyType type)
    {
        var enemy = Solid(Prefab(), 0.5f, 1).AddComponent<EnemyController>();
        // Each enemy carries a solid sphere of 0.5 and a larger trigger of 0.6. Pairs on the same
        // object are skipped, and against the ship's 0.5 sphere the trigger overlaps at a distance
        // of 1.1, before the solid spheres touch at 1.0.
        Collider(enemy.gameObject, 0.6f).isTrigger = true;
        enemy.type = type;
        return enemy;
    }
}
