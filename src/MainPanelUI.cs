/*
 * The main menu header. It shows coins, stamina out of 60 and the stage buttons unlocked so far,
 * offers coins through a video panel when a Unity Ads video is ready, and trades 250 coins for 30
 * stamina.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class MainPanelUI : MonoBehaviour
{
    [Header("Coin")]
    public GameObject addCoinBtn;
    public UILabel coinsLbl;

    [Header("Life")]
    public GameObject lifePanel;
    public UILabel lifeLbl;

    [Header("Stage")]
    public GameObject[] stageButtons;

    private void OnEnable() {

        if(Advertisement.IsReady("video")  )
        {
            addCoinBtn.SetActive(true);
        }
        else
        {
            addCoinBtn.SetActive(false);
        }

        RefreshUI();
    }

    void RefreshUI()
    {
        coinsLbl.text = GameData.Coins.ToString();
        lifeLbl.text = GameData.Life.ToString() + "/60";

        // Buttons 0 through CurrentStage are shown, capped by the array length: CurrentStage 2
        // shows buttons 0, 1 and 2. Buttons are never hidden here.
        for( int i= 0; i<= PlayerPrefs.GetInt("CurrentStage", 0) && i < stageButtons.Length; i++)
        {
            stageButtons[i].SetActive(true);
        }
    }

    #region 收费面板
    public void AddCoins()
    {

        GameSceneUI.main.ShowVideoPanel();
    }

    public void AddLife()
    {
        lifePanel.SetActive(true);
    }

    public void BuyLife()
    {
        // Without 250 coins, the life panel closes and the video panel for coins opens instead.
        if(GameData.Coins>=250)
        {
            GameData.Coins -= 250;
            GameData.Life += 30;
            RefreshUI();
            HideLifePanel();
        }
        else
        {
            AddCoins();
            HideLifePanel();
        }
    }
        
    public void HideLifePanel()
    {
       lifePanel.SetActive(false);
    }
    #endregion
}
