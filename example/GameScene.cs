using UnityEngine;
using UnityEngine.SceneManagement;

// What Unity's GameScene file would hold, made in code: the one place the scene is built, for the start and the tests.
public static class GameScene
{
    public static void Load()
    {
        SceneManager.builders["GameScene"] = Build;
        SceneManager.LoadScene("GameScene", LoadSceneMode.Single);
    }

    static void Build()
    {
        var explosion = Prefab().AddComponent<SpriteController>();
        explosion.gameObject.AddComponent<SpriteRenderer>();
        explosion.sprites = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };

        var camera = new GameObject();
        camera.transform.position = new Vector3(0, 20, 0);
        camera.AddComponent<Camera>().orthographicSize = 12;
        camera.AddComponent<CameraController>().speed = 3;

        var planet = new GameObject();
        Solid(planet, 1.5f, 10, explosion, 3);
        planet.AddComponent<Planet>();

        var bullet = Prefab();
        bullet.AddComponent<Bullet>().speed = 25;
        bullet.GetComponent<Bullet>().lifeTime = 2;
        Collider(bullet, 0.2f, true);

        var ship = Prefab();
        ship.AddComponent<Rigidbody>();
        Collider(ship, 0.5f, false);
        var player = ship.AddComponent<PlayerController>();
        player.speed = 3;
        player.rotationSpeed = 5;
        var shooter = ship.AddComponent<Shooter>();
        shooter.bullet = bullet;
        shooter.shootPoint = new GameObject().transform;
        shooter.shootPoint.parent = ship.transform;
        shooter.shootPoint.localPosition = new Vector3(0, 0, 1);

        var small = Asteroid(0.5f, 1, explosion, new AsteroidController[0]);
        var asteroids = new GameObject().AddComponent<AsteroidSpawner>();
        asteroids.spawner = Asteroid(1, 2, explosion, new[] { small, small });
        asteroids.spawnRate = 3;
        asteroids.speed = 2;
        asteroids.target = planet.transform;
        asteroids.spawnRadius = 16;
        asteroids.targetRadiusMax = 1.5f;
        asteroids.targetRadiusMin = 0.5f;

        var enemies = new GameObject().AddComponent<EnemySpawner>();
        enemies.spawnRadius = 16;
        enemies.spawnRate = 5;
        enemies.spawner = new[] { Enemy(EnemyType.Chase, 3, explosion), Enemy(EnemyType.SpiralMove, 1.5f, explosion) };

        var manager = new GameObject();
        manager.AddComponent<LineRenderer>();
        var game = manager.AddComponent<GameManager>();
        game.playRadius = 12;
        game.homePlanet = planet.GetComponent<Planet>();
        game.playerShip = player;
        game.spawnPoint = new Vector3(0, 0, -4);
        game.startScreenUI = new GameObject().AddComponent<Canvas>();
        game.startScreenUI.gameObject.AddComponent<CanvasGroup>();
        game.startScreenAlpha = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1), new Keyframe(2, -0.1f));
        game.endScreenUI = new GameObject().AddComponent<Canvas>();
    }

    // A prefab is kept inactive from the start, so it takes no part in frames.
    static GameObject Prefab()
    {
        var prefab = new GameObject();
        prefab.SetActive(false);
        return prefab;
    }

    static void Collider(GameObject g, float radius, bool isTrigger)
    {
        var collider = g.AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
    }

    static void Solid(GameObject g, float radius, int hitPoints, SpriteController explosion, float scale)
    {
        Collider(g, radius, false);
        var health = g.AddComponent<Health>();
        health.hitPoints = hitPoints;
        health.explosionSprite = explosion;
        health.scale = scale;
    }

    static AsteroidController Asteroid(float radius, int hitPoints, SpriteController explosion, AsteroidController[] spawnOnDeath)
    {
        var asteroid = Prefab();
        asteroid.AddComponent<Rigidbody>();
        Solid(asteroid, radius, hitPoints, explosion, radius * 2);
        var controller = asteroid.AddComponent<AsteroidController>();
        controller.spawnOnDeath = spawnOnDeath;
        return controller;
    }

    static EnemyController Enemy(EnemyType type, float forwardSpeed, SpriteController explosion)
    {
        var enemy = Prefab();
        Solid(enemy, 0.5f, 1, explosion, 1);
        Collider(enemy, 0.6f, true);
        var controller = enemy.AddComponent<EnemyController>();
        controller.type = type;
        controller.forwardSpeed = forwardSpeed;
        return controller;
    }
}
