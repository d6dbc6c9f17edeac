/*
 * Pushes any colliding object with the target tag away, using an impulse whose strength comes from
 * GameManager's BubblePower.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityUtils;

public class Push : MonoBehaviour
{
    public float bounceForce;

    [Tag] public string TargetTag;

    private InputHandler IH;

    void Start()
    {
        IH = FindAnyObjectByType<InputHandler>(); 
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag(TargetTag))
        {
            var normal = collision.GetContact(0).normal;

            PushObject(collision.collider, normal);

        }
    }

    private void PushObject(Collider2D c, Vector2 normal)
    {
        var rb = c.GetComponent<Rigidbody2D>();
        if (rb != null)
        {
            // The first contact's normal is reversed, scaled by BubblePower and applied as an
            // instant impulse; objects without a Rigidbody2D are left alone.
            rb.AddForce(normal * GameManager.Instance.BubblePower * -1f, ForceMode2D.Impulse);
        }
    }
    
}
