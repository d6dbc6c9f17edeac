/*
 * Grows a circular force area from the point where the left mouse button was pressed, one wave per
 * press. Update starts a wave on press and widens its radius each frame. It copies that radius
 * into the circle collider and the ForceVisualizer. DisableForceWave resets the wave when the
 * radius peaks or the button is released.
 */
using UnityEngine;

public class InputHandler : MonoBehaviour
{
    float currentRadius;
    private ForceVisualizer fv;
    bool isPressing;

    
    public float growSpeed = 2f;
    public float forceMaxRadius = 1.5f;

    public float force;

    private Vector2 forcePosition = Vector2.zero;

    private CircleCollider2D bubbleCollider;

    void Start()
    {
        fv = GetComponent<ForceVisualizer>();
        bubbleCollider = GetComponent<CircleCollider2D>();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && !isPressing)
        {
            isPressing = true;
            ActivateForceWave();
        }


        if (isPressing == true)
        {
            // Update current attraction radius
            currentRadius = Mathf.Clamp(currentRadius + growSpeed * Time.deltaTime, 0f, forceMaxRadius);

            if (bubbleCollider != null)
            {
                bubbleCollider.radius = currentRadius;
            }

            // update visualizer
            fv.VisualizeForce(currentRadius, forcePosition);

            // the effect after the max radius has reached
            if (currentRadius >= forceMaxRadius)
            {
                // Because isPressing is cleared here, holding the button after the peak does not
                // start a new wave; a fresh press is needed.
                DisableForceWave();
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            DisableForceWave();
        }

    }



    void ActivateForceWave()
    {
        currentRadius = 0f;
        // The world point is taken once at press time, so the wave stays where it began even if
        // the mouse moves.
        forcePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    public void DisableForceWave()
    {
        isPressing = false;
        currentRadius = 0f;
        if (bubbleCollider != null) bubbleCollider.radius = currentRadius;
        fv.Fade();

    }

}
