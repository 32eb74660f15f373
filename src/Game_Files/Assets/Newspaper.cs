using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// One newspaper instance. It picks a side at random, shows one page at a time, and hands out text
/// lines without repeats.
/// </summary>
public class Newspaper : MonoBehaviour
{
    //Parent Class for each newspaper prefab.
    //Handles selecting and flipping between pages

    public List<Page> pages = new List<Page>();
    /// <summary>
    /// Indices already returned by PickRandomDialogueLine. This list is shared by every call on
    /// this paper, whichever array is passed.
    /// </summary>
    public List<int> ints = new List<int>();

    public Button prevButton, nextButton;
    public int currentPageIndex;

    [SerializeField] private int alignmentNum;
    public string paperAlignment;

    private void Start() 
    {
        // OnEnable runs before Start, when the pages list has not been filled yet. Toggling the
        // object off and on runs SetPageProperties again after AddPages.
        SetPaperAlignment();
        AddPages();
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    private void OnEnable()
    {
        SetPageProperties();
    }

    void SetPaperAlignment()
    {
        //randomly assign paper alignment
        alignmentNum = Random.Range(0, 2);
        switch(alignmentNum){
            case 0:
                paperAlignment = "gov";
                break;
            case 1:
                paperAlignment = "reb";
                break;
        }
        
    }

    //Adds each page in this preab to the pages (List<Page>) to be accessed by index
    void AddPages()
    {
        // Only direct children are checked. Pages nested deeper are not added.
        foreach (Transform child in gameObject.transform)
        {
            if (child.GetComponent<Page>() != null)
            {
                pages.Add(child.GetComponent<Page>());
            }
        }
    }

    //Set Initial active page, and deactive all others
    void SetPageProperties()
    {
        // Every re-enable returns to the first page and hides the rest.
        currentPageIndex = 0;
        foreach (Page page in pages)
        {
            if (pages.IndexOf(page) == 0)
            {
                page.gameObject.SetActive(true);
            }
            else
            {
                page.gameObject.SetActive(false);
            }
        }
    }

    public void NextPage()
    {
        // Does nothing on the last page. The new page is shown before the old one is hidden.
        if (currentPageIndex < pages.Count - 1)
        {
            currentPageIndex++;
            pages[currentPageIndex].gameObject.SetActive(true);
            pages[currentPageIndex - 1].gameObject.SetActive(false);
        }
        
    }

    public void PrevPage()
    {
        // Does nothing on the first page.
        if (currentPageIndex > 0)
        {
            currentPageIndex--;
            pages[currentPageIndex].gameObject.SetActive(true);
            pages[currentPageIndex + 1].gameObject.SetActive(false);
        }
        
    }

    //random numbers generator to randomise the content shown on each page
    public string PickRandomDialogueLine(string[] textLines, int randomNum)
    {
        //If the randomNum has not been selected before, add it to the ints list, and return the textLine with that index
        if(!(ints.Contains(randomNum))){
            // randomNum must be a valid index into textLines. Each index is returned at most once
            // per paper, across all arrays.
            ints.Add(randomNum);
            return textLines[randomNum];
        }
        //Otherwise, chose a new number, and try again
        if(ints.Contains(randomNum)){
            Debug.Log("Contains number");
            int newNum = Random.Range(0, textLines.Length);
            return PickRandomDialogueLine(textLines, newNum);
        }
        return "";
    }

}
