/*
 * xUnit tests that drive the built scene frame by frame through Engine.RunFrame and check
 * positions, counts and hit points. Input, Random and the scene are static and shared, so the
 * constructor clears held input, seeds Random, reloads the scene and runs one frame before caching
 * handles to the game, planet, ship and templates. Run steps frames with an optional early stop.
 * Make copies a template to a point on the ground plane, and the copy starts active.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.Object;

public class GameTests
{
    GameManager game;
    Health planet;
    Transform ship;
    AsteroidController asteroid;
    EnemyController[] enemies;

    public GameTests()
    {
        Input.keysHeld.Clear();
        Input.mouseHeld = false;
        // A fixed seed makes spawn positions and picks the same on every run, so tests that wait
        // for spawns see the same objects.
        Random.InitState(1);
        GameScene.Load();
        // One frame lets every script run Start; only after it does the test find an active player
        // ship at spawnPoint.
        Run(1);
        game = FindObjectOfType<GameManager>();
        planet = game.homePlanet.GetComponent<Health>();
        ship = FindObjectOfType<PlayerController>().transform;
        // The spawner fields hold the inactive templates, which Make copies.
        asteroid = FindObjectOfType<AsteroidSpawner>().spawner;
        enemies = FindObjectOfType<EnemySpawner>().spawner;
    }

    static void Run(int frames, System.Func<bool> until = null)
    {
        // The condition is checked before each frame; for example, Run(200, cond) stops as soon as
        // cond is true and runs at most 200 frames.
        for (int i = 0; i < frames && until?.Invoke() != true; i++) Engine.RunFrame();
    }

    static T Make<T>(T prefab, float x, float z) where T : UnityEngine.Object => Instantiate(prefab, new Vector3(x, 0, z), Quaternion.identity);

    [Fact]
    public void StartLaysRingAndMakesShip()
    {
        var cam = FindObjectOfType<CameraController>();
        Assert.False(game.endScreenUI.isActiveAndEnabled);
        Assert.Equal(planet.transform, cam.mainTarget);
        // Point 50 of the ring must lie playRadius from the origin, to three decimals.
        Assert.Equal(game.playRadius, game.GetComponent<LineRenderer>().GetPosition(50).magnitude, 3);
        Assert.Equal(game.spawnPoint, ship.position);
        Assert.Equal(ship, cam.secondaryTarget);
    }

    [Fact]
    public void TitleFadesAndGoesBelowZero()
    {
        var curve = game.startScreenAlpha;
        game.startScreenAlpha = new AnimationCurve(new Keyframe(1, 1), new Keyframe(2, 0));
        // With the constructor's frame this makes 90 frames of 1/60 s, 1.5 s, where the
        // replacement curve gives 0.5.
        Run(89);
        Assert.Equal(0.5f, game.startScreenUI.GetComponent<CanvasGroup>().alpha, 2);
        // At 2.5 s the replacement curve holds its last value of exactly 0, and the screen must
        // still be shown. Restoring the original curve, which ends at -0.1, must hide it within
        // one frame.
        Run(60);
        Assert.True(game.startScreenUI.isActiveAndEnabled);
        game.startScreenAlpha = curve;
        Run(1);
        Assert.False(game.startScreenUI.isActiveAndEnabled);
    }

    [Fact]
    public void KeysPushShipAndRingPulls()
    {
        var body = ship.GetComponent<Rigidbody>();
        // W with D must push the ship toward +x and +z, and S with A must reverse both within 20
        // frames.
        Input.keysHeld = new() { KeyCode.W, KeyCode.D };
        Run(10);
        Assert.True(body.velocity.x > 0 && body.velocity.z > 0);
        Input.keysHeld = new() { KeyCode.S, KeyCode.A };
        Run(20);
        Assert.True(body.velocity.x < 0 && body.velocity.z < 0);
        // At z=-20 the ship is outside the 12-unit play radius, and the test expects its velocity
        // to turn back toward +z.
        ship.position = new Vector3(0, 0, -20);
        Run(30);
        Assert.True(body.velocity.z > 0);
    }

    [Fact]
    public void AimAndFire()
    {
        // Pixel (800,300) maps 400/60 ≈ 6.7 units to +x of the camera, so the ship must swing
        // toward +x: only partly after one frame, and past 0.9 after 120 more.
        Input.mousePosition = new Vector3(800, 300, 0);
        Run(1);
        Assert.InRange(ship.forward.x, 0.01f, 0.3f);
        Run(120);
        Assert.True(ship.forward.x > 0.9f);
        Input.mouseHeld = true;
        // Holding fire for 50 frames must give exactly four bullets. Releasing for one frame and
        // pressing again must give a fifth at once.
        Run(50);
        Assert.Equal(4, FindObjectsOfType<Bullet>().Length);
        Input.mouseHeld = false;
        Run(1);
        Input.mouseHeld = true;
        Run(1);
        Assert.Equal(5, FindObjectsOfType<Bullet>().Length);
    }

    [Fact]
    public void BulletsFlyExpireAndHit()
    {
        var prefab = ship.GetComponent<Shooter>().bullet;
        var bullet = Make(prefab, 0, 5).GetComponent<Bullet>();
        var target = Make(asteroid, 6, 0);
        // Two more bullets aim at targets: one from (0,-3) at the planet, which it reaches after
        // about 1.3 units of flight, and one from (6,-3) at the asteroid, after about 1.8 units.
        // Both must be gone within six frames, and the asteroid must drop from 2 hit points to 1.
        var hits = new[] { Make(prefab, 0, -3), Make(prefab, 6, -3) };
        Run(6);
        // Six frames are 0.1 s, so the free bullet moves speed/10 along +z, its identity forward:
        // 5 + 2.5 = 7.5 at speed 25.
        Assert.Equal(5 + bullet.speed / 10, bullet.transform.position.z, 3);
        Assert.False(hits[0] || hits[1]);
        Assert.Equal(1, target.GetComponent<Health>().hitPoints);
        // Ten seconds later the free bullet must have been destroyed without hitting anything.
        Run(600);
        Assert.False(bullet);
    }

    [Fact]
    public void AsteroidsComeOnlyWithTarget()
    {
        var spawner = FindObjectOfType<AsteroidSpawner>();
        spawner.target = null;
        Run(200);
        Assert.Null(FindObjectOfType<AsteroidController>());
        spawner.target = planet.transform;
        // Stops at the first asteroid or after 200 frames.
        Run(200, () => FindObjectOfType<AsteroidController>());
        var rock = FindObjectOfType<AsteroidController>().transform;
        // The asteroid must appear at spawnRadius from the origin and move at exactly
        // spawner.speed.
        Assert.Equal(spawner.spawnRadius, rock.position.magnitude, 1);
        var heading = rock.GetComponent<Rigidbody>().velocity * (1 / spawner.speed);
        Assert.Equal(1, heading.magnitude, 3);
        // For a unit heading, |heading × position| is the distance from the origin to the
        // asteroid's path, so the path must pass within targetRadiusMax of the planet.
        Assert.InRange(Vector3.Cross(heading, rock.position).magnitude, 0, spawner.targetRadiusMax);
    }

    [Fact]
    public void AsteroidsSpinBounceAndSplit()
    {
        AsteroidController a = Make(asteroid, -3, 8), b = Make(asteroid, 3, 8);
        a.SetVelocity(3, new Vector3(1, 0, 0));
        // The two asteroids start 6 apart and close at 6 a second with radii 1+1, so they touch
        // after 4 units, 40 frames, within the 50 run.
        b.SetVelocity(3, new Vector3(-1, 0, 0));
        b.hitOtherAsteriods = false;
        Run(50);
        Assert.NotEqual(Quaternion.identity, a.transform.rotation);
        Assert.True(a.GetComponent<Rigidbody>().velocity.x < 0 && b.GetComponent<Rigidbody>().velocity.x > 0);
        // Only a must lose a hit point, since b has hitOtherAsteriods turned off; both must end up
        // moving apart.
        Assert.Equal((1, 2), (a.GetComponent<Health>().hitPoints, b.GetComponent<Health>().hitPoints));
        a.spawnOnDeath = new[] { a.spawnOnDeath[0] };
        a.Damage(1);
        Run(1);
        var piece = FindObjectsOfType<AsteroidController>().Last();
        // With a single piece left in spawnOnDeath, killing a must spawn one piece moving at 2.7
        // that no longer hits other asteroids.
        Assert.Equal(2.7f, piece.GetComponent<Rigidbody>().velocity.magnitude, 3);
        Assert.False(piece.hitOtherAsteriods);
    }

    [Fact]
    public void EnemiesComeWithTargets()
    {
        var spawner = FindObjectOfType<EnemySpawner>();
        spawner.spawnRate = 0;
        Run(20);
        var spawned = FindObjectsOfType<EnemyController>();
        Assert.Equal(spawner.spawnRadius, spawned.Last().transform.position.magnitude, 3);
        // Within 20 frames the spawner must have made both enemy types, the last one at
        // spawnRadius. Chasers must target the ship and the others the planet.
        Assert.Equal(2, spawned.Select(e => e.type).Distinct().Count());
        Assert.All(spawned, e => Assert.Equal(e.type == EnemyType.Chase ? ship : planet.transform, e.target));
    }

    [Fact]
    public void EnemiesChaseSpiralOrFlyOn()
    {
        // The chaser starts level with the ship at z=-4, so it must fly straight along -x for
        // forwardSpeed in one second and face -x.
        var chase = Make(enemies[0], 6, -4);
        var spiral = Make(enemies[1], 0, 8);
        // Spawned with no target, this enemy must keep its starting forward, +z, and move from 5
        // to 6 in one second.
        var lost = Make(enemies[1], 5, 5);
        chase.target = ship;
        spiral.target = planet.transform;
        Run(60);
        Assert.Equal(6 - chase.forwardSpeed, chase.transform.position.x, 2);
        Assert.Equal(-1, chase.transform.forward.x, 3);
        Assert.True(spiral.transform.position.x > 3 && spiral.transform.position.magnitude < 7.5f);
        Assert.Equal(6, lost.transform.position.z, 3);
    }

    [Fact]
    public void PlanetTakesHitsButShips()
    {
        // The ship is placed overlapping the planet (1.5 apart, radii 1.5 and 0.5). The test
        // expects the planet to go from 10 to 8, one hit point each from the small rock and the
        // enemy, and none from the ship.
        ship.position = new Vector3(0, 0, -1.5f);
        var rock = Make(asteroid.spawnOnDeath[0], 3, 0);
        var enemy = Make(enemies[0], -3, 0);
        rock.SetVelocity(4, new Vector3(-1, 0, 0));
        enemy.target = planet.transform;
        Run(240);
        Assert.Equal(8, planet.hitPoints);
        Assert.False(rock || enemy);
    }

    [Fact]
    public void DeathExplodesAndPlanetLossEnds()
    {
        bool called = false;
        planet.OnDeath += () => called = true;
        // Zero hit points must kill the planet on the next frame: OnDeath fires, the planet is
        // gone and an explosion appears at the origin at scale 3, the planet's diameter.
        planet.hitPoints = 0;
        Run(1);
        var explosion = FindObjectOfType<SpriteController>();
        Assert.True(called && !planet);
        Assert.Equal((new Vector3(), new Vector3(3, 3, 3)), (explosion.transform.position, explosion.transform.localScale));
        Run(7);
        // At 12 sprites a second each sprite lasts 1/12 s, five frames, so after seven more frames
        // the second sprite shows.
        Assert.Same(explosion.sprites[1], explosion.GetComponent<SpriteRenderer>().sprite);
        Destroy(ship.gameObject);
        // With no planet and no ship, after two seconds the explosion must be gone and the end
        // screen shown.
        Run(120);
        Assert.False(explosion || FindObjectOfType<PlayerController>());
        Assert.True(game.endScreenUI.isActiveAndEnabled);
        game.RunScene();
        // RunScene must reload the scene, so the old GameManager compares equal to null and a new
        // one must be looked up to quit.
        Assert.False(game);
        FindObjectOfType<GameManager>().QuitGame();
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void LostShipCostsLife()
    {
        // A chaser two units from the ship, run until the ship is gone or 120 frames pass.
        var enemy = Make(enemies[0], 0, -2);
        enemy.target = ship;
        Run(120, () => !ship);
        Destroy(enemy.gameObject);
        // The test expects one life lost and no ship 55 frames later, then a new ship within the
        // next 10 frames, followed by the camera.
        Run(55);
        Assert.True(game.lives == 2 && !FindObjectOfType<PlayerController>());
        Run(10);
        var next = FindObjectOfType<PlayerController>().transform;
        Assert.Equal(next, FindObjectOfType<CameraController>().secondaryTarget);
        // With one life left, losing this ship must end the game and bring up the end screen.
        game.lives = 1;
        Destroy(next.gameObject);
        Run(120);
        Assert.True(game.endScreenUI.isActiveAndEnabled && !FindObjectOfType<PlayerController>());
    }

    [Fact]
    public void CameraFollows()
    {
        var cam = FindObjectOfType<CameraController>().transform;
        ship.position = new Vector3(10, 0, 0);
        Run(150);
        // With the ship at x=10 the camera must settle at x=8, not on the ship, and keep its
        // height of 20. Once the last ship is gone it must return to x=0 above the planet.
        Assert.Equal(8, cam.position.x, 2);
        Assert.Equal(20, cam.position.y);
        game.lives = 1;
        Destroy(ship.gameObject);
        Run(150);
        Assert.Equal(0, cam.position.x, 2);
    }

    [Fact]
    public void GizmosDraw()
    {
        Make(asteroid, 0, 8).SetVelocity(1, new Vector3(1, 0, 0));
        Engine.DrawGizmos();
        Assert.Contains($"ray (0.00, 0.00, 8.00) (5.00, 0.00, 0.00) {Color.red}", Gizmos.drawn);
        // An asteroid at (0,0,8) moving at 1 along x must draw a red ray of (5,0,0) from its
        // position. The test also expects exactly 196 line entries and 2 spheres among the drawn
        // shapes.
        Assert.Equal(new[] { 196, 2 }, new[] { "line", "sphere" }.Select(shape => Gizmos.drawn.Count(d => d.StartsWith(shape))));
    }
}
