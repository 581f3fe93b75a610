/*
 * Each frame, once hitPoints reach zero or below, calls the OnDeath subscribers, spawns the
 * optional explosion and destroys the object. Other scripts deal damage by changing hitPoints
 * directly.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    public delegate void HealthEvent();
    public HealthEvent OnDeath;
    public int hitPoints = 1;
    public SpriteController explosionSprite;
    public float scale = 1;

    private void Update()
    {
        if (hitPoints <= 0)
        {
            if (OnDeath != null)
            {
                OnDeath();
            }

            if (explosionSprite)
            {
                var explosion = Instantiate(explosionSprite, transform.position, explosionSprite.transform.rotation);
                // Multiplies the prefab's own scale, so a scale of 2 doubles whatever size the
                // explosion prefab has.
                explosion.transform.localScale *= scale;
            }

            Destroy(gameObject);
        }
    }
}
