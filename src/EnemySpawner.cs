/*
 * On each spawnRate interval, instantiates a random prefab from spawner on the spawnRadius ring.
 * It then assigns a target by type: Chase enemies get the player and SpiralMove enemies get the
 * planet, both found by searching the scene.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public float spawnRadius = 10;
    public float spawnRate = 1f;
    public EnemyController[] spawner;

    private float timer;

    void Start()
    {
        timer = 0;
    }

    void Update()
    {
        timer += Time.deltaTime;

        if (timer > spawnRate)
        {
            // The spawn point is relative to the world origin, while the gizmo ring is drawn
            // around this object's position.
            Vector2 pos = Random.insideUnitCircle.normalized * spawnRadius;
            // The int overload excludes the upper bound, so every index it returns is in range.
            int index = Random.Range(0, spawner.Length);

            var spawned = Instantiate(spawner[index], new Vector3(pos.x, 0, pos.y), Quaternion.identity);
            switch(spawned.type)
            {
                case EnemyType.Chase:
                    // If no player is found, the target stays null.
                    spawned.target = FindObjectOfType<PlayerController>()?.transform;
                    break;
                case EnemyType.SpiralMove:
                    spawned.target = FindObjectOfType<Planet>()?.transform;
                    break;
            }

            timer = 0;
        }
    }

    private void OnDrawGizmos()
    {
        DrawCircleGizmo(spawnRadius, transform.position, 50);
    }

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
