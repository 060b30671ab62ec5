using UnityEngine;

/// <summary>
/// The player's coins, stamina and sound switches, kept in PlayerPrefs.
/// </summary>
public static class GameData
{
    public static string unityRewardAdsString = "rewardedVideo";

    public static int Coins
    {
        get { return PlayerPrefs.GetInt("Coins", 0); }
        set { PlayerPrefs.SetInt("Coins", value); }
    }

    public static int Life
    {
        get { return PlayerPrefs.GetInt("Life", 0); }
        set { PlayerPrefs.SetInt("Life", value); }
    }

    public static bool MusicOn
    {
        get { return PlayerPrefs.GetInt("MusicOn", 1) == 1; }
        set { PlayerPrefs.SetInt("MusicOn", value ? 1 : 0); }
    }

    public static bool SoundOn
    {
        get { return PlayerPrefs.GetInt("SoundOn", 1) == 1; }
        set { PlayerPrefs.SetInt("SoundOn", value ? 1 : 0); }
    }

    /// <summary>
    /// The sprite suffix of a stage grade from 1 to 5.
    /// </summary>
    public static string StageScore(int _grade)
    {
        return new string[] { "D", "C", "B", "A", "S" }[_grade - 1];
    }
}
