/*
 * Moves forward each frame and destroys itself after lifeTime seconds, on entering a Planet's
 * trigger, or after removing one hit point from a Health it enters.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float speed = 5f;
    public float lifeTime = 10f;
    public float timer;

    private void OnEnter()
    {
        timer = 0;
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer > lifeTime)
        {
            Kill();
        }

        // The world-space forward is added to localPosition, which equals the world position only
        // while the bullet has no parent.
        transform.localPosition += transform.forward * speed * Time.deltaTime;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Planet>())
        {
            Kill();
        }
        else if (other.GetComponent<Health>())
        {
            other.GetComponent<Health>().hitPoints--;
            Kill();
        }
    }

    public void Kill()
    {
        Destroy(gameObject);
    }
}
