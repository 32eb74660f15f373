using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// Main menu. It can go straight to the game, play the intro with a fade, or quit.
/// </summary>
public class MainMenuSceneManager : MonoBehaviour
{
    [SerializeField] private CanvasGroup screenFade;
    // Start is called before the first frame update
    void Start()
    {
        screenFade = GameObject.Find("ScreenFade").GetComponent<CanvasGroup>();
        // Starts transparent so the menu is visible. FadeAndLoad raises it to black.
        screenFade.alpha = 0;
    }

    public void PlayGame()
    {
        // Index 2 bypasses the intro scene at index 1 and loads without a fade.
        SceneManager.LoadScene(2); //skip intro if play button. Press Home in intro cutscene to skip during game play
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void LoadInitialCutScene()
    {
        StartCoroutine(this.FadeAndLoad());
    }

    /// <summary>
    /// Fades to black over 1 second, snaps alpha to 1, then loads the intro at index 1.
    /// </summary>
    private IEnumerator FadeAndLoad()
    {
        float timePassed = 0f;

        while (timePassed < 1f)
        {
            timePassed += Time.deltaTime;
            screenFade.alpha = Mathf.Lerp(0f, 1f, timePassed / 1f); 

            yield return null;
        }

        screenFade.alpha = 1f; 

        SceneManager.LoadScene(1);
    }
}
