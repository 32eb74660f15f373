/*
 * Spawns one Newspaper prefab onto the canvas when SpawnPaper is called, places it at the
 * NewspaperPos object's position and plays a sound.
 */
using UnityEngine;

public class NewspaperStack : MonoBehaviour
{
    //Instantiates the newspaper prefab when the stack is clicked

    public bool hasPaper;
    [SerializeField] private Newspaper newspaperPrefab;

    [SerializeField] private GameObject paperSpawnPoint;

    [SerializeField] private Transform canvas;

    [SerializeField] private AudioSource audioSource;

    private void Start() 
    {
        paperSpawnPoint = GameObject.Find("NewspaperPos");
        canvas = GameObject.Find("Canvas").GetComponent<Transform>();
        audioSource = GetComponent<AudioSource>();
    }

    public void SpawnPaper()
    {
        // hasPaper is set after spawning and never cleared here, so further calls do nothing until
        // other code resets it.
        if(!hasPaper){
            Newspaper paper = Instantiate(newspaperPrefab, paperSpawnPoint.transform.position, Quaternion.identity);
            // SetParent with false keeps the local values, so the position is set again afterwards
            // to put the paper back at the spawn point.
            paper.transform.SetParent(canvas, false);
            paper.transform.position = paperSpawnPoint.transform.position; //paper appears slightly in foreground
            audioSource.Play();
            hasPaper = true;
        }
        
    }

}
