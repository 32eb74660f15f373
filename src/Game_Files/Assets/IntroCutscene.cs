/*
 * Plays the opening cutscene. Start finds the label, the audio source and the fade group and
 * starts DisplayText, which types ten lines of dialogue with 3-second pauses, then fades to black
 * and loads build index 2. Update checks every frame for the Home key and loads index 2 at once,
 * which skips both the remaining text and the fade.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroCutscene : MonoBehaviour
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
        // Alpha 0 shows the text at once; the fade group is used only at the end to cover the
        // screen.
        screenFade.alpha = 0;

        StartCoroutine(this.DisplayText());
    }

    private void Update() 
    {
        // Loading directly here bypasses FadeAndLoad; the running coroutines stop when this object
        // is unloaded with the scene.
        if(Input.GetKeyDown(KeyCode.Home)){
            SceneManager.LoadScene(2); //skip cutscene
        }
    }

    private IEnumerator DisplayText()
    {
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("*Knock Knock Knock*"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("You open the door"));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("A man in government uniform stands before you"));
        yield return new WaitForSeconds(3);
        // The escaped quotes and the trailing space are typed like any other character, each
        // taking 0.1 seconds and playing the sound.
        yield return StartCoroutine(this.DisplaySentence("\"Glory to Ashina\" "));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("\"Due to unfortunate circumstances, your boss is no longer able to work\" "));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("\"You are expected to take his place starting tomorrow\" "));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("\"You and your family will be relocated to a closer location immediately\" "));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("\"It is for the best that you do not try to contact your boss at this time\" "));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("\"Congratulatons on your promotion\" "));
        yield return new WaitForSeconds(3);
        yield return StartCoroutine(this.DisplaySentence("\"Do Ashina proud\" "));
        yield return new WaitForSeconds(3);
        StartCoroutine(this.FadeAndLoad());
    }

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

    /// <summary>
    /// Unlike the ending scenes, this does not destroy StatTracker before it loads index 2.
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

        SceneManager.LoadScene(2); //Start game
    }
}
