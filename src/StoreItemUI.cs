/*
 * One store row. GetStart fills it with a cloth and its type string. SelectCloth hands the cloth
 * to ClothStoreUI along with whether it is still locked. UpdateStatus hides the price once
 * PlayerPrefs records the cloth as bought.
 */
using UnityEngine;

public class StoreItemUI : MonoBehaviour
{
    /// <summary>
    /// Reference to this row, set in Awake and passed to the store as the selected row.
    /// </summary>
    StoreItemUI main;
    public UI2DSprite iconSprite;
    public UILabel clothName;
    public GameObject selectedObj;
    public UILabel coinLbl;
    public ClothesItem thisClothInfo;
    public GameObject priceObj;
    public string listTypeString= string.Empty;

    void Awake()
    {
        main = this;
    }

    public void GetStart(string _listTypeString ,ClothesItem _clothInfo)
    {
        listTypeString= _listTypeString;
        thisClothInfo= _clothInfo;
        iconSprite.sprite2D = _clothInfo.uiIcon;
        clothName.text = _clothInfo.clothName;
        coinLbl.text = _clothInfo.clothPrice.ToString();

        UpdateStatus();
    }

    public void SelectCloth()
    {
        // Locked means not yet bought, which makes the store show the buy button.
        bool lockStatus = PlayerPrefs.GetInt(listTypeString + "_"+ thisClothInfo.clothName, 0) == 0;
        ClothStoreUI.main.ReviewClothInfo(thisClothInfo, main, lockStatus);
    }

    public void UpdateStatus()
    {
        // The price is only hidden here, never shown again.
        if(PlayerPrefs.GetInt(listTypeString + "_"+ thisClothInfo.clothName, 0) == 1)
        {
            priceObj.SetActive(false);
        }
    }
}
