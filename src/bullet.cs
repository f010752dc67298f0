/*
 * Pushes a spawned projectile along its facing every frame and removes it on its first collision,
 * leaving a sound object behind.
 */
using UnityEngine;

public class bullet : MonoBehaviour
{
    public float speed;
    public float damage;
    public Rigidbody2D RB;

    public GameObject deathSound;

    private void Update()
    {
        Destroy(gameObject, 1f);
        // This adds an impulse every frame, so the bullet keeps gaining speed along the right axis
        // that gunShoot aimed.
        RB.AddForce(transform.right.normalized * speed * 30, ForceMode2D.Impulse);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Instantiate(deathSound, transform.position, Quaternion.identity, transform.parent);

        Destroy(gameObject);
    }
}
