/*
 * Acts as the central switchboard for the game scene's panels, reached through the static main.
 * Awake publishes the instance and caches the PlayerController, and other UI calls its Show and
 * Hide methods. Most of these toggle one panel. A few switch screens by hiding the current panel
 * and then calling the new panel's component once it is active. The class also grants coins for a
 * finished rewarded video and opens share and store-rating actions.
 */
using DeadMosquito.AndroidGoodies;

using UnityEngine;
using UnityEngine.Advertisements;

public class GameSceneUI : MonoBehaviour
{
	//=============================================
	public static GameSceneUI main;

	//=============================================
	public GameObject talkingPanel;
	public GameObject mainPanel;
	public GameObject lifePanel;
	public GameObject settingPanel;
	public GameObject wardrobePanel;
	public GameObject clothInfoPanel;
	public GameObject freeDressingPanel;
	public GameObject JourneyPlayPanel;
	public GameObject MoreTipsPanel;
	public GameObject HowGainPanel;
	public GameObject JourneyVSPanel;
	public GameObject ClothStorePanel;

	public GameObject NoEnoughCoinPanel;
	public GameObject videoPanel;
	public GameObject coinsRewardPanel;
	public GameObject noStaminaPanel;
	//=============================================

	public HowToGainUI howToGain;
	public FreeDressingUI freeDressing;
	PlayerController player;

	void Awake()
	{
		// main holds the most recently awakened instance; code that uses it before this Awake has
		// run finds it unset.
		main = this;
		player = Modules.runPlayer.GetComponent<PlayerController>();
	}

	//显隐Panel
	public void ShowMainPanel()
	{
		player.HideCharacter();
		// HideAllPanel leaves settingPanel, NoEnoughCoinPanel, videoPanel, coinsRewardPanel and
		// noStaminaPanel as they were, so those overlays can survive a return to the main screen.
		HideAllPanel();
		mainPanel.SetActive(true);
		AudioManager.main.PlayMainBackground();
	}

	public void HideAllPanel()
	{
		talkingPanel.SetActive(false);
		mainPanel.SetActive(false);
		lifePanel.SetActive(false);
		wardrobePanel.SetActive(false);
		clothInfoPanel.SetActive(false);
		freeDressingPanel.SetActive(false);
		JourneyPlayPanel.SetActive(false);
		MoreTipsPanel.SetActive(false);
		HowGainPanel.SetActive(false);
		JourneyVSPanel.SetActive(false);
		ClothStorePanel.SetActive(false);
	}

	public void ShowWardrobePanel()
	{
		mainPanel.SetActive(false);
		wardrobePanel.SetActive(true);
	}

	public void ShowClothInfoDetails(ClothesItem _clothInfo)
	{
		wardrobePanel.SetActive(false);

		clothInfoPanel.SetActive(true);
		// The panel is activated before ReviewClothInfo is called, so its component runs on an
		// active object.
		clothInfoPanel.GetComponent<ClothInfoDetailsUI>().ReviewClothInfo(_clothInfo);
	}

	public void ShowFreeDressingPanel()
	{
		mainPanel.SetActive(false);
		freeDressingPanel.SetActive(true);
		freeDressingPanel.GetComponent<FreeDressingUI>().CallStart(true);
	}

	public void ShowJourneyPlayPanel(int _stage)
	{
		Modules.currentStage = _stage;
		// The stage is used as an index into chapterMissions, so a stage outside that array throws
		// here, before the panel is shown.
		Modules.currentMission = MissionsController.main.chapterMissions[Modules.currentStage];
		JourneyPlayPanel.SetActive(true);
		JourneyPlayPanel.GetComponent<JourneyUI>().CallStart();
	}

	public void HideJourneyPlayPanel()
	{
		JourneyPlayPanel.SetActive(false);
	}

	public void ShowMoreTipsPanel()
	{
		MoreTipsPanel.SetActive(true);
	}

	public void HideMoreTipsPanel()
	{
		MoreTipsPanel.SetActive(false);
	}

	public void ShowHowToGainPanel()
	{
		HowGainPanel.SetActive(true);
		howToGain.CallStart();
	}

	public void HideHowToGainPanel()
	{
		HowGainPanel.SetActive(false);
	}

	public void ShowJourneyVSPanel()
	{
		freeDressingPanel.SetActive(false);
		JourneyVSPanel.SetActive(true);
		JourneyVSPanel.GetComponent<JourneyVSUI>().CallStart();
	}

	public void ShowStorePanel()
	{
		AudioManager.main.PlayStoreBackground();
		// showDefault is set before activation so it is already in place when the store panel
		// becomes active.
		ClothStorePanel.GetComponent<ClothStoreUI>().showDefault = true;
		ClothStorePanel.SetActive(true);
	}

	public void ShowNoEnoughPanel()
	{
		NoEnoughCoinPanel.SetActive(true);
	}

	public void HideNoEnoughPanel()
	{
		NoEnoughCoinPanel.SetActive(false);
	}

	public void ShowVideoPanel()
	{
		// The video offer replaces the not-enough-coins prompt rather than stacking on it.
		NoEnoughCoinPanel.SetActive(false);
		videoPanel.SetActive(true);
	}

	public void HideVideoPanel()
	{
		videoPanel.SetActive(false);
	}

	void HideCoinsRewardPanel()
	{
		coinsRewardPanel.SetActive(false);
	}

	public void ShowSettingPanel()
	{
		settingPanel.SetActive(true);
	}

	public void HideSettingPanel()
	{
		settingPanel.SetActive(false);
	}

	public void ShowTalkingPanel()
	{
		HideAllPanel();
		talkingPanel.SetActive(true);
		player.ShowTalkingCharacter();
		AudioManager.main.MusicPause();
	}

	public void ShowNoStaminaPanel()
	{
		noStaminaPanel.SetActive(true);
	}

	public void HideNoStaminaPanel()
	{
		noStaminaPanel.SetActive(false);
	}

	public void ShowLifePanel()
	{
		lifePanel.SetActive(true);
	}

	public void HideLifePanel()
	{
		lifePanel.SetActive(false);
	}

	public void WatchVideo()
	{
		// If no ad is ready nothing happens and the video panel stays open; in the callback only a
		// Finished result grants the 100 coins.
		if (Advertisement.IsReady(GameData.unityRewardAdsString)) {
			Advertisement.Show(GameData.unityRewardAdsString, new ShowOptions {
	    		resultCallback = result => {
	        		if(result == ShowResult.Finished)
					{
						HideVideoPanel();
						coinsRewardPanel.SetActive(true);
						GameData.Coins += 100;
						// Invoke looks the method up by name after 2 seconds, so renaming
						// HideCoinsRewardPanel would leave the reward panel showing.
						Invoke("HideCoinsRewardPanel", 2.0f);
					}
	    		}
			});
		}
	}

	public void ShareButtonClick()
	{
		AGShare.ShareText("Share to Friends", "I find a Fashion Girl Game, the link is market://details?id="
		+ Application.identifier + " . Wish play with you.Come join me! ", true, "Share via...");
	}

	public void RateButtonClick()
	{
		Application.OpenURL("market://details?id=" + Application.identifier);
	}

	public void OnMusicStatusChange()
	{
	}

	public void OnSoundStatusChange()
	{
	}

	public bool IsTalkingStatus()
	{
		// activeSelf is the panel's own flag, so this can be true while a parent object is
		// inactive.
		return talkingPanel.activeSelf;
	}
}
