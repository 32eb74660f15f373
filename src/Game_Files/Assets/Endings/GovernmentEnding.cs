/*
 * Plays a typed-out death sequence. Start fetches the AudioSource, the IntroText label and the
 * ScreenFade group by name, makes the fade fully clear, and starts DisplayText. DisplayText
 * alternates fixed pauses with DisplaySentence calls, each of which replaces the label's text. It
 * then starts FadeAndLoad, which darkens the screen, destroys the StatTracker object and loads
 * build index 0.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GovernmentEnding : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip clip;

    [SerializeField] private CanvasGroup screenFade;
     /// <summary>
     /// GameObject.Find only returns active objects; if a named object is absent, GetComponent is
     /// called on null and Start throws before any text appears.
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
        // Each sentence waits for the previous one to finish typing and then for its pause; most
        // pauses are 3 seconds, with one 5-second gap and one 1.5-second gap near the end.
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("You walk back home from work"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("You arrive home"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("You open the door"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("You meet the butt end of a rifle, before blacking out"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("..."));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("..."));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("You awake, tied to a chair"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("You are interrogated about the frequent recent permission of rebel sponsored media"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("The government extract the informaton they need to know"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("Before long, you are staring down a cold, black, barrel end of a pistol"));
        yield return new WaitForSeconds(5);
        yield return StartCoroutine(this.DisplaySentence("Whether intentional or not"));
        yield return new WaitForSeconds(1.5f);
        yield return StartCoroutine(this.DisplaySentence("You permitted too many rebel papers"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("You threatened the bubble of existence in which the residents Ashina live in"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("And now, you are dead."));
        yield return new WaitForSeconds(3);

        // This call is not yielded; nothing in DisplayText follows it, so the fade runs on its own
        // until the scene changes.
        StartCoroutine(this.FadeAndLoad());
    }

    /// <summary>
    /// Appends one character every 0.1 seconds and restarts the audio clip on each one; "You arrive
    /// home" is 15 characters and takes about 1.5 seconds.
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

        // GameObject.Find returns a single match by name, so removing this object keeps later
        // lookups of "StatTracker" from hitting a leftover copy.
        Destroy(GameObject.Find("StatTracker")); //destroy before leaving game scene to prevent duplicate objects

        SceneManager.LoadScene(0);
    }
}
