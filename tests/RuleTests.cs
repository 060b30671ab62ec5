// The rules the jobs rest on, each on a path no job test takes.
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class RuleTests : GameTest
{
    [Fact]
    public void TheStartIsGivenOnlyOnTheFirstInstall()
    {
        // Playing a second time after setting coins to 5 checks that the restart keeps those 5
        // coins instead of granting the start again, while stamina still reads the full 60/60.
        Play();
        GameData.Coins = 5;
        Play();
        Assert.Equal("5", Text("coinsLbl"));
        Assert.Equal("60/60", Text("lifeLbl"));
    }

    [Fact]
    public void StaminaCosts250CoinsAndShortOfThemTheCoinOfferOpens()
    {
        Play();
        // Exactly 250 coins is enough: coins drop to 0 and stamina rises from the start's 60 to
        // 90. At 249, one short, nothing changes and the coin offer opens instead.
        GameData.Coins = 250;
        Click("mainPanel", "BuyLife");
        Assert.Equal(0, GameData.Coins);
        Assert.Equal(90, GameData.Life);
        GameData.Coins = 249;
        Click("mainPanel", "BuyLife");
        Assert.Equal(249, GameData.Coins);
        Assert.Equal(90, GameData.Life);
        Assert.NotNull(Get("videoPanel"));
    }

    [Fact]
    public void ASkippedVideoPaysNothing()
    {
        Play();
        // A skipped result pays nothing, so coins stay at the start's 1000 and no reward panel
        // opens.
        Advertisement.result = ShowResult.Skipped;
        Click("mainPanel", "AddCoins");
        Click("videoPanel", "WatchVideo");
        Assert.Equal(1000, GameData.Coins);
        Assert.Null(Get("coinsRewardPanel"));
    }

    [Fact]
    public void ClothDetailsReplaceTheRowsOfTheItemBefore()
    {
        Play();
        Click("GameSceneUI", "ShowWardrobePanel");
        Click("wardrobePanel", "TabButtonClick", 1);
        // Opening LunaTop's details first leaves rows behind. If AmyTop's details did not clear
        // them, the row count would be higher than AmyTop's own two.
        Click("LunaTop", "ShowClothInfo");
        Click("clothInfoPanel", "HideClothInfo");
        Click("AmyTop", "ShowClothInfo");
        Click("clothInfoPanel", "TopTabClick", 1);
        Assert.Equal(2, Get("attibuteParent").transform.childCount);
    }

    [Fact]
    public void ConfirmBuyShortOfCoinsOpensTheNotEnoughPanelAndBuysNothing()
    {
        Play();
        // With 499 coins the confirm step must stop at NoEnoughCoinPanel. The Tops_LunaTop flag
        // keeps its default 0, so the item stays unowned and buyButton stays up.
        GameData.Coins = 499;
        Click("GameSceneUI", "ShowStorePanel");
        Click("ClothStorePanel", "TabButtonClick", 1);
        Click("LunaTop", "SelectCloth");
        Click("buyButton", "BuyCloth");
        Click("confirmPanel", "ConfirmBuy");
        Assert.NotNull(Get("NoEnoughCoinPanel"));
        Assert.Equal(499, GameData.Coins);
        Assert.Equal(0, PlayerPrefs.GetInt("Tops_LunaTop", 0));
        Assert.NotNull(Get("buyButton"));
    }

    [Fact]
    public void ANewClothOfATypeTakesThePlaceOfTheOneWorn()
    {
        // Setting the Tops_RoseTop flag before the game starts makes RoseTop owned, so it can be
        // dressed over AmyTop.
        PlayerPrefs.SetInt("Tops_RoseTop", 1);
        Play();
        Click("GameSceneUI", "ShowFreeDressingPanel");
        Dress("AmyTop", "RoseTop");
        Assert.Null(Get("AmyTop", "Pool"));
        Assert.NotNull(Get("RoseTop", "Pool"));
        // Only one top is worn at a time: AmyTop leaves the pool, RoseTop joins it, and dressNow
        // records index 1 for tops.
        Assert.Equal(1, Modules.runPlayer.GetComponent<PlayerController>().dressNow[ClothesType.Tops]);
    }

    [Fact]
    public void AStageStartsOnStaminaEqualToItsCostAndNotOnOneLess()
    {
        Play();
        // At 9 stamina, one under the stage's cost of 10, the start is refused and
        // JourneyPlayPanel stays open so it can be tried again.
        GameData.Life = 9;
        Click("stageButton0", "ShowJourneyPlayPanel", 0);
        Click("JourneyPlayPanel", "StartJourneyClick");
        Assert.NotNull(Get("noStaminaPanel"));
        Assert.NotNull(Get("JourneyPlayPanel"));
        // The refusal panel is closed first, so its absence afterwards shows the second attempt
        // passed.
        Click("GameSceneUI", "HideNoStaminaPanel");
        GameData.Life = 10;
        Click("JourneyPlayPanel", "StartJourneyClick");
        Assert.Null(Get("noStaminaPanel"));
        Assert.NotNull(Get("GetDressBtn"));
    }

    [Fact]
    public void BelowSixThousandTheStageFailsAndStillCostsStamina()
    {
        Play();
        PlayStage("AmyHair", "AmyTop", "AmyJeans");
        Assert.Equal("5000", Text("failScoreLbl"));
        Click("JourneyVSPanel", "VSOver");
        Assert.Equal("Score_F", Sprite("overScoreSprite"));
        // Stamina falls from 60 to 50 even on a fail. CurrentStage stays 0, and Stage_0_Score is
        // never written, so the read returns its -1 default.
        Assert.Equal(50, GameData.Life);
        Assert.Equal(1000, GameData.Coins);
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentStage", 0));
        Assert.Equal(-1, PlayerPrefs.GetInt("Stage_0_Score", -1));
    }

    [Fact]
    public void AReplayedStageGradesTheWinAndUnlocksNothing()
    {
        // CurrentStage 1 marks stage 0 as already cleared, and the three outfit flags make the
        // winning clothes owned.
        PlayerPrefs.SetInt("CurrentStage", 1);
        PlayerPrefs.SetInt("Hair_RoseHair", 1);
        PlayerPrefs.SetInt("Tops_LunaTop", 1);
        PlayerPrefs.SetInt("Pants_RoseSkirt", 1);
        Play();
        PlayStage("RoseHair", "LunaTop", "RoseSkirt");
        // 10000 is not more than 10000: an A, not an S.
        Assert.Equal("10000", Text("winScoreLbl"));
        // Winning the replayed stage leaves CurrentStage at 1, so nothing new unlocks.
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentStage", 0));
        Click("JourneyVSPanel", "BackMainPanel");
        Click("stageButton0", "ShowJourneyPlayPanel", 0);
        // The stage button shows the saved A grade.
        Assert.Equal("Score_A", Sprite("scoreSprite"));
    }

    [Fact]
    public void ASilentMicrophoneLeavesTheGirlIdle()
    {
        string speaker = Path.Combine(Path.GetTempPath(), "dressup-tests-silent-speaker.wav");
        // The speaker file is deleted first, so finding it afterwards would mean sound was
        // written.
        File.Delete(speaker);
        // The microphone input is a silent clip built by JobTests.Wave.
        System.Environment.SetEnvironmentVariable("MIC_WAV", JobTests.Wave("quiet", 5, 0, 0));
        System.Environment.SetEnvironmentVariable("SPEAKER_WAV", speaker);
        Play();
        Click("GameSceneUI", "ShowTalkingPanel");
        // The wait gives the talking panel time to hear the whole clip before its state is read.
        Host.Wait(6);
        Assert.Equal("Idle", Text("statelbl"));
        Assert.False(File.Exists(speaker));
    }
}
