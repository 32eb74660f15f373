/*
 * Plays the rebel-victory ending with the same flow as the other ending scenes. Start resolves the
 * text label, the audio source and the fade group by name and starts DisplayText. DisplayText
 * types fourteen sentences, each after a 3-second pause, and finally starts FadeAndLoad, which
 * covers the screen, destroys the StatTracker object and returns to build index 0.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RebelEnding : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip clip;

    [SerializeField] private CanvasGroup screenFade;
     /// <summary>
     /// Only active objects named IntroText and ScreenFade are found; if one is absent, the chained
     /// GetComponent call throws and nothing plays.
     /// </summary>
     private void Start() 
    {
        audioSource = GetComponent<AudioSource>();
        clip = audioSource.clip;

        text = GameObject.Find("IntroText").GetComponent<TextMeshProUGUI>();

        screenFade = GameObject.Find("ScreenFade").GetComponent<CanvasGroup>();
        screenFade.alpha = 0;

        StartCoroutine(this.DisplayText());
    }

    private IEnumerator DisplayText()
    {
        // The run takes fifteen 3-second waits, 45 seconds in all, plus 0.1 seconds for each typed
        // character.
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("You walk back home from work"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("You hear explosions and shouting, in the direction of the divine wall"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("The wall crumbles"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("Thousands of foreign armed forces storm the streets"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("..."));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("..."));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("The Government falls"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("Your family is alive and safe"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("A new government replaces the old"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("They promise truth, freedom, and open borders"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("An end to the bubble in which the residents of Ashina were trapped in"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("And the start of a new, free nation"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("You permitted enough rebel papers, without raising suspicion from the government"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("And now you are free"));
        yield return new WaitForSeconds(3);

        // Started without yield as the last step, so DisplayText ends while the fade keeps running
        // each frame until the scene loads.
        StartCoroutine(this.FadeAndLoad());
    }

    /// <summary>
    /// Clears the label first so each sentence replaces the previous one instead of being appended
    /// to it; "..." takes three 0.1-second steps.
    /// </summary>
    private IEnumerator DisplaySentence(string sentence)
    {
        text.text = "";
        
        foreach (char letter in sentence.ToCharArray())
        {
            text.text += letter; 
            audioSource.Play();
            yield return new WaitForSeconds(0.1f);
        }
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

        screenFade.alpha = 1f; 

        // The object is destroyed after the fade and before index 0 loads, so this run's values on
        // it are gone rather than carried into the next playthrough.
        Destroy(GameObject.Find("StatTracker")); //destroy before leaving game scene to prevent duplicate objects

        SceneManager.LoadScene(0);
    }
}
