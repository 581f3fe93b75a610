/*
 * Every collision with anything except the player costs the planet one hit point, and Health
 * destroys it at zero.
 */
using UnityEngine;

public class Planet : MonoBehaviour
{
    private Health health;

    private void OnEnable()
    {
        health = GetComponent<Health>();
    }

    private void OnCollisionEnter(Collision other)
    {
        if (!other.gameObject.GetComponent<PlayerController>())
        {
            health.hitPoints--;
        }
    }
}
