// The game's start: does Unity's part. It creates each scene's objects by build index, as the scene files
// would, runs frames on the Unity stand-in, and takes typed commands: click NAME, key NAME, wait SECONDS.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    /// <summary>
    /// Seconds that each frame adds to the clock: a wait of 1 second runs 50 frames, and every
    /// command runs at least 2 (0.04 s).
    /// </summary>
    public const float frameLength = 0.02f;
    /// <summary>
    /// Build index of the scene built last, printed at the head of every reply.
    /// </summary>
    public static int scene;
    /// <summary>
    /// Set through Application.quitting; it ends both the input loop in Main and the frame loop in
    /// Run.
    /// </summary>
    public static bool quit;

    public static void Main()
    {
        Console.Write(Start());
        string line;
        while (!quit && (line = Console.ReadLine()) != null) Console.Write(Run(line));
        if (quit) Console.WriteLine("quit");
    }

    // a fresh game in the main menu
    public static string Start()
    {
        // Start runs again for each test, so the objects, kept objects, coroutines, keys and
        // pending load of a former game are dropped first.
        PlayerLoop.Reset();
        quit = false;
        SceneManager.build = Build;
        // Removing before adding keeps a single Quit handler however often Start runs.
        Application.quitting -= Quit;
        Application.quitting += Quit;
        // Scene 0 is built at once, not through LoadScene, which would act only at the end of a
        // frame.
        Build(0);
        return Run("wait 0");
    }

    private static void Quit()
    {
        quit = true;
    }

    // runs one command and at least two frames, so that what it started shows, then tells the scene, its texts
    // and its buttons
    public static string Run(string command)
    {
        // At most two parts, so the name may hold spaces; "wait 0.5" gives wait and 0.5.
        string[] words = command.Trim().Split(' ', 2);
        string name = words.Length > 1 ? words[1] : "";
        float seconds = 0;
        Button button = null;
        if (words[0] == "click")
        {
            // Find sees only active objects, so a hidden or missing object, or one without a
            // Button, gives the message and runs no frame.
            button = GameObject.Find(name)?.GetComponent<Button>();
            if (button == null) return "no button " + name + "\n";
        }
        else if (words[0] == "key" && Enum.TryParse(name, out KeyCode key)) Input.Press(key);
        else if (words[0] != "wait" || !float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            return "commands: click NAME, key NAME, wait SECONDS\n";

        // Frames run are round(seconds / 0.02), but at least 2: wait 0.5 runs 25, while a click or
        // a key runs 2; the loop stops once quit is set.
        for (int frame = 0; frame < Math.Max(2, Math.Round(seconds / frameLength)) && !quit; frame++)
            PlayerLoop.RunFrame(frameLength, () =>
            {
                // The click is the first frame's input, after Start and before Update, and is
                // skipped if its object went inactive by then.
                if (frame == 0 && button != null && button.gameObject.activeInHierarchy) button.Click();
            });

        var output = new StringBuilder("scene " + scene + "\n");
        // Only active objects are listed, so hidden pages and the prefab's texts stay out of the
        // reply.
        foreach (TextMeshProUGUI text in Object.FindObjectsOfType<TextMeshProUGUI>())
            output.Append(text.gameObject.name + ": " + text.text + "\n");
        output.Append("buttons:" + string.Concat(Object.FindObjectsOfType<Button>().Select(b => " " + b.gameObject.name)) + "\n");
        return output.ToString();
    }

    // creates scene i's objects, with what its inspector would set
    private static void Build(int index)
    {
        scene = index;
        New("ScreenFade").AddComponent<CanvasGroup>();
        switch (index)
        {
            case 0:
                // Only scene 0 makes the StatTracker; its Awake hands it to DontDestroyOnLoad, so
                // later scenes keep it and find it by name.
                New("StatTracker").AddComponent<StatTracking>();
                var menu = New("MainMenu").AddComponent<MainMenuSceneManager>();
                AddButton(New("PlayButton"), menu, "PlayGame");
                AddButton(New("IntroButton"), menu, "LoadInitialCutScene");
                AddButton(New("QuitButton"), menu, "QuitGame");
                break;
            case 1:
                New("IntroText").AddComponent<TextMeshProUGUI>();
                AddWithAudio<IntroCutscene>("IntroCutscene");
                break;
            case 2:
                New("Canvas");
                New("NewspaperPos").transform.position = new Vector3 { z = -1 };
                GameObject timer = New("Timer");
                timer.AddComponent<CountdownTimer>().timerText = timer.AddComponent<TextMeshProUGUI>();
                var stack = AddWithAudio<NewspaperStack>("NewspaperStack");
                AddButton(stack.gameObject, stack, "SpawnPaper");

                //the newspaper prefab, kept out of play under an inactive holder
                GameObject holder = New("Prefabs");
                // Deactivated before anything goes under it, so the prefab's behaviours get no
                // Awake, OnEnable or Start, and Find and FindObjectsOfType skip it.
                holder.SetActive(false);
                GameObject paper = New("Newspaper", holder);
                var newspaper = paper.AddComponent<Newspaper>();
                var processing = paper.AddComponent<PaperProcessing>();
                for (int i = 1; i <= 3; i++)
                {
                    GameObject page = New("Page" + i, paper);
                    page.AddComponent<Page>();
                    page.AddComponent<TextMeshProUGUI>();
                }
                // The buttons are children of the paper, so Instantiate copies them and points
                // each target at the copy's own Newspaper or PaperProcessing.
                newspaper.prevButton = AddButton(New("PrevButton", paper), newspaper, "PrevPage");
                newspaper.nextButton = AddButton(New("NextButton", paper), newspaper, "NextPage");
                AddButton(New("PassButton", paper), processing, "PassPaper");
                AddButton(New("RejectButton", paper), processing, "RejectPaper");
                Set(stack, "newspaperPrefab", newspaper);
                break;
            case 3:
                foreach (string text in new[] { "Money", "TotalEarned", "SusLevel", "TotalPapersProcessed", "Rebel Status" })
                    New(text).AddComponent<TextMeshProUGUI>();
                AddButton(New("PlayButton"), AddWithAudio<EndSceneManager>("EndScene"), "PlayGame");
                break;
            // Any index past 3: 4 is the government ending, 5 the rebel ending and every other the
            // money ending.
            default:
                New("IntroText").AddComponent<TextMeshProUGUI>();
                if (index == 4) AddWithAudio<GovernmentEnding>("Ending");
                else if (index == 5) AddWithAudio<RebelEnding>("Ending");
                else AddWithAudio<MoneyEnding>("Ending");
                break;
        }
    }

    private static GameObject New(string name, GameObject parent = null)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent?.transform, false);
        return gameObject;
    }

    private static T AddWithAudio<T>(string name) where T : MonoBehaviour, new()
    {
        GameObject gameObject = New(name);
        // The AudioSource goes on first because AddComponent enables an active behaviour at once,
        // so its Awake and OnEnable can already find it.
        gameObject.AddComponent<AudioSource>();
        return gameObject.AddComponent<T>();
    }

    private static Button AddButton(GameObject gameObject, MonoBehaviour target, string method)
    {
        Button button = gameObject.AddComponent<Button>();
        // Click looks the name up among public methods only, so each named method must be public.
        button.target = target;
        button.method = method;
        return button;
    }

    // a private [SerializeField], as the inspector sets it
    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
