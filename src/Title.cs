/*
 * Handles the title screen buttons: each one disables clicks on the button group and shows the
 * fade panel. After a delay it then loads the gameplay scene or quits.
 */
using PrimeTween;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Title : MonoBehaviour
{
    public CanvasGroup buttonsCanvasGroup;
    public Ibis.UI.TweenPanel fadePanel;
    
    public void StartGame()
    {
        buttonsCanvasGroup.blocksRaycasts = false;
        fadePanel.Show();
        // Loading waits twice the panel's fade time, while quitting waits a single fade time.
        Tween.Delay(fadePanel.fadeTime * 2, () =>
        {
            SceneManager.LoadScene("Gameplay");
        });
    }

    public void QuitGame()
    {
        buttonsCanvasGroup.blocksRaycasts = false;
        fadePanel.Show();
        Tween.Delay(fadePanel.fadeTime, () =>
        {
            Application.Quit();
        });
    }
}
