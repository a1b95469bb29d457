/*
 * A projectile that destroys itself when no camera renders it any longer, or when it hits an
 * Enemy-tagged collider.
 */
using UnityEngine;

public class AmmoControl : MonoBehaviour
{
    private Rigidbody2D ammoRigidbody;
    public float speed;
    void Start()
    {
        ammoRigidbody = GetComponent<Rigidbody2D>();
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            // Ten times the bullet's velocity becomes the knockback force the monster receives.
            collision.GetComponent<BasicMonster>().Damage(ammoRigidbody.velocity * 10);
            Destroy(gameObject);
        }
    }
}
