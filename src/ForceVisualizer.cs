using UnityEngine;
using UnityUtils;

/// <summary>
/// Shows a bubble whose size follows the current force radius.
/// </summary>
public class ForceVisualizer : MonoBehaviour
{
    public bool fadeForceWave { get; private set; }

    public GameObject bubblePrefab;  // Reference to the bubble prefab
    private GameObject bubbleInstance;   // Instance of the bubble

    public float forceMaxRadius = 1.5f;  // Maximum radius of force wave
    public float minScale = 0.2f;  // Minimum scale of the bubble
    public float maxScale = 1.5f;  // Maximum scale of the bubble

    public void VisualizeForce(float radius, Vector2 position)
    {
        // No bubble is created or updated once the game is over.
        if (Singleton<GameManager>.Instance.GameOver)
        {
            return;
        }

        fadeForceWave = false;

        // If the instance isn't created, instantiate the bubble at the given position
        if (bubbleInstance == null)
        {
            // One bubble instance is reused until Fade destroys it.
            bubbleInstance = Instantiate(bubblePrefab, position, Quaternion.identity);
        }

        // Update the bubble's position
        bubbleInstance.transform.position = position;

        // Calculate the scale of the bubble based on the radius of the force wave
        float scale = Mathf.Lerp(minScale, maxScale, radius / forceMaxRadius);
        bubbleInstance.transform.localScale = new Vector3(scale, scale, 1);
    }

    public GameObject GetBubbleInstance()
    {
        return bubbleInstance;
    }

    public void Fade()
    {
        if (bubbleInstance != null)
        {
            // The flag is set only when a bubble existed.
            fadeForceWave = true;
            Destroy(bubbleInstance);
            bubbleInstance = null;
        }
    }
}
