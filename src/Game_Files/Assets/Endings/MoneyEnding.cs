/*
 * Plays the out-of-money ending. Start finds the label, the audio source and the fade group, then
 * starts DisplayText, which types five sentences with 3-second pauses between them. It then fades
 * to black, destroys the StatTracker object and loads build index 0.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MoneyEnding : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip clip;

    [SerializeField] private CanvasGroup screenFade;
    private void Start() 
    {
        audioSource = GetComponent<AudioSource>();
        clip = audioSource.clip;

        text = GameObject.Find("IntroText").GetComponent<TextMeshProUGUI>();

        screenFade = GameObject.Find("ScreenFade").GetComponent<CanvasGroup>();
        // Alpha 0 leaves the scene visible from the first frame; this scene has no fade-in.
        screenFade.alpha = 0;

        StartCoroutine(this.DisplayText());
    }

    private IEnumerator DisplayText()
    {
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("You have run out of money"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("Government employees are expected to be able to support themselves and their families"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("You have been fired"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("You did not process enough papers, and ran out of money"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("And now you are homeless"));
        yield return new WaitForSeconds(3);

        StartCoroutine(this.FadeAndLoad());
    }

    /// <summary>
    /// Each character is added after a 0.1-second wait, so "You have been fired", at 19 characters,
    /// takes about 1.9 seconds; the audio clip restarts on every character.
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
        // Alpha climbs from 0 to 1 over about one second of frame time, so the screen is fully
        // covered before the object is destroyed and the scene changes.
        float timePassed = 0f;

        while (timePassed < 1f)
        {
            timePassed += Time.deltaTime;
            screenFade.alpha = Mathf.Lerp(0f, 1f, timePassed / 1f); 

            yield return null;
        }

        screenFade.alpha = 1f; 

        Destroy(GameObject.Find("StatTracker")); //destroy before leaving game scene to prevent duplicate objects

        SceneManager.LoadScene(0);
    }
}
