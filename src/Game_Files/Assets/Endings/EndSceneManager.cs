/*
 * Shows an end-of-day summary. Start looks up the persistent StatTracker and the scene's labels by
 * name, deducts 25 from moneyVal, then runs FadeIn and DisplayStats at the same time. DisplayStats
 * types the papers processed, the earnings and the remaining money one label after another. It
 * then picks one suspicion line and one rebel line from value bands, and sets gameHasEnded when
 * money is negative, suspicion reaches 10 or rebel progress reaches 50. The play button stays
 * hidden until the typing is done; PlayGame then clears the day's paper counters and either fades
 * into build index 2 or quits, depending on gameHasEnded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class EndSceneManager : MonoBehaviour
{
    [SerializeField] private StatTracking statTracker;
    [SerializeField] private TextMeshProUGUI moneyCount, earnedToday, suspicionLevel, totalPaperCount, rebelProgress;
    
    /// <summary>
    /// Only DisplayStats sets this flag, and PlayGame reads it to choose between loading the next
    /// day and quitting.
    /// </summary>
    [SerializeField] private bool gameHasEnded;

    [SerializeField] private GameObject playButton;

    [SerializeField] private AudioSource audioSource;
    [SerializeField] private CanvasGroup screenFade;

    

    //Start is used to get information from the previous day, that is stored in the StatTracker object that has been set to DontDestroyOnLoad
    //As well as display whether a game ending has occurred
    private void Start()
    {
        //Get references to text elements
        statTracker = GameObject.Find("StatTracker").GetComponent<StatTracking>();
        moneyCount = GameObject.Find("Money").GetComponent<TextMeshProUGUI>();
        earnedToday = GameObject.Find("TotalEarned").GetComponent<TextMeshProUGUI>();
        suspicionLevel = GameObject.Find("SusLevel").GetComponent<TextMeshProUGUI>();
        totalPaperCount = GameObject.Find("TotalPapersProcessed").GetComponent<TextMeshProUGUI>();
        rebelProgress = GameObject.Find("Rebel Status").GetComponent<TextMeshProUGUI>();
        playButton = GameObject.Find("PlayButton");
        audioSource = GetComponent<AudioSource>();
        
        playButton.SetActive(false); //deactivate play button at start. Will be reactivated by coroutine

        //deduct rent for the day
        statTracker.moneyVal -= 25;

        // Alpha starts at 1 so the scene opens fully covered, and FadeIn lowers it to 0 over about
        // one second.
        screenFade = GameObject.Find("ScreenFade").GetComponent<CanvasGroup>();
        screenFade.alpha = 1;
 
        // FadeIn and DisplayStats run as separate coroutines at the same time; the one-second wait
        // at the start of DisplayStats lets the fade finish before the first sentence types.
        StartCoroutine(this.FadeIn());
        
        //Display session statistics, and check if ending conditions have been met
        StartCoroutine(this.DisplayStats());

    } //end of Start

    /// <summary>
    /// Each DisplaySentence call is yielded so the labels fill one after another rather than all at
    /// once.
    /// </summary>
    private IEnumerator DisplayStats()
    {
        yield return new WaitForSeconds(1);
        yield return StartCoroutine(this.DisplaySentence(totalPaperCount, "You Processed " + (statTracker.totalPapersProcessed).ToString() + " papers"));
        // Earnings are shown as totalPapersProcessed times 5, so 6 papers gives $30; this line
        // only displays the figure and does not change moneyVal.
        yield return StartCoroutine(this.DisplaySentence(earnedToday, "You earned $" + (statTracker.totalPapersProcessed * 5).ToString() + " today"));
        yield return StartCoroutine(this.DisplaySentence(moneyCount, "You have $" + (statTracker.moneyVal).ToString() + " After paying for expenses"));

        // moneyVal already has the 25 deduction from Start here, so 30 becomes 5 and play goes on,
        // while 20 becomes -5 and takes this branch.
        if (statTracker.moneyVal < 0){
            yield return StartCoroutine(this.DisplaySentence(suspicionLevel, "You have run out of money. Government employees are required to be able to support themselves financially. You have been fired"));
            gameHasEnded = true;
            yield return new WaitForSeconds(2);
            // Application.Quit has no effect inside the Unity editor, so there execution
            // continues; gameHasEnded is already true, so the bands below and the play button are
            // skipped.
            Application.Quit();
        }
        
        // Both the suspicion check and the rebel check below run, so one sentence is written to
        // each label. Either check can set gameHasEnded, and the play button is still shown
        // afterwards so that PlayGame quits.
        if(gameHasEnded == false){
            //Display text based on end of day suspicion levels
            float suspicionVal = statTracker.suspicion;
            // Bands are tested in order, so an exact 2.5 matches this first branch; a suspicion of
            // 6 falls to the third branch.
            if(suspicionVal <= 2.5f){
                yield return StartCoroutine(this.DisplaySentence(suspicionLevel, "The Government finds your performance satisfactory"));
            }
                else if(suspicionVal >= 2.5f && suspicionVal <= 4.99f){
                    yield return StartCoroutine(DisplaySentence(suspicionLevel, "Your work is now being audited at the end of each day"));
                    
                }
                else if(suspicionVal >= 5f && suspicionVal <= 7.49f){
                    yield return StartCoroutine(DisplaySentence(suspicionLevel, "Government officials are now tracking your movements"));
                    
                }
                else if(suspicionVal >= 7.5f && suspicionVal <= 9.99f){
                    yield return StartCoroutine(DisplaySentence(suspicionLevel, "A member of your family has been arrested, you do not know why"));
                    
                }
                else if(suspicionVal >= 10){
                    yield return StartCoroutine(DisplaySentence(suspicionLevel, "The military police are outside your house when you arrive."));
                    gameHasEnded = true;
                }

            //Display text based on rebel progress levels

            float rebVal = statTracker.rebProg;
            // Rebel bands work the same way: rebProg 25 shows the line about subversive
            // activities, and 50 or more ends the game.
            if(rebVal <= 9){
                yield return StartCoroutine(DisplaySentence(rebelProgress, "On your way home, everything seems normal"));
            }
                else if(rebVal >= 10 && rebVal <= 19.9){
                    yield return StartCoroutine(DisplaySentence(rebelProgress, "On your way home, you notice the symbol of the rebellion on some walls"));
                    
                }
                else if(rebVal >= 20 && rebVal <= 29.9){
                    yield return StartCoroutine(DisplaySentence(rebelProgress, "On your way home, you hear talk of subversive activities"));
                    
                }
                else if(rebVal >= 30 && rebVal <= 39.9){
                    yield return StartCoroutine(DisplaySentence(rebelProgress, "On your way home, you notice a mass protest, with armed police"));
                    
                }
                else if(rebVal >= 40 && rebVal <= 49.9){
                    yield return StartCoroutine(DisplaySentence(rebelProgress, "On your way home, you notice rebel forces fighting the military in the street"));
                    
                }
                else if(rebVal >= 50){
                    yield return StartCoroutine(DisplaySentence(rebelProgress, "The government has fallen"));
                    gameHasEnded = true;
                }

            playButton.SetActive(true);
        } // end of if(!gameHasEnded)
        
    }//end of DisplayStats()

    /// <summary>
    /// Only the per-day paper counters are cleared; moneyVal, suspicion and rebProg carry into the
    /// next day on the persistent StatTracker.
    /// </summary>
    public void PlayGame()
    {
        //reset statTracker for new day
        statTracker.govPapersPassed = 0;
        statTracker.rebPapersPassed = 0;
        statTracker.totalPapersProcessed = 0;

        if(!gameHasEnded){
            StartCoroutine(this.FadeAndLoad());
        }
        else if (gameHasEnded){
            Application.Quit();
        }
    }

    /// <summary>
    /// Types the sentence into textBox one character every 0.075 seconds, so a 20-character
    /// sentence takes about 1.5 seconds; audioSource.Play restarts the clip on every character,
    /// which gives one sound per letter.
    /// </summary>
    private IEnumerator DisplaySentence(TextMeshProUGUI textBox, string sentence)
    {
        textBox.text = "";
        
        foreach (char letter in sentence.ToCharArray())
        {
            textBox.text += letter; 
            audioSource.Play();
            yield return new WaitForSeconds(0.075f);
        }
    }

    /// <summary>
    /// Lerps alpha from 1 to 0 as timePassed runs from 0 to 1 second of frame time; Lerp clamps its
    /// third argument, so the last frame already gives 0.
    /// </summary>
    private IEnumerator FadeIn()
    {
        float timePassed = 0f;

        while (timePassed < 1f)
        {
            timePassed += Time.deltaTime;

            screenFade.alpha = Mathf.Lerp(1f, 0f, timePassed / 1f); 

            yield return null;
        }

        screenFade.alpha = 0f; 
    }

    /// <summary>
    /// The same one-second ramp runs in reverse and covers the screen before build index 2 loads,
    /// the same index the intro cutscene loads to start the game.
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

        SceneManager.LoadScene(2);
    }

}
