using UnityEngine;

public class PaperProcessing : MonoBehaviour
{
    //On each newspaper prefab, beside Newspaper.
    //Passes or rejects the paper, and changes the stats by the paper's alignment

    [SerializeField] private StatTracking statTracker;
    [SerializeField] private NewspaperStack newspaperStack;
    [SerializeField] private Newspaper newspaper;

    private void Start()
    {
        // Found by name in Start, so a paper spawned into the work day finds that scene's stack
        // and the kept tracker.
        statTracker = GameObject.Find("StatTracker").GetComponent<StatTracking>();
        newspaperStack = GameObject.Find("NewspaperStack").GetComponent<NewspaperStack>();
        newspaper = GetComponent<Newspaper>();
    }

    public void PassPaper()
    {
        // A pass changes the alignment stats only for "gov" or "reb". Any other alignment gets
        // only the common counts.
        if(newspaper.paperAlignment == "gov"){
            statTracker.govPapersPassed += 1;
            // Suspicion never goes below 0 from a pass. For example, 0.5 becomes 0.
            statTracker.suspicion = Mathf.Max(statTracker.suspicion - 1, 0);
        }
        else if(newspaper.paperAlignment == "reb"){
            statTracker.rebPapersPassed += 1;
            statTracker.rebProg += 5;
            statTracker.suspicion += 1; //too many rebel papers passed bring the Government ending
        }
        ProcessPaper();
    }

    public void RejectPaper()
    {
        // Rejecting changes no alignment stat, only the paper count and the money.
        ProcessPaper();
    }

    private void ProcessPaper()
    {
        statTracker.totalPapersProcessed += 1;
        statTracker.moneyVal += 5; //$5 earned for each paper processed
        // Cleared before the paper is destroyed, so the stack can spawn the next one.
        newspaperStack.hasPaper = false; //the next paper can be spawned
        Destroy(gameObject);
    }
}
