using System.Collections.Generic;
using UnityEngine;

// The names equal the list type strings of CreatPoolClothes, in the order of listClothLoad.
public enum ClothesType { Hair, Tops, Pants, Shoes, Earring }

public enum ClothesFeatures { Lovely, Elegant, Cool, Sexy, Fresh }

// The names are the level sprite names.
public enum ClothFeatureLevel { C, B, A, S }

[System.Serializable]
public class ClothAttribute
{
    public ClothesFeatures clotheFeature;
    public ClothFeatureLevel clotheFeatureLevel;
}

/// <summary>
/// One piece of clothing: its icon, name, price, introduction and styles.
/// </summary>
public class ClothesItem : MonoBehaviour
{
    public Sprite uiIcon;
    public string clothName;
    public int clothPrice;
    public string introduction;
    public List<ClothAttribute> attributesList;
}
