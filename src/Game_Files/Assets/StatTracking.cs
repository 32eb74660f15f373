using UnityEngine;

public class StatTracking : MonoBehaviour
{
    //Holds the game's stats. Made in the main menu and kept across scene loads (DontDestroyOnLoad)

    public float suspicion;
    /// <summary>
    /// CountdownTimer sends 24 or less to the money ending, so the game starts exactly at that
    /// threshold.
    /// </summary>
    public int moneyVal = 25; //one day's rent
    public float rebProg;
    public int govPapersPassed, rebPapersPassed, totalPapersProcessed;

    private void Awake()
    {
        // Kept across scene loads, so the work day's stats reach the end scene and the endings.
        DontDestroyOnLoad(gameObject);
    }
}
