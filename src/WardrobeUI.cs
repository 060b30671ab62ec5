using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wardrobe screen that lists every cloth, one list panel per clothing type: owned ones with their
/// attributes, locked ones with the lock panel.
/// </summary>
public class WardrobeUI : MonoBehaviour
{
    [Header("ClothList")]
    public List<GameObject> clothListPanels;
    public Transform clothListParent;
    public GameObject listItemObj;

    void Awake()
    {
        foreach (var l in Modules.poolClothes.GetComponent<CreatPoolClothes>().listClothLoad)
        {
            // Panel index i matches listClothLoad index i and the tab index.
            Transform listPanel = Instantiate(clothListParent, clothListParent.parent);
            listPanel.name = l.listTypeString + "List";
            Transform grid = listPanel.Find("Grid");
            foreach (var c in l.listCloth)
            {
                GameObject obj = Instantiate(listItemObj, grid);
                obj.GetComponent<ClothesItemUI>().GetStart(l.listTypeString, c.GetComponent<ClothesItem>());
                obj.SetActive(true);
            }
            grid.GetComponent<UIGrid>().Reposition();
            clothListPanels.Add(listPanel.gameObject);
            listPanel.gameObject.SetActive(false);
        }
        TabButtonClick("0");
    }

    public void TabButtonClick(string _tag)
    {
        Modules.currentClothTypeTag = int.Parse(_tag);
        for (int i = 0; i < clothListPanels.Count; i++)
        {
            clothListPanels[i].SetActive(i == Modules.currentClothTypeTag);
        }
    }
}
