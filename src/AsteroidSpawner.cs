/*
 * Each time the timer passes spawnRate while a target exists, places the asteroid prefab on a ring
 * of spawnRadius around the world origin. It launches the asteroid toward a randomly offset point
 * near the target. Gizmos draw the spawn ring and the two target rings.
 */
using UnityEngine;

public class AsteroidSpawner : MonoBehaviour
{
    public AsteroidController spawner;
    public float spawnRate = 1f;
    public float speed = 1;
    public Transform target;
    public float spawnRadius = 10;
    public float targetRadiusMax = 1;
    public float targetRadiusMin = 0.2f;

    private Camera cam;
    private float timer = 0;

    private void Start()
    {
        cam = Camera.main;
        timer = 0;
    }

    private void Update()
    {
        if (!target) return;

        timer += Time.deltaTime;
        if (timer > spawnRate)
        {
            // Normalizing puts the spawn point on the edge of the ring rather than inside it.
            Vector2 pos = Random.insideUnitCircle.normalized * spawnRadius;

            var asteroid = Instantiate(spawner, new Vector3(pos.x, 0, pos.y), Quaternion.identity);
            // The length comes from insideUnitCircle (0 to 1) times a value in [min, max], so it
            // can fall below targetRadiusMin: for example, 0.3 × 0.5 = 0.15.
            Vector2 tDir = Random.insideUnitCircle * Random.Range(targetRadiusMin, targetRadiusMax);
            // The offset is subtracted, so the asteroid heads toward the target minus the offset.
            Vector3 dir = target.position - (asteroid.transform.position + new Vector3(tDir.x, 0, tDir.y));

            asteroid.SetVelocity(speed, dir.normalized);

            timer = 0;
        }
    }

    private void OnDrawGizmos()
    {
        if (!target) return;

        DrawCircleGizmo(spawnRadius, new Vector3(0, 0, 0), 50);
        Gizmos.color = new Color(1, 1, 1, 0.1f);
        DrawCircleGizmo(targetRadiusMax, target.position, 20);
        DrawCircleGizmo(targetRadiusMin, target.position, 20);
    }

    /// <summary>
    /// segments+1 points are drawn so that the last one closes the ring at the 20° start; the first
    /// iteration draws a zero-length line.
    /// </summary>
    void DrawCircleGizmo(float radius, Vector3 center, int segments = 50)
    {
        float x, z;
        float angle = 20f;
        Vector3 start = new();
        for (int i = 0; i < (segments + 1); i++)
        {
            x = Mathf.Sin(Mathf.Deg2Rad * angle) * radius;
            z = Mathf.Cos(Mathf.Deg2Rad * angle) * radius;
            var end = new Vector3(x, 0, z) + center;

            if (i == 0) start = end;
            Gizmos.DrawLine(start, end);
            start = end;
            angle += (360f / segments);
        }
    }
}
