/*
 * Drives an asteroid's rigidbody: it gets a random spin on enable, is launched by SetVelocity and
 * bounces off other asteroids, losing a hit point per bounce while hitOtherAsteriods is set.
 * Touching a Planet zeroes its Health. When Health reports death, each prefab in spawnOnDeath is
 * launched outward at 90% of the stored speed with asteroid damage off.
 */
using UnityEngine;


public class AsteroidController : MonoBehaviour
{
    public bool hitOtherAsteriods = true;
    public AsteroidController[] spawnOnDeath;

    private Rigidbody rb;
    /// <summary>
    /// A one-element buffer makes GetContacts fetch only the first contact, without allocating on
    /// every collision.
    /// </summary>
    private ContactPoint[] contactPoints;
    private Health health;
    private float speed;


    private void OnEnable()
    {
        rb = GetComponent<Rigidbody>();
        health = GetComponent<Health>();
        contactPoints = new ContactPoint[1];
        health.OnDeath += OnDeath;
        rb.angularVelocity = new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f), Random.Range(-2f, 2f));
    }

    private void OnDisable()
    {
        health.OnDeath -= OnDeath;
    }

    private void Update()
    {
    }

    public void SetVelocity(float speed, Vector3 direction)
    {
        // Stored so bounces and fragments can reuse the launch magnitude; an impulse adds to the
        // current velocity rather than replacing it.
        this.speed = speed;
        rb.AddForce(direction * speed, ForceMode.Impulse);
    }

    public void Damage(int amount)
    {
        health.hitPoints -= amount;
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.GetComponent<AsteroidController>())
        {
            if (other.GetContacts(contactPoints) > 0)
            {
                Vector3 hit = contactPoints[0].point;
                // Points from the contact point to this asteroid's centre, so the push is away
                // from the asteroid it hit.
                Vector3 dir = (transform.position - hit).normalized;
                SetVelocity(speed, dir);
                if (hitOtherAsteriods)
                {
                    health.hitPoints--;
                }
            }
        }
        else if (other.gameObject.GetComponent<Planet>())
        {
            health.hitPoints = 0;
        }
    }

    private void OnDeath()
    {
        for (int i = 0; i < spawnOnDeath.Length; i++)
        {
            if (spawnOnDeath[i] != null)
            {
                Vector2 randomDir = Random.insideUnitCircle;
                // The fragment's offset is up to one unit on the XZ plane, and it flies out along
                // that same offset.
                Vector3 asDir = new Vector3(randomDir.x, 0, randomDir.y) ;
                AsteroidController spawning = Instantiate(spawnOnDeath[i], transform.position + asDir, Quaternion.identity);
                spawning.SetVelocity(speed * 0.9f, asDir.normalized);
                spawning.hitOtherAsteriods = false;
            }
        }
    }

    private void OnDrawGizmos()
    {
        if (rb)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawRay(transform.position, rb.velocity.normalized * 5);
        }
    }
}
