using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DropCloth
{
    public ClothesType type;
    public int index;
}

[System.Serializable]
public class Mission
{
    public string missionTitle;
    public int cost;
    public int rewardCoins;
    public List<ClothAttribute> attribute;
    public List<DropCloth> dropCloth;
}

/// <summary>
/// The stages, reached through the static main, set in Awake.
/// </summary>
public class MissionsController : MonoBehaviour
{
    public static MissionsController main;

    public List<Mission> chapterMissions;

    void Awake()
    {
        main = this;
    }
}
