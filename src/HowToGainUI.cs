/*
 * Shows where the cloth in Modules.currentSelectCloth comes from: its icon, name, up to two
 * feature badges and a marker that appears while the cloth is not owned. A button leads to the
 * store, opened on that cloth.
 */
using UnityEngine;

public class HowToGainUI : MonoBehaviour
{
    [Header("UI")]
    public UI2DSprite iconSprite;
    public UILabel clothName;
    public GameObject nonoSpriteObj;
    [Header("IntroductionInfo")]
    public UISprite[] introducBG;
    public UILabel[] introducLbl;

    ClothesItem _clothInfo;

    public ClothStoreUI storeUI;

    public void CallStart()
    {
        _clothInfo = Modules.currentSelectCloth;
        // The ownership key is the ClothesType name of Modules.currentClothTypeTag, an underscore
        // and the cloth name. A value of 1 means owned and hides the marker.
        if(PlayerPrefs.GetInt(System.Enum.GetName(typeof(ClothesType), Modules.currentClothTypeTag) + "_" + _clothInfo.clothName, 0 )== 1)
        {
            nonoSpriteObj.SetActive(false);
        }
        else
        {
            nonoSpriteObj.SetActive(true);
        }

        iconSprite.sprite2D= _clothInfo.uiIcon;
        clothName.text= _clothInfo.clothName;
        // A badge with no attribute behind it is hidden.
        for(int i= 0; i < 2; i++)
        {
            bool hasAttribute = i < _clothInfo.attributesList.Count;
            introducBG[i].gameObject.SetActive(hasAttribute);
            introducLbl[i].gameObject.SetActive(hasAttribute);
            if(hasAttribute)
                introducLbl[i].text=  System.Enum.GetName(typeof(ClothesFeatures),  _clothInfo.attributesList[i].clotheFeature);
        }
    }

    public void HideHowToGainPanel()
    {
        GameSceneUI.main.HideHowToGainPanel();
    }

    public void ClothStoreClick()
    {
        gameObject.SetActive(false);
        AudioManager.main.PlayStoreBackground();
        // showDefault is set before activation because the store's OnEnable reads it while being
        // enabled. False makes the store open on the current type and cloth.
        storeUI.showDefault= false;
        storeUI.gameObject.SetActive(true);
    }

    public void StageClick()
    {

    }
}
