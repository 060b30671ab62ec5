/*
 * One row of the free-dressing list: GetStart shows its number, icon and name and clears the check
 * mark, and a click passes the stored cloth type and id to the PlayerController cached in Awake.
 */
using UnityEngine;

public class FreeDressingClothItemUI : MonoBehaviour
{
	//=============================================
	[Header("UI")]
	public UI2DSprite iconSprite;
	public UILabel clothNo;
	public UILabel clothName;
	public GameObject checkObj;
	//=============================================

	int clothType;
	int clothId;
	PlayerController player;

	void Awake()
	{
		player = Modules.runPlayer.GetComponent<PlayerController>();
	}

	public void GetStart(ClothesItem _clothInfo, int _num, int _clothType, int _clothId)
	{
		clothType = _clothType;
		clothId = _clothId;
		// A row number of 3 is shown as "3. ".
		clothNo.text = _num + ". ";
		iconSprite.sprite2D = _clothInfo.uiIcon;
		clothName.text = _clothInfo.clothName;
		checkObj.SetActive(false);
	}

	public void DressingCloth()
	{
		player.DressingCloth(clothType, clothId);
	}
}
