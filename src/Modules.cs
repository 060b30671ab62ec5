using UnityEngine;

/// <summary>
/// What the scenes and panels share: the clothes pool, the player, and the current selection,
/// type tab, stage and mission.
/// </summary>
public static class Modules
{
    public static GameObject poolClothes;
    public static CreatPoolClothes clothesPool;
    public static GameObject runPlayer;

    public static ClothesItem currentSelectCloth;
    public static int currentClothTypeTag;

    public static int currentStage;
    public static Mission currentMission;

    // The points of each ClothFeatureLevel, indexed by the level: C, B, A, S.
    public static int[] AttributeScore = { 1000, 2000, 3000, 4000 };
}
