/*
 * Plays its sprites in order at frameRate a second, then destroys its object. OnEnable resets the
 * timer, so each new copy starts at the first sprite; for example, at 12 a second, three sprites
 * last a quarter second.
 */
using UnityEngine;

public class SpriteController : MonoBehaviour
{
    public Sprite[] sprites;
    public float frameRate = 12;

    private SpriteRenderer spriteRenderer;
    private float timer;

    private void OnEnable()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        timer = 0;
    }

    private void Update()
    {
        int frame = (int)(timer * frameRate);
        if (frame >= sprites.Length)
        {
            Destroy(gameObject);
        }
        else
        {
            spriteRenderer.sprite = sprites[frame];
        }
        timer += Time.deltaTime;
    }
}
