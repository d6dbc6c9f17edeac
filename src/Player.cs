/*
 * Drives the player bubble: its health sets its visual and collider size, swipes push its
 * Rigidbody2D, and obstacle hits lower its health. Component references are cached in Awake and
 * OnValidate, and physics settings are applied in Start and OnValidate. Every health change goes
 * through SetHealth, which resizes the bubble and starts the death sequence once health reaches
 * zero.
 */
using NaughtyAttributes;
using PrimeTween;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityUtils;

[RequireComponent(typeof(Rigidbody2D))]
public class Player : MonoBehaviour
{
    new Rigidbody2D rigidbody;

    public Transform BubbleTransform;
    CapsuleCollider2D collider;

    [ReadOnly] public float Health = 100;

    public float MaxHealth = 100;
    public float BaseGravity = -1; // negative gravity makes the bubble rise
    public float GravityDamp = 500;

    public float LinearDamp = 5;


    public ForceMode2D SwipeForceMode = ForceMode2D.Impulse;
    public float SwipeForceDamp = 10;

    public float BubbleMaxSize = 2;
    public float BubbleMinSize = 1;


    public float ObstacleDamage = 10;


    [Tag] public string ObstacleTag;

    public bool IsAlive => Health > 0;

    void OnValidate()
    {
        ComponentSetup();
        AttributeSetup();
    }

    void Awake()
    {
        ComponentSetup();
    }

    void Start()
    {
        AttributeSetup();
    }

    void ComponentSetup()
    {
        if (!rigidbody)
        {
            rigidbody = GetComponent<Rigidbody2D>();
        }

        if (!collider)
        {
            collider = GetComponent<CapsuleCollider2D>();
        }

        // SetHealth uses BubbleTransform and the capsule collider, so both must be present before
        // this runs.
        SetHealth(Health);
    }

    void AttributeSetup()
    {
        if (rigidbody)
        {
            // With the defaults, -1 / 500 gives a gravity scale of -0.002, a slow upward drift.
            rigidbody.gravityScale = BaseGravity / GravityDamp;
            rigidbody.linearDamping = LinearDamp;
        }
    }

    public void OnSwipeDirection(Vector3 direction)
    {
        if (IsAlive)
        {
            // Scaling the direction by its own length makes the impulse grow with the square of
            // the swipe length: a swipe of length 2 gives 2·2/10 = 0.4 along it.
            rigidbody.AddForce(direction * direction.magnitude / SwipeForceDamp, SwipeForceMode);
        }
    }

    public void Hurt(float damage)
    {
        SetHealth(Health - damage);
    }

    public void Heal(float damage)
    {
        SetHealth(Health + damage);
    }

    void SetHealth(float health)
    {
        Health = health;
        // Only the upper bound is clamped, so health can go negative; BubbleSize then still gives
        // the minimum size because Mathf.Lerp clamps its factor to 0..1.
        if (Health > MaxHealth)
        {
            Health = MaxHealth;
        }

        BubbleTransform.localScale = BubbleSize;
        collider.size = BubbleSize;

        if (health <= 0)
        {
            Dead();
        }
    }

    /// <summary>
    /// Size follows the health fraction linearly: 50 of 100 health gives Lerp(1, 2, 0.5) = 1.5 on
    /// every axis.
    /// </summary>
    Vector3 BubbleSize => Mathf.Lerp(BubbleMinSize, BubbleMaxSize, Health / MaxHealth) * Vector3.one;

    void Dead()
    {
        // Do it only once
        if (!GameManager.Instance.GameOver)
        {
            Debug.Log("dead");
            GameManager.Instance.EndGame();

            BubbleTransform.gameObject.SetActive(false);

            // A positive scale replaces the small negative one, so the body now falls.
            rigidbody.gravityScale = 1; // it should fall

            // restart the level
            Tween.Delay(2f, () => { SceneManager.LoadScene("Gameplay"); });
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.CompareTag(ObstacleTag))
        {
            Hurt(ObstacleDamage);
        }
    }
}
