/*
 * Shows the details of one piece of clothing: its icon, name, introduction, up to two feature
 * badges and a rebuilt list of feature rows with level sprites. ReviewClothInfo fills everything
 * and then asks for the introduction tab. TopTabClick switches between the introduction and
 * attributes tabs and remembers the open one in currentTag. HideClothInfo returns to the wardrobe
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClothInfoDetailsUI : MonoBehaviour
{
    [Header("UI")]
    public GameObject wardrobePanel;
    public GameObject clothInfoPanel;
    public GameObject IntroductionInfo;
    public GameObject AttributesInfo;
    public Transform TabButtonTrans;
    public UI2DSprite iconSprite;
    public UILabel clothName;

    [Header("IntroductionInfo")]
    public UILabel clothIntroductionString;
    public UISprite[] introducBG;
    public UILabel[] introducLbl;

    [Header("AttributesInfo")]
    public GameObject attibuteObj;
    public Transform attibuteParent;

    /// <summary>
    /// Rows created by the last ReviewClothInfo call; they are destroyed and replaced on the next
    /// call, so rows from two clothes never mix.
    /// </summary>
    List<GameObject> attibutes = new List<GameObject>();

    public  HowToGainUI howToGain;

    /// <summary>
    /// Index of the open tab: 0 for introduction, 1 for attributes. It starts at 0.
    /// </summary>
    int currentTag;

    public void HideClothInfo()
    {
        wardrobePanel.SetActive(true);
        clothInfoPanel.SetActive(false);
    }

    public void TopTabClick(string _tag)
    {
        // The tag arrives from the button as text, and a non-numeric tag throws FormatException.
        // Any number other than 0 selects the attributes tab, so "1" and "7" act the same.
        int _value= int.Parse(_tag);
        // Clicking the tab that is already open returns early and leaves the panels and the tab
        // marker as they are.
        if(_value == currentTag)
        {return;}
        if(_value== 0)
        {
            IntroductionInfo.SetActive(true);
            AttributesInfo.SetActive(false);
            // The tab marker sits 50 units left for tab 0 and 50 units right for tab 1.
            TabButtonTrans.localPosition = Vector3.left * 50;
            currentTag = 0;
        }
        else
        {
            IntroductionInfo.SetActive(false);
            AttributesInfo.SetActive(true);
            TabButtonTrans.localPosition = Vector3.right * 50;
            currentTag = 1;
        }
    }
    
    public void ReviewClothInfo(ClothesItem _clothInfo)
    {
        iconSprite.sprite2D = _clothInfo.uiIcon;
        clothName.text = _clothInfo.clothName;
        clothIntroductionString.text = _clothInfo.introduction;

        // Only the first two features get badges. A cloth with three features shows badges for
        // features 0 and 1, while the row list below shows all three.
        if( _clothInfo.attributesList.Count >= 2)
        {
           introducLbl[0].text=  System.Enum.GetName(typeof(ClothesFeatures),  _clothInfo.attributesList[0].clotheFeature);
           introducLbl[1].text=  System.Enum.GetName(typeof(ClothesFeatures),  _clothInfo.attributesList[1].clotheFeature);
           introducBG[0].gameObject.SetActive(true);
           introducBG[1].gameObject.SetActive(true);
           introducLbl[0].gameObject.SetActive(true);
           introducLbl[1].gameObject.SetActive(true);
        }
        else if(_clothInfo.attributesList.Count == 1)
        {
           introducLbl[0].text=  System.Enum.GetName(typeof(ClothesFeatures),  _clothInfo.attributesList[0].clotheFeature);
           introducBG[0].gameObject.SetActive(true);
           introducLbl[0].gameObject.SetActive(true);
           introducLbl[1].gameObject.SetActive(false);
           introducBG[1].gameObject.SetActive(false);
        }
        else
        {
            introducBG[0].gameObject.SetActive(false);
            introducBG[1].gameObject.SetActive(false);
            introducLbl[0].gameObject.SetActive(false);
            introducLbl[1].gameObject.SetActive(false);
        }

        for(int i= 0; i < attibutes.Count; i++)
        {
            // Destroy removes the old rows at the end of the frame, and the list is then replaced
            // rather than cleared.
            Destroy(attibutes[i]);
        }
        attibutes = new List<GameObject>();
        for(int i=0; i<_clothInfo.attributesList.Count;i++)
        {
            GameObject _obj= Instantiate(attibuteObj, attibuteParent);

            _obj.GetComponentInChildren<UILabel>().text = System.Enum.GetName(typeof(ClothesFeatures),
             _clothInfo.attributesList[i].clotheFeature);

            // The level sprite is named after the ClothFeatureLevel enum value, so each level
            // needs a sprite with the same name and the template needs a child called Level.
            _obj.transform.Find("Level").GetComponent<UISprite>().spriteName = 
            System.Enum.GetName(typeof(ClothFeatureLevel),
             _clothInfo.attributesList[i].clotheFeatureLevel)
           ;
            _obj.SetActive(true);

            attibutes.Add(_obj);
        }

        // The grid is enabled and repositioned so the newly created rows are laid out in order.
        attibuteParent.GetComponent<UIGrid>().enabled = true;
        attibuteParent.GetComponent<UIGrid>().Reposition();

        // Returns to the introduction tab. When tab 0 is already current, TopTabClick returns
        // early and the panels keep their state.
        TopTabClick("0");

    }

    public void HowToGain()
    {
        GameSceneUI.main.ShowHowToGainPanel();
    }
}
