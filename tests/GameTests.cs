// The game's jobs, through the scenes and frames of the start (example/), each test from a fresh scene 0.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each begins from Game.Start's fresh scene 0;
    /// parallel runs are off because Game and the player loop are static.
    /// </summary>
    public GameTests()
    {
        Game.Start();
    }

    private static StatTracking Stats => GameObject.Find("StatTracker").GetComponent<StatTracking>();

    private static string Text(string name) => GameObject.Find(name).GetComponent<TextMeshProUGUI>().text;

    [Fact]
    public void MainMenuPlaysLoadsTheIntroAndQuits()
    {
        // A load waits for the end of its frame, so the click's own two frames already reply with
        // scene 2.
        Assert.StartsWith("scene 2", Game.Run("click PlayButton"));

        Game.Start();
        Game.Run("click IntroButton");
        // The click's 2 frames plus 25 come to about 0.54 s: still scene 0 with the fade's alpha
        // between 0.3 and 0.7, and by about 1.14 s scene 1.
        Assert.StartsWith("scene 0", Game.Run("wait 0.5"));
        Assert.InRange(GameObject.Find("ScreenFade").GetComponent<CanvasGroup>().alpha, 0.3f, 0.7f);
        Assert.StartsWith("scene 1", Game.Run("wait 0.6"));

        Game.Start();
        Game.Run("click QuitButton");
        Assert.True(Game.quit);
    }

    [Fact]
    public void IntroTypesItsLinesThenLoadsTheWorkDayOrIsSkippedWithHome()
    {
        Game.Run("click IntroButton");
        Game.Run("wait 4.5");
        // StartsWith takes the expected start first, so the typed text must be a start of the
        // 19-character line; a length of at most 18 means it is still being typed.
        Assert.StartsWith(Text("IntroText"), "*Knock Knock Knock*");
        Assert.InRange(Text("IntroText").Length, 1, 18);
        // About 80.5 s in, the intro still shows; 8 s later the work day is loaded.
        Assert.StartsWith("scene 1", Game.Run("wait 76"));
        Assert.StartsWith("scene 2", Game.Run("wait 8"));

        Game.Start();
        Game.Run("click IntroButton");
        Game.Run("wait 2");
        Assert.StartsWith("scene 2", Game.Run("key Home"));
    }

    // fades in, counts down, fades out and routes by the stats
    [Theory]
    [InlineData(10, 25, 50, 4)]
    [InlineData(9, 24, 50, 6)]
    [InlineData(9, 25, 50, 5)]
    [InlineData(9, 25, 49, 3)]
    public void WorkDayTimerRoutesByTheStats(float suspicion, int money, float rebProg, int scene)
    {
        // The rows rank the routes: suspicion 10 gives 4 even with rebProg 50, money 24 gives 6
        // even with rebProg 50, rebProg 50 alone gives 5, and 3 otherwise.
        Game.Run("click PlayButton");
        (Stats.suspicion, Stats.moneyVal, Stats.rebProg) = (suspicion, money, rebProg);
        Game.Run("wait 0.5");
        // About 0.54 s into the day the timer shows 00:04 and the fade-in is about halfway.
        Assert.Equal("00:04", Text("Timer"));
        Assert.InRange(GameObject.Find("ScreenFade").GetComponent<CanvasGroup>().alpha, 0.3f, 0.7f);
        // About 5.54 s in, the day is still on and fading out; by about 6.64 s the stats have
        // picked the scene.
        Assert.StartsWith("scene 2", Game.Run("wait 5"));
        Assert.InRange(GameObject.Find("ScreenFade").GetComponent<CanvasGroup>().alpha, 0.3f, 0.7f);
        Assert.StartsWith("scene " + scene, Game.Run("wait 1.1"));
    }

    [Fact]
    public void StackSpawnsOnePaperAtTheSpawnPoint()
    {
        Game.Run("click PlayButton");
        Game.Run("click NewspaperStack");
        Game.Run("click NewspaperStack");

        // The second click adds no paper while the first is out, and the one copy sits under
        // Canvas at NewspaperPos.
        Newspaper paper = Assert.Single(Object.FindObjectsOfType<Newspaper>());
        Assert.Equal("Newspaper(Clone)", paper.gameObject.name);
        Assert.Same(GameObject.Find("Canvas").transform, paper.transform.parent);
        Assert.Equal(GameObject.Find("NewspaperPos").transform.position, paper.transform.position);
    }

    [Fact]
    public void PaperFlipsWithinItsPagesAndShowsEachLineOnce()
    {
        Game.Run("click PlayButton");
        Game.Run("click NewspaperStack");
        // Only active texts are printed, so Page1 in the reply shows that Prev on the first page
        // keeps it showing.
        Assert.Contains("Page1: ", Game.Run("click PrevButton"));
        Newspaper paper = Object.FindObjectsOfType<Newspaper>().Single();
        Assert.Contains(paper.paperAlignment, new[] { "gov", "reb" });
        Assert.Equal(3, paper.pages.Count);

        Assert.Equal(0, paper.currentPageIndex);
        Game.Run("click NextButton");
        Game.Run("click NextButton");
        // Three Nexts from index 0 stop at the last index, 2.
        Assert.Contains("Page3: ", Game.Run("click NextButton"));
        Assert.Equal(2, paper.currentPageIndex);

        var lines = (string[])typeof(Page).GetField(paper.paperAlignment + "Lines", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(paper.pages[0]);
        string[] shown = paper.pages.Select(page => page.GetComponent<TextMeshProUGUI>().text).ToArray();
        // Subset takes the superset first: every shown line is one of the page's list.
        Assert.Subset(lines.ToHashSet(), shown.ToHashSet());
        Assert.Equal(3, shown.Distinct().Count());
        // The line PickRandomDialogueLine gives for ints[0] must not be among the shown ones.
        Assert.DoesNotContain(paper.PickRandomDialogueLine(lines, paper.ints[0]), shown);
    }

    // spawn, pass, spawn again, reject, with the stats by each paper's own alignment; papers of both alignments
    [Fact]
    public void PassOrRejectChangesTheStatsByAlignmentAndFreesTheStack()
    {
        Game.Run("click PlayButton");
        var seen = new HashSet<string>();
        // Even papers are passed and odd ones rejected; 16 random papers are expected to bring
        // both alignments.
        for (int paper = 0; paper < 16; paper++)
        {
            Game.Run("click NewspaperStack");
            string alignment = Object.FindObjectsOfType<Newspaper>().Single().paperAlignment;
            seen.Add(alignment);
            var before = (Stats.suspicion, Stats.rebProg, Stats.govPapersPassed, Stats.rebPapersPassed, Stats.moneyVal);
            bool pass = paper % 2 == 0;
            Game.Run(pass ? "click PassButton" : "click RejectButton");

            var expected = before;
            expected.moneyVal += 5;
            // Passing a gov paper lowers suspicion by 1 but not below 0; a rejection changes only
            // the money and the count.
            if (pass && alignment == "gov") (expected.suspicion, expected.govPapersPassed) = (System.Math.Max(before.suspicion - 1, 0), before.govPapersPassed + 1);
            if (pass && alignment == "reb") (expected.suspicion, expected.rebProg, expected.rebPapersPassed) = (before.suspicion + 1, before.rebProg + 5, before.rebPapersPassed + 1);
            Assert.Equal(expected, (Stats.suspicion, Stats.rebProg, Stats.govPapersPassed, Stats.rebPapersPassed, Stats.moneyVal));
            Assert.Equal(paper + 1, Stats.totalPapersProcessed);
            Assert.Empty(Object.FindObjectsOfType<Newspaper>());
            Assert.False(GameObject.Find("NewspaperStack").GetComponent<NewspaperStack>().hasPaper);
        }
        Assert.Equal(2, seen.Count);
    }

    [Fact]
    public void EndOfDayDeductsRentTellsTheDayAndStartsTheNext()
    {
        Game.Run("click PlayButton");
        (Stats.moneyVal, Stats.totalPapersProcessed, Stats.govPapersPassed, Stats.rebPapersPassed) = (40, 3, 1, 1);
        // The 7 s run past the day's end, and rent of 25 takes the money from 40 to 15.
        Assert.StartsWith("scene 3", Game.Run("wait 7"));
        Assert.Equal(15, Stats.moneyVal);
        // About 8.5 s in, the play button is not shown yet; after 20 s more it is the only button.
        Assert.DoesNotContain("PlayButton", Game.Run("wait 1.5"));

        Assert.EndsWith("buttons: PlayButton\n", Game.Run("wait 20"));
        Assert.Equal("You Processed 3 papers", Text("TotalPapersProcessed"));
        // Earned is 3 papers at $5 each.
        Assert.Equal("You earned $15 today", Text("TotalEarned"));
        Assert.Equal("You have $15 After paying for expenses", Text("Money"));
        Game.Run("click PlayButton");
        Assert.Equal((0, 0, 0), (Stats.totalPapersProcessed, Stats.govPapersPassed, Stats.rebPapersPassed));
        Assert.StartsWith("scene 2", Game.Run("wait 1.1"));
        Assert.False(Game.quit);
    }

    // the day's summary by tier, and a game that has ended quits
    [Theory]
    [InlineData(2.5f, 9, 25, "satisfactory", "everything seems normal", false)]
    [InlineData(3, 10, 25, "audited", "symbol of the rebellion", false)]
    [InlineData(5, 20, 25, "tracking your movements", "subversive activities", false)]
    [InlineData(7.5f, 30, 25, "arrested", "mass protest", false)]
    [InlineData(9.99f, 40, 25, "arrested", "fighting the military", false)]
    [InlineData(10, 0, 25, "military police", "everything seems normal", true)]
    [InlineData(0, 50, 25, "satisfactory", "government has fallen", true)]
    [InlineData(0, 0, 24, "run out of money", "", true)]
    public void DaySummaryTiers(float suspicion, float rebProg, int money, string suspicionText, string rebelText, bool ended)
    {
        (Stats.suspicion, Stats.rebProg, Stats.moneyVal) = (suspicion, rebProg, money);
        // Loads the summary straight from the menu; the rows show new suspicion wordings at 2.5,
        // 3, 5, 7.5 and 10, rebProg wordings at 9, 10, 20, 30, 40 and 50, and the game ending at
        // suspicion 10, rebProg 50 or money under 25.
        SceneManager.LoadScene(3);
        Game.Run("wait 40");
        Assert.Contains(suspicionText, Text("SusLevel"));
        Assert.Contains(rebelText, Text("Rebel Status"));
        // A game that has not ended is played on, which must not quit.
        if (!Game.quit) Game.Run("click PlayButton");
        Assert.Equal(ended, Game.quit);
    }

    [Theory]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    public void EndingTypesItsEpilogueThenStartsANewGame(int ending)
    {
        Stats.suspicion = 3;
        SceneManager.LoadScene(ending);
        Assert.StartsWith("scene " + ending, Game.Run("wait 4"));
        Assert.StartsWith("You", Text("IntroText"));
        Assert.StartsWith("scene 0", Game.Run("wait 200"));
        // Back in scene 0 there is one StatTracking, with suspicion 0 rather than the 3 set
        // before.
        Assert.Equal(0, Assert.Single(Object.FindObjectsOfType<StatTracking>()).suspicion);
    }
}
