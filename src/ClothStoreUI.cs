/*
 * Runs the clothing store. On wake it builds one list panel per clothing type, holding only
 * clothes not yet bought, and remembers the first such item as the default. Rows call
 * ReviewClothInfo to show a cloth and become the selection. BuyCloth opens a confirm panel for
 * that cloth, and ConfirmBuy spends coins and records ownership in PlayerPrefs. On enable the
 * store either opens the first tab on the default item or, when showDefault is false, jumps to the
 * type and cloth held in Modules.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClothStoreUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so store rows can reach the store through ClothStoreUI.main.
    /// </summary>
    public static ClothStoreUI main;

   [Header("UI")]
   public GameObject mainPanel;
   [Header("ClothDetail")]
   public UI2DSprite iconSprite;
   public UILabel clothName;
   public UILabel clothIntroductionString;
   public UISprite[] introducBG;
   public UILabel[] introducLbl;
   public GameObject buyButton;

   [Header("ClothList") ]
   public List<GameObject> tabSelecteds;
   public List<GameObject> clothListPanels;
   public Transform clothListParent;
   public GameObject listItemObj;

    [Header("ConfirmPanel") ]
   public GameObject confirmPanel;
   public UI2DSprite iconConfirmSprite;
   public UILabel clothConfirmName;
   public UILabel clothCoinLabel;

   /// <summary>
   /// Chooses what OnEnable shows. It must be set before the object is activated, because OnEnable
   /// runs during activation.
   /// </summary>
   public bool showDefault= true;
    CreatPoolClothes clothesPool;
    /// <summary>
    /// The first unbought row created across all types, or null when every cloth is owned.
    /// </summary>
    GameObject defaultClothItem;

    /// <summary>
    /// The row currently highlighted. Its highlight is turned off when another row is selected, and
    /// its type string forms the PlayerPrefs key when buying.
    /// </summary>
    StoreItemUI selectCloth;

    ClothesItem thisClothInfo;
    int currentType;

    
    void Awake()
    {
        main= this;
        clothesPool = Modules.poolClothes.GetComponent<CreatPoolClothes>();
        
        foreach(var l in clothesPool.listClothLoad)
        {
         // Each type gets a copy of the list template placed beside it, so index i in
         // clothListPanels matches index i in listClothLoad.
         Transform listPanel =  Instantiate(clothListParent, clothListParent.parent);
         listPanel.name= l.listTypeString + "List";
         Transform grid = listPanel.Find("Grid");
         UIGrid uIGrid= grid.GetComponent<UIGrid>();
         foreach(var c in l.listCloth)
         {
            // The ownership key is "<type>_<cloth name>", with 1 meaning bought. Only unbought
            // clothes get a row, and the lists are built once, here.
            if(PlayerPrefs.GetInt( l.listTypeString + "_"+ c.GetComponent<ClothesItem>().clothName, 0) == 0)
            {
                GameObject obj = Instantiate(listItemObj, grid).gameObject;
                var itemUI = obj.GetComponent<StoreItemUI>();
                itemUI.GetStart( l.listTypeString, c.GetComponent<ClothesItem>());
                obj.SetActive(true);

                if(defaultClothItem == null)
                {
                    defaultClothItem= obj;
                }
            }
         }
         uIGrid.Reposition();
         clothListPanels.Add( listPanel.gameObject );
         listPanel.gameObject.SetActive(false);
        }
    }

    private void OnEnable() {
        // With showDefault, the first tab and default item are shown, and passing false hides the
        // buy button. With everything owned there is no default item to show.
        if(showDefault)
        {
            TabButtonClick("0");
            if(defaultClothItem != null)
                ReviewClothInfo(defaultClothItem.GetComponent<StoreItemUI>().thisClothInfo, defaultClothItem.GetComponent<StoreItemUI>(),false);
            return;
        }

        TabButtonClick(Modules.currentClothTypeTag.ToString());
            // The panel's first child is taken as its grid of rows.
            Transform grid =clothListPanels[ Modules.currentClothTypeTag].transform.GetChild(0);
            for(int i= 0; i < grid.childCount; i++)
            {
                StoreItemUI _item = grid.GetChild(i).GetComponent<StoreItemUI>();
                // Names are matched with Contains, so the first row whose label includes the
                // selected name is chosen. If the cloth is already owned it has no row, and
                // nothing is selected.
                if(_item != null && _item.clothName.text.Contains( Modules.currentSelectCloth.clothName))
                {
                    _item.SelectCloth();
                    break;
                }
            }
    }

    public void ReviewClothInfo(ClothesItem _clothInfo, StoreItemUI _selectObj, bool _lock=true)
    {
        // _lock is true for clothes not yet owned, so the buy button shows only for those.
        buyButton.SetActive(_lock);
        if(selectCloth!= null)
        {
            selectCloth.selectedObj.SetActive(false);
        }
        selectCloth = _selectObj;
        selectCloth.selectedObj.SetActive(true);
        // Kept for BuyCloth and ConfirmBuy, which read it without checking, so a row must be
        // reviewed before either runs.
        thisClothInfo= _clothInfo;
        iconSprite.sprite2D = _clothInfo.uiIcon;
        clothName.text = _clothInfo.clothName;
        clothIntroductionString.text = _clothInfo.introduction;
        // The first two attributes get badges; a badge with no attribute behind it is hidden.
        for(int i= 0; i < 2; i++)
        {
            bool hasAttribute = i < _clothInfo.attributesList.Count;
            introducBG[i].gameObject.SetActive(hasAttribute);
            introducLbl[i].gameObject.SetActive(hasAttribute);
            if(hasAttribute)
                introducLbl[i].text=  System.Enum.GetName(typeof(ClothesFeatures),  _clothInfo.attributesList[i].clotheFeature);
        }
    }

    public void TabButtonClick(string _tag)
    {
        // currentType indexes tabSelecteds and clothListPanels together, so clothListPanels needs
        // at least as many entries as tabSelecteds.
        currentType = int.Parse(_tag);
        for(int i=0; i<tabSelecteds.Count;i++)
        {
            if(i == currentType)
            {
                tabSelecteds[i].SetActive(true);
                clothListPanels[i].SetActive(true);
            }
            else
            {
                tabSelecteds[i].SetActive(false);
                clothListPanels[i].SetActive(false);
            }
        }
    }

    public void BuyCloth()
    {
        // Fills the confirm panel from the reviewed cloth; nothing is charged until ConfirmBuy.
        iconConfirmSprite.sprite2D = thisClothInfo.uiIcon;
        clothConfirmName.text = thisClothInfo.clothName;
        clothCoinLabel.text = thisClothInfo.clothPrice.ToString();
        confirmPanel.SetActive(true);
    }

    public void HideClothStorePanel()
    {
        // Hides the store and shows the main panel again, so the next activation runs OnEnable
        // afresh.
        AudioManager.main.PlayMainBackground();
        mainPanel.SetActive(true);
        gameObject.SetActive(false);
    }

    #region 询问弹窗
    public void CancelBuy()
    {
        confirmPanel.SetActive(false);
    }

    /// <summary>
    /// Coins are checked against the price before deducting, and the purchase is saved under the
    /// same key used for the listing: the selected row's type, whichever tab is open.
    /// </summary>
    public void ConfirmBuy()
    {
        // Having exactly the price is enough: 300 coins and a price of 300 leave 0.
        if(GameData.Coins >= thisClothInfo.clothPrice )
        {
            Debug.Log("------ConfirmBuy-----" + selectCloth.listTypeString + "_" + thisClothInfo.clothName);
           GameData.Coins -= thisClothInfo.clothPrice;
           // The row stays in the list after buying; UpdateStatus only hides its price.
           PlayerPrefs.SetInt(selectCloth.listTypeString + "_"+ thisClothInfo.clothName, 1);
           confirmPanel.SetActive(false);
           buyButton.SetActive( false );
           selectCloth.UpdateStatus();
        }
        else
        {
            GameSceneUI.main.ShowNoEnoughPanel();
        }
    }
    #endregion
}
