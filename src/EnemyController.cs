/*
 * Moves an enemy each frame according to its EnemyType. Chase heads straight at the target at
 * forwardSpeed. SpiralMove adds a sideways speed perpendicular to the target direction, so the
 * enemy circles inward. Touching a Planet zeroes its Health, which then destroys it.
 */
using UnityEngine;

public enum EnemyType
{
    Chase,
    SpiralMove
}

public class EnemyController : MonoBehaviour
{
    public EnemyType type;
    public Transform target;
    public float forwardSpeed = 0.75f;
    public float sideSpeed = 4;

    private Health health;

    private void OnEnable()
    {
        health = GetComponent<Health>();
    }

    private void Update()
    {
        switch(type)
        {
            case EnemyType.Chase:
                Chase();
                break;
            case EnemyType.SpiralMove:
                SpiralMove();
                break;
        }
    }

    void Chase()
    {
        if (target)
        {
            Vector3 targetDir = (target.position - transform.position).normalized;
            transform.position += targetDir * forwardSpeed * Time.deltaTime;

            transform.rotation = Quaternion.LookRotation(targetDir.normalized, Vector3.up);
        }
    }

    void SpiralMove()
    {
        if (target)
        {
            Vector3 targetDir = (target.position - transform.position).normalized;
            // Crossing with up gives a horizontal perpendicular. With the defaults 0.75 and 4,
            // motion is mostly sideways, so the orbit tightens slowly.
            Vector3 ortho = Vector3.Cross(targetDir, Vector3.up).normalized;

            Vector3 dir = targetDir * forwardSpeed + ortho * sideSpeed;
            transform.position += dir * Time.deltaTime;

            // The enemy faces along its actual combined movement, not toward the target.
            transform.rotation = Quaternion.LookRotation(dir.normalized, Vector3.up);
        }
        else
        {
            // With no target, a spiral enemy drifts forward at one unit per second, while a Chase
            // enemy stays still.
            transform.position += transform.forward * Time.deltaTime;
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.GetComponent<Planet>())
        {
            health.hitPoints = 0;
        }
    }
}
