using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

//CountdownTimer reference: https://docs.unity3d.com/ScriptReference/SceneManagement.SceneManager.LoadScene.html

public class CountdownTimer : MonoBehaviour
{
    /// <summary>
    /// The day lasts 5 seconds, and it ends once this reaches 0 or less.
    /// </summary>
    public float totalTime = 5f;
    public TextMeshProUGUI timerText;

    [SerializeField] private CanvasGroup screenFade;

    [SerializeField] private StatTracking statTracker;

    private bool isLoading = false;

    private void Start()
    {
        // The screen starts black and fades in over one second.
        screenFade = GameObject.Find("ScreenFade").GetComponent<CanvasGroup>();
        screenFade.alpha = 1;
 
        statTracker = GameObject.Find("StatTracker").GetComponent<StatTracking>();

        StartCoroutine(this.FadeIn());

    }

    private void Update()
    {
        if(totalTime > 0.0f){
            totalTime-= Time.deltaTime;
        }
        else if(!isLoading){
            // Update keeps running once time is up, so the flag makes FadeAndLoad start only once.
            isLoading = true; //fade and load once
            StartCoroutine(this.FadeAndLoad());
        }

        //update countdown display
        float minutes = Mathf.FloorToInt(totalTime / 60);
        float seconds = Mathf.FloorToInt(totalTime % 60);
        // For example, 4.46 seconds left gives 0 minutes and 4 seconds, shown as "00:04".
        timerText.text = string.Format("{0:00}:{1:00}", minutes, seconds);

    }

    private IEnumerator FadeIn()
    {
        float timePassed = 0f;

        // The fade takes about one second of frame time. The last frame can overshoot, which is
        // why the alpha is set exactly afterwards.
        while (timePassed < 1f)
        {
            timePassed += Time.deltaTime;

            screenFade.alpha = Mathf.Lerp(1f, 0f, timePassed / 1f); 

            yield return null;
        }

        screenFade.alpha = 0f; // Ensure the alpha is exactly 0 at the end
    }

    private IEnumerator FadeAndLoad()
    {
        float timePassed = 0f;

        while (timePassed < 1f)
        {
            timePassed += Time.deltaTime;

            screenFade.alpha = Mathf.Lerp(0f, 1f, timePassed / 1f); 

            yield return null;
        }

        screenFade.alpha = 1f; // Ensure the alpha is exactly 1 at the end

        // The order of these checks is the priority. Suspicion 10 with money 24 still gives scene
        // 4, and money 24 with rebProg 50 gives scene 6.
        if(statTracker.suspicion >= 10){
            SceneManager.LoadScene(4); //Government End gameover, happens first if several conditions are met
        }
        else if(statTracker.moneyVal <= 24){
            SceneManager.LoadScene(6); //Money end gameover
        }
        else if(statTracker.rebProg >= 50){
            SceneManager.LoadScene(5); // Rebel End gameover
        }
        else{
            SceneManager.LoadScene(3); //if no ending has been triggered, continue game
        }
        

    }
}
