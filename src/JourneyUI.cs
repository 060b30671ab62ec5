/*
 * Fills the stage briefing panel from Modules.currentMission: the title with a 1-based stage
 * number, the stamina cost, the grade saved for the stage and the clothes the stage can drop.
 * StartJourneyClick checks stamina and opens the dressing room in journey mode. The cost itself is
 * taken when the contest ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class JourneyUI : MonoBehaviour
{
    string currentStage;

    public UILabel stageNameLbl;

    public GameObject TipLblObj;
    public GameObject PassBtnObj;

    public UISprite scoreSprite;

    public Transform RewardParend;
    public GameObject RewardItemObj;

    public FreeDressingUI freeDressing;

    public UILabel costlbl;

    List<ListTypeCloth> listClothLoad;
    void Awake()
    {
        listClothLoad = Modules.poolClothes.GetComponent<CreatPoolClothes>().listClothLoad;
    }

    public void CallStart()
    {
        // Stages are stored from 0 and shown from 1: currentStage 0 with title T shows "1. T".
        currentStage = (Modules.currentStage+1).ToString();
        stageNameLbl.text=  currentStage+ ". " +  Modules.currentMission.missionTitle;
        costlbl.text = Modules.currentMission.cost.ToString();
        // -1 means no grade has been saved for the stage, so the grade sprite is hidden.
        if(PlayerPrefs.GetInt("Stage_" + Modules.currentStage + "_Score", -1) == -1)
        {
            scoreSprite.gameObject.SetActive(false);
        }
        else
        {
            scoreSprite.gameObject.SetActive(true);
            scoreSprite.spriteName = "Score_" + GameData.StageScore( PlayerPrefs.GetInt("Stage_" + Modules.currentStage + "_Score", 1));
        }
        InitRewardList();
    }

    void InitRewardList()
    {
        // Old reward rows are removed immediately so that Reposition below lays out only the new
        // ones.
        for(int i= RewardParend.childCount-1; i >= 0; i--)
        {
            DestroyImmediate(RewardParend.GetChild(i).gameObject);
        }
        foreach(var c in Modules.currentMission.dropCloth)
        {
            GameObject obj = Instantiate(RewardItemObj, RewardParend);
            // A drop's type is an index into listClothLoad, and its index picks the cloth within
            // that type.
            ClothesItem _clothInfo= listClothLoad[  (int)c.type].listCloth[c.index].GetComponent<ClothesItem>();
            
            obj.transform.Find("NameLbl").GetComponent<UILabel>().text=   _clothInfo.clothName ;
            obj.transform.Find("IconSprite").GetComponent<UI2DSprite>().sprite2D= _clothInfo.uiIcon;

        }
        RewardParend.GetComponent<UIGrid>().Reposition();
    }

    void InitTipList()
    {

    }


    #region 帮助提示
    public void TipButtonClick()
    {
        GameSceneUI.main.ShowMoreTipsPanel();
    }
    #endregion;

    public void HideJourneyPlayPanel()
    {
        GameSceneUI.main.HideJourneyPlayPanel();
    }

    #region 开始之旅
    public void StartJourneyClick()
    {
        // Stamina equal to the cost is enough; nothing is deducted here.
        if(GameData.Life >= Modules.currentMission.cost)
        {
            GameSceneUI.main.ShowFreeDressingPanel();
            // false opens the dressing room in journey mode, with the button that starts the
            // contest.
            freeDressing.CallStart(false);
            gameObject.SetActive(false);
        }
        else
        {
            GameSceneUI.main.ShowNoStaminaPanel();
        }
    }
    #endregion
}
