/*
 * Fills one row of a clothes list from a ClothesItem and shows it as unlocked or locked. GetStart
 * sets the icon, name and up to two feature labels. It then reads a PlayerPrefs flag to pick
 * between the attribute panel and the lock panel, and OnEnable repeats that check each time the
 * row is re-enabled. The two click handlers store the item in Modules.currentSelectCloth before
 * asking GameSceneUI.main to open a panel.
 */
using UnityEngine;

public class ClothesItemUI : MonoBehaviour
{
	//=============================================

	[Header("UI")]
	public UI2DSprite iconSprite;
	public UILabel clothNo;
	public UILabel clothName;

	public UISprite[] attibuteBG;
	public UILabel[] attibuteLbl;

	[Header("Panel")]
	public GameObject attributePanel;
	public GameObject lockPanel;
	//=============================================

	ClothesItem thisClothInfo;


	/// <summary>
	/// Prefix of the PlayerPrefs unlock key; until GetStart runs it is empty, so an early OnEnable
	/// builds its key from "_" plus whatever the name label holds.
	/// </summary>
	public string listTypeString = string.Empty; //判断是那个list用到这个item的string

	public void GetStart(string _listTypeString, ClothesItem _clothInfo)
	{
		listTypeString = _listTypeString;
		thisClothInfo = _clothInfo;
		iconSprite.sprite2D = _clothInfo.uiIcon;
		clothName.text = _clothInfo.clothName;
		// Only the first two features are shown, so any further entries in attributesList are
		// ignored.
		if (_clothInfo.attributesList.Count >= 2)
		{
			attibuteLbl[0].text = System.Enum.GetName(typeof(ClothesFeatures),
				_clothInfo.attributesList[0].clotheFeature);
			attibuteLbl[1].text = System.Enum.GetName(typeof(ClothesFeatures),
				_clothInfo.attributesList[1].clotheFeature);
		}
		else if (_clothInfo.attributesList.Count == 1)
		{
			attibuteLbl[0].text = System.Enum.GetName(typeof(ClothesFeatures),
				_clothInfo.attributesList[0].clotheFeature);
			attibuteLbl[1].gameObject.SetActive(false);
			attibuteBG[1].gameObject.SetActive(false);
		}
		else
		{
			attibuteBG[0].gameObject.SetActive(false);
			attibuteBG[1].gameObject.SetActive(false);
			attibuteLbl[0].gameObject.SetActive(false);
			attibuteLbl[1].gameObject.SetActive(false);
		}


		// The key is list type, underscore, cloth name: "Tops" with "AmyTop" gives "Tops_AmyTop",
		// which LoadController sets to 1 on first launch; a missing key reads as 0 and means
		// locked.
		if (PlayerPrefs.GetInt(listTypeString + "_" + clothName.text, 0) == 1)
		{
			attributePanel.SetActive(true);
			lockPanel.SetActive(false);
		}
		else
		{
			attributePanel.SetActive(false);
			lockPanel.SetActive(true);
		}
	}

	void OnEnable()
	{
		if (PlayerPrefs.GetInt(listTypeString + "_" + clothName.text, 0) == 1)
		{
			attributePanel.SetActive(true);
			lockPanel.SetActive(false);
		}
		else
		{
			attributePanel.SetActive(false);
			lockPanel.SetActive(true);
		}
	}

	public void ShowClothInfo()
	{
		// The shared selection is set before the panel is opened, so the details view and the
		// how-to-gain view both refer to this row's item.
		Modules.currentSelectCloth = thisClothInfo;
		GameSceneUI.main.ShowClothInfoDetails(thisClothInfo);
	}

	public void HowToGainButtonClick()
	{
		Modules.currentSelectCloth = thisClothInfo;
		GameSceneUI.main.ShowHowToGainPanel();
	}
}
