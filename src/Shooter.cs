/*
 * While the left mouse button is held, fires the bullet prefab from shootPoint whenever at least
 * shootRate seconds have passed since the last shot.
 */
using UnityEngine;

public class Shooter : MonoBehaviour
{
    public GameObject bullet;
    public float shootRate = 0.25f;
    public Transform shootPoint;
    public bool rapidFire = true;

    private float timer;

    private void Update()
    {
        // The timer keeps growing while idle, so the first press after a pause fires at once.
        timer += Time.deltaTime;

        if (Input.GetMouseButton(0))
        {
            if (timer >= shootRate)
            {
                Shoot();
                timer = 0;
            }
        }

        // On release, the timer is primed so that the next press fires immediately instead of
        // waiting out the rest of the interval.
        if (rapidFire)
        {
            if (Input.GetMouseButtonUp(0))
            {
                timer = shootRate;
            }
        }
    }

    void Shoot()
    {
        Instantiate(bullet, shootPoint.position, shootPoint.rotation);
    }

    private void OnDrawGizmos()
    {
        if (shootPoint)
        {
            Gizmos.DrawWireSphere(shootPoint.position, 0.1f);
        }
    }
}
