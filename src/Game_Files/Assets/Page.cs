/*
 * Puts one headline on a newspaper page: at Start it takes the text on its own object and the
 * Newspaper on its parent, picks govLines when the paper's alignment is "gov" and rebLines
 * otherwise, and hands Newspaper.PickRandomDialogueLine a random index from 0 to the list's length
 * minus 1.
 */
using UnityEngine;
using TMPro;

public class Page : MonoBehaviour
{
    //One page of a newspaper prefab. Shows a random line of its paper's alignment

    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private Newspaper newspaper;

    [SerializeField] private string[] govLines = {
        "Glory to Ashina: record harvest feeds the nation",
        "Our army stands strong at the divine wall",
        "The leaders of Ashina work tirelessly for every family",
        "Foreign lies fail to reach our great nation",
        "New factories bring work to every city"
    };

    [SerializeField] private string[] rebLines = {
        "The divine wall keeps the truth out",
        "Families vanish while the government stays silent",
        "The harvest records are lies: the people go hungry",
        "The resistance grows: freedom is near",
        "Foreign nations offer aid, Ashina refuses"
    };

    private void Start()
    {
        // Start overwrites both inspector fields, so the page's object must be a direct child of a
        // Newspaper's object.
        text = GetComponent<TextMeshProUGUI>();
        newspaper = transform.parent.GetComponent<Newspaper>();

        string[] lines = newspaper.paperAlignment == "gov" ? govLines : rebLines;
        text.text = newspaper.PickRandomDialogueLine(lines, Random.Range(0, lines.Length));
    }
}
