// What the tests share: each starts from cleared PlayerPrefs and runs the example's scenes,
// clicking as a user would. They share static state, so they run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    static GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "dressup-tests-prefs.txt"));
    }

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        Advertisement.result = ShowResult.Finished;
        Environment.SetEnvironmentVariable("MIC_WAV", null);
        Environment.SetEnvironmentVariable("SPEAKER_WAV", null);
    }

    // The Load scene until the play button shows, then play: GameScene.
    protected static void Play()
    {
        Scenes.Start();
        Host.Wait(2);
        Click("playBtnObj", "PlayButton");
    }

    protected static void Click(string target, string method, object arg = null)
    {
        Host.Click(target, method, arg?.ToString());
    }

    // The active object of that name, under the active panel of that name when one is given.
    protected static GameObject Get(string name, string panel = null)
    {
        return Host.Active().FirstOrDefault(g => g.name == name && (panel == null || Under(g, panel)));
    }

    static bool Under(GameObject g, string panel)
    {
        for (Transform t = g.transform; t != null; t = t.parent)
            if (t.name == panel) return true;
        return false;
    }

    protected static string Text(string name, string panel = null)
    {
        return Get(name, panel).GetComponent<UILabel>().text;
    }

    protected static string Sprite(string name, string panel = null)
    {
        return Get(name, panel).GetComponent<UISprite>().spriteName;
    }

    // The list row that shows this cloth's name.
    protected static T Row<T>(string clothName)
    {
        return Host.Active().First(g => g.GetComponent<UILabel>()?.text == clothName && g.transform.parent.GetComponent<T>() != null).transform.parent.GetComponent<T>();
    }

    // Dresses the girl on the open dressing panel: the cloth's type tab, then the cloth.
    protected static void Dress(params string[] clothes)
    {
        foreach (string cloth in clothes)
        {
            Click("freeDressingPanel", "TabButtonClick", Modules.clothesPool.listClothLoad.FindIndex(l => l.listCloth.Any(c => c.name == cloth)));
            Click(cloth, "DressingCloth");
        }
    }

    // Stage 1 played in these clothes, until the scoring is over.
    protected static void PlayStage(params string[] clothes)
    {
        Click("stageButton0", "ShowJourneyPlayPanel", 0);
        Click("JourneyPlayPanel", "StartJourneyClick");
        Dress(clothes);
        Click("GetDressBtn", "GetDressClick");
        Host.Wait(12);
    }

    protected static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}
