/*
 * Drives the dressing room. CallStart builds one list panel per clothing type, holding only owned
 * clothes, shows the character and sets the buttons for free dressing or for a journey. The type
 * tabs open a list. SetSuitClick saves the worn outfit to PlayerPrefs and plays a particle effect
 * for three seconds. HideFreeDressingPanel destroys the lists so the next CallStart rebuilds them
 * with current ownership.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FreeDressingUI : MonoBehaviour
{
    /// <summary>
    /// True for free dressing, where the outfit can be saved as a set. False when dressing for a
    /// journey, where GetDressBtn starts the contest.
    /// </summary>
    public bool isFreeDressing;
    public ParticleSystem suitParticle;

    [Header("UI")]
    public GameObject mainPanel;
    public GameObject freeDressingPanel;
    public GameObject tipsPanel;
    public GameObject setSavedPanel;
    public GameObject GetDressBtn;
    public GameObject SetSuitBtn;
    public GameObject NoSetSuitBtn;

    public Animator setSavedAnim;

    [Header("Cloth Item")]
    public GameObject clothTabObj;
    public Transform clothListParent;
    public GameObject listItemObj;
    public List<GameObject> clothListPanels;

    [Header("Audio")]
    public AudioClip getGressClip;

    public AudioClip setSuitClip;

    CreatPoolClothes clothesPool;
    PlayerController player;

    void Awake()
    {
        clothesPool = Modules.poolClothes.GetComponent<CreatPoolClothes>();
        player = Modules.runPlayer.GetComponent<PlayerController>();
    }

    public void CallStart(bool _isFree)
    {
        // ShowList appends panels to clothListPanels, so HideFreeDressingPanel must have emptied
        // the list before this call. Otherwise the tab indexes point at the older panels.
        ShowList();

        player.ShowDressCharacter();

        isFreeDressing = _isFree;

        if(isFreeDressing)
        {
            // NoSetSuitBtn is shown in place of SetSuitBtn until ShowSuitBtn swaps them.
            NoSetSuitBtn.SetActive(true);
            GetDressBtn.SetActive(false);
            SetSuitBtn.SetActive(false);
        }
        else
        {
            GetDressBtn.SetActive(true);
            SetSuitBtn.SetActive(false);
            NoSetSuitBtn.SetActive(false);
        }
    }

    void ShowList()
    {
        foreach (var l in clothesPool.listClothLoad)
        {
            // List panels are created under this panel, one per type in listClothLoad order, so
            // tab index i opens type i.
            Transform listPanel = Instantiate(clothListParent, transform);
            listPanel.name = l.listTypeString + "List";
            Transform grid = listPanel.Find("Grid");
            UIGrid uIGrid = grid.GetComponent<UIGrid>();
            // i numbers the owned clothes of this type from 1. If a type has five clothes and the
            // 2nd and 5th are owned, they get 1 and 2.
            int i = 0;
            foreach (var c in l.listCloth)
            {
                if (PlayerPrefs.GetInt(l.listTypeString + "_" + c.GetComponent<ClothesItem>().clothName, 0) == 1)
                {
                    i++;
                    GameObject obj = Instantiate(listItemObj, grid).gameObject;
                    obj.SetActive(true);

                    // Besides the display number, the item gets the type's index in listClothLoad
                    // and the cloth's index within that type.
                    obj.GetComponent<FreeDressingClothItemUI>().GetStart(c.GetComponent<ClothesItem>(), i, clothesPool.listClothLoad.IndexOf(l), l.listCloth.IndexOf(c));
                }
            }
            uIGrid.Reposition();
            clothListPanels.Add(listPanel.gameObject);
            listPanel.gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        // Each activation starts on the type tabs with every list hidden.
        BackClothTypeList();
    }

    public void BackClothTypeList()
    {
        foreach (var y in clothListPanels)
        {
            y.SetActive(false);
        }

        clothTabObj.SetActive(true);
    }

    public void TabButtonClick(string _tag)
    {
        // A number outside the list range hides every list and leaves the tabs hidden too.
        int currentType = int.Parse(_tag);
        clothTabObj.SetActive(false);
        for (int i = 0; i < clothListPanels.Count; i++)
        {
            if (i == currentType)
            {
                clothListPanels[i].SetActive(true);
            }
            else
            {
                clothListPanels[i].SetActive(false);
            }
        }
    }

    public void HideFreeDressingPanel()
    {
        // Panels are destroyed at once rather than at the end of the frame. The list is then
        // emptied so the next CallStart starts from nothing.
        for (int i = clothListPanels.Count - 1; i >= 0; i--)
        {
            DestroyImmediate(clothListPanels[i]);
        }
        clothListPanels.Clear();
        player.HideCharacter();

        mainPanel.SetActive(true);
        freeDressingPanel.SetActive(false);
    }

    /// <summary>
    /// Saves the current outfit as the set: one "Suit_&lt;type&gt;" key per worn type, the worn
    /// type names as a comma-ended list (for example "Tops,Shoes,"), and the SetSuit flag.
    /// </summary>
    public void SetSuitClick()
    {
        AudioManager.main.PlaySound(setSuitClip);
        var dressNow = player.dressNow;
        string dressClothType = string.Empty;
        foreach (ClothesType type in dressNow.Keys)
        {
            dressClothType = dressClothType + type.ToString() + ",";
            PlayerPrefs.SetInt("Suit_" + type.ToString(), dressNow[type]);
        }
        PlayerPrefs.SetString("DressClothType", dressClothType);
        PlayerPrefs.SetInt("SetSuit", 1);

        setSavedAnim.SetTrigger("Show");

        // Turning the particle object off and back on restarts the effect even when it is still
        // playing from an earlier save; the earlier save's timer is stopped so it does not hide it.
        suitParticle.gameObject.SetActive(false);
        suitParticle.gameObject.SetActive(true);
        suitParticle.Play();
        // StopAllCoroutines stops every coroutine on this component; HideParticle is the only one
        // started here.
        StopAllCoroutines();
        StartCoroutine(HideParticle());
    }

    IEnumerator HideParticle()
    {
        player.PlaySuitAnim();
        // WaitForSeconds uses scaled time, so a time scale of 0 delays hiding the effect.
        yield return new WaitForSeconds(3);

        suitParticle.gameObject.SetActive(false);

    }

    #region 穿衣走秀
    public void GetDressClick()
    {
        AudioManager.main.PlaySound(getGressClip);
        // Moves on to the contest panel with the current outfit.
        GameSceneUI.main.ShowJourneyVSPanel();
    }
    #endregion

    public void ShowTipsPanel()
    {
        tipsPanel.SetActive(true);
    }

    public void HideTipsPanel()
    {
        tipsPanel.SetActive(false);
    }

    public void ShowSuitBtn()
    {
        // Acts only in free dressing mode; in journey mode the buttons set by CallStart stay as
        // they are.
        if (isFreeDressing)
        {
            NoSetSuitBtn.SetActive(false);
            SetSuitBtn.SetActive(true);
        }

    }
}
