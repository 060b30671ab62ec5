// One short test a job, through the example's scenes and the handlers a click calls.
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test starts from GameTest's constructor: PlayerPrefs cleared, the ad result set to
/// finished, and no microphone or speaker file. Get, Text and Sprite see only active objects, so
/// Assert.Null on a name means that object is hidden or gone.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void LoadingGivesTheStartAndFillsTheBarBeforePlay()
    {
        Scenes.Start();
        Host.Wait(1.3f);
        // Partway through loading, the bar's value lies strictly between 0 and 1 and the play
        // button is not yet active. One more wait hides the bar.
        float half = Get("imgProgress").GetComponent<UIProgressBar>().value;
        Assert.True(half > 0 && half < 1);
        Assert.Null(Get("playBtnObj"));
        Host.Wait(1);
        Assert.Null(Get("progressObj"));
        // Loading sets the first-run values: 1000 coins, 60 stamina, and the starter earring saved
        // as owned. The key is list type, underscore, cloth name, the same form the purchase test
        // writes for every cloth.
        Assert.Equal(1000, GameData.Coins);
        Assert.Equal(60, GameData.Life);
        Assert.Equal(1, PlayerPrefs.GetInt("Earring_AmyEarrings", 0));
        Click("playBtnObj", "PlayButton");
        Assert.NotNull(Get("mainPanel"));
        Assert.Null(Get("LoadUI"));
    }

    [Fact]
    public void MainMenuShowsCoinsStaminaAndOpenStages()
    {
        Play();
        Assert.Equal("1000", Text("coinsLbl"));
        Assert.Equal("60/60", Text("lifeLbl"));
        Assert.NotNull(Get("stageButton0"));
        // On a fresh save only the first stage button is active. stageButton1 appears once stage 1
        // is won, as AnOutfitOf6000WinsTheStage checks.
        Assert.Null(Get("stageButton1"));
        Assert.NotNull(Get("addCoinBtn"));
    }

    [Fact]
    public void CoinsBuyStamina()
    {
        Play();
        Click("mainPanel", "AddLife");
        Click("mainPanel", "BuyLife");
        // The purchase costs 250 coins (1000 to 750) and gives 30 stamina (60 to 90). The label
        // reads 90/60, so stamina may pass the 60 cap.
        Assert.Equal("750", Text("coinsLbl"));
        Assert.Equal("90/60", Text("lifeLbl"));
        Assert.Null(Get("lifePanel"));
    }

    [Fact]
    public void AFinishedVideoPays100Coins()
    {
        Play();
        Click("addCoinBtn", "AddCoins");
        Click("videoPanel", "WatchVideo");
        // With the finished result set in GameTest, the video pays 1000 + 100 = 1100 coins. The
        // reward panel is gone after Host.Wait(2).
        Assert.Equal(1100, GameData.Coins);
        Assert.Null(Get("videoPanel"));
        Assert.NotNull(Get("coinsRewardPanel"));
        Host.Wait(2);
        Assert.Null(Get("coinsRewardPanel"));
    }

    [Fact]
    public void SwitchesAreKeptAcrossRuns()
    {
        Play();
        Click("GameSceneUI", "ShowSettingPanel");
        Assert.True(AudioManager.main.musicSource.isPlaying);
        // Both sliders are driven to 0, which stops the music and switches the sound icon.
        Click("musicSlider", "value", 0);
        Click("soundSlider", "value", 0);
        Assert.False(AudioManager.main.musicSource.isPlaying);
        Assert.Equal("SoundOff", Sprite("soundIcon"));
        // The second Play starts the game again, so the icons and slider read after it must have
        // been kept in PlayerPrefs.
        Play();
        Click("GameSceneUI", "ShowSettingPanel");
        Assert.Equal("Music-Off-Icon", Sprite("musicIcon"));
        Assert.Equal(0f, Get("soundSlider").GetComponent<UISlider>().value);
    }

    [Fact]
    public void WardrobeShowsOwnedAndLockedClothes()
    {
        Play();
        Click("GameSceneUI", "ShowWardrobePanel");
        // Tab 1 lists AmyTop and RoseTop. The owned one shows its attributes, the second label
        // reading Fresh. The one not owned shows the lock and hides its attributes.
        Click("wardrobePanel", "TabButtonClick", 1);
        Assert.True(Row<ClothesItemUI>("AmyTop").attributePanel.activeInHierarchy);
        Assert.Equal("Fresh", Row<ClothesItemUI>("AmyTop").attibuteLbl[1].text);
        Assert.True(Row<ClothesItemUI>("RoseTop").lockPanel.activeInHierarchy);
        Assert.False(Row<ClothesItemUI>("RoseTop").attributePanel.activeInHierarchy);
    }

    [Fact]
    public void ClothDetailsShowTheItemAndItsAttributes()
    {
        Play();
        Click("GameSceneUI", "ShowWardrobePanel");
        Click("wardrobePanel", "TabButtonClick", 2);
        // The details open on the introduction, showing the name and the first attribute, Sexy.
        // Top tab 1 replaces the introduction with an attribute row reading Elegant and level
        // sprite A.
        Click("LunaPants", "ShowClothInfo");
        Assert.Equal("LunaPants", Text("clothName", "clothInfoPanel"));
        Assert.Equal("Sexy", Text("introducLbl1", "clothInfoPanel"));
        Click("clothInfoPanel", "TopTabClick", 1);
        Assert.Null(Get("IntroductionInfo"));
        Assert.Equal("Elegant", Text("AttributeRow"));
        Assert.Equal("A", Sprite("Level"));
        Click("clothInfoPanel", "HideClothInfo");
        Assert.NotNull(Get("wardrobePanel"));
    }

    [Fact]
    public void HowToGainOpensTheStoreOnTheItem()
    {
        Play();
        Click("GameSceneUI", "ShowWardrobePanel");
        // RoseStuds has one attribute: its second badge is hidden in how to gain and in the store.
        Click("wardrobePanel", "TabButtonClick", 4);
        Click("RoseStuds", "HowToGainButtonClick");
        Assert.Null(Get("introducLbl1", "HowGainPanel"));
        Click("HowGainPanel", "ClothStoreClick");
        Assert.Equal("RoseStuds", Text("clothName", "ClothStorePanel"));
        Assert.Null(Get("introducLbl1", "ClothStorePanel"));
        Click("ClothStorePanel", "HideClothStorePanel");
        Click("GameSceneUI", "ShowWardrobePanel");
        Click("wardrobePanel", "TabButtonClick", 3);
        Click("LunaHeels", "HowToGainButtonClick");
        Assert.Equal("LunaHeels", Text("clothName", "HowGainPanel"));
        // LunaHeels is not owned, so the nono sprite shows. After RoseTop is bought below, the
        // same panel hides it. The store then opens on tab3 with the item selected and a buy
        // button.
        Assert.NotNull(Get("nonoSpriteObj"));
        Click("HowGainPanel", "ClothStoreClick");
        Assert.NotNull(Get("tab3"));
        Assert.Equal("LunaHeels", Text("clothName", "ClothStorePanel"));
        Assert.NotNull(Get("buyButton"));
    }

    [Fact]
    public void ABoughtClothIsOwnedInWardrobeHowToGainAndDressing()
    {
        Play();
        Click("GameSceneUI", "ShowStorePanel");
        Click("ClothStorePanel", "TabButtonClick", 1);
        Click("RoseTop", "SelectCloth");
        Click("buyButton", "BuyCloth");
        // RoseTop costs 300, so confirming takes coins from 1000 to 700. Its price row and the buy
        // button are hidden once it is owned.
        Assert.Equal("300", Text("clothCoinLabel"));
        Click("confirmPanel", "ConfirmBuy");
        Assert.Equal(700, GameData.Coins);
        Assert.False(Row<StoreItemUI>("RoseTop").priceObj.activeSelf);
        Assert.Null(Get("buyButton"));
        Click("ClothStorePanel", "HideClothStorePanel");

        Click("GameSceneUI", "ShowWardrobePanel");
        Click("wardrobePanel", "TabButtonClick", 1);
        Assert.True(Row<ClothesItemUI>("RoseTop").attributePanel.activeInHierarchy);
        Click("RoseTop", "HowToGainButtonClick");
        Assert.Null(Get("nonoSpriteObj"));
        Click("GameSceneUI", "ShowMainPanel");
        Click("GameSceneUI", "ShowFreeDressingPanel");
        Click("freeDressingPanel", "TabButtonClick", 1);
        // The bought top now appears in the dressing list, numbered 2.
        Assert.Equal("2. ", Row<FreeDressingClothItemUI>("RoseTop").clothNo.text);

        // Bought with another tab open, it is still owned as a top.
        Click("GameSceneUI", "ShowStorePanel");
        Click("ClothStorePanel", "TabButtonClick", 1);
        Click("LunaTop", "SelectCloth");
        Click("ClothStorePanel", "TabButtonClick", 2);
        Click("buyButton", "BuyCloth");
        Click("confirmPanel", "ConfirmBuy");
        // LunaTop is selected on tab 1 and bought after switching to tab 2, yet its saved key
        // still uses its own type, Tops.
        Assert.Equal(1, PlayerPrefs.GetInt("Tops_LunaTop", 0));

        // With everything owned, the store opens on an empty list.
        foreach (ListTypeCloth list in Modules.clothesPool.listClothLoad)
            foreach (GameObject cloth in list.listCloth)
                PlayerPrefs.SetInt(list.listTypeString + "_" + cloth.name, 1);
        Play();
        // Opening the store must put no exception text on the console. Exceptions caught and
        // logged, as EngineLoop.Log does, would otherwise pass unseen.
        Assert.DoesNotContain("Exception", Printed(() => Click("GameSceneUI", "ShowStorePanel")));
    }

    [Fact]
    public void TheSavedSetIsWornWhenTheGameStartsAgain()
    {
        Play();
        Click("GameSceneUI", "ShowFreeDressingPanel");
        // NoSetSuitBtn shows before anything is worn and SetSuitBtn after. Saving the set and
        // starting again puts tops index 0 in the girl's tops slot and the AmyTop object under
        // Pool.
        Assert.NotNull(Get("NoSetSuitBtn"));
        Dress("AmyTop");
        Assert.Equal("1. ", Row<FreeDressingClothItemUI>("AmyTop").clothNo.text);
        Assert.NotNull(Get("SetSuitBtn"));
        Click("SetSuitBtn", "SetSuitClick");
        Play();
        Assert.Equal(0, Modules.runPlayer.GetComponent<PlayerController>().dressNow[ClothesType.Tops]);
        Assert.NotNull(Get("AmyTop", "Pool"));
    }

    [Fact]
    public void TheBriefingShowsTheStageAndStartsDressing()
    {
        Play();
        Click("stageButton0", "ShowJourneyPlayPanel", 0);
        Assert.Equal("1. Campus Day", Text("stageNameLbl"));
        // Stage 1, Campus Day, costs 10 and has no score sprite yet. Starting hides the briefing
        // and opens dressing with the get-dress button but without NoSetSuitBtn.
        Assert.Equal("10", Text("costlbl"));
        Assert.Null(Get("scoreSprite"));
        Assert.Equal("RoseTop", Text("NameLbl"));
        Click("JourneyPlayPanel", "TipButtonClick");
        Assert.NotNull(Get("MoreTipsPanel"));
        Click("JourneyPlayPanel", "StartJourneyClick");
        Assert.Null(Get("JourneyPlayPanel"));
        Assert.NotNull(Get("GetDressBtn"));
        Assert.Null(Get("NoSetSuitBtn"));
    }

    [Fact]
    public void AnOutfitOf6000WinsTheStage()
    {
        Play();
        PlayStage("AmyHair", "AmyTop", "AmyJeans", "AmySneakers");
        // This outfit scores 6000 and wins. Coins go from 1000 to 1100, and stamina from 60 to 50,
        // the cost shown on the briefing. The grade sprite is Score_D, and the second stage button
        // opens.
        Assert.Equal("6000", Text("winScoreLbl"));
        Assert.Equal(1100, GameData.Coins);
        Assert.Equal(50, GameData.Life);
        Click("JourneyVSPanel", "VSOver");
        Assert.Equal("Score_D", Sprite("overScoreSprite"));
        Click("JourneyVSPanel", "BackMainPanel");
        Assert.NotNull(Get("stageButton1"));

        // City Walk asks for Elegant and Cool only: Campus Day's third style is not scored again.
        Click("stageButton1", "ShowJourneyPlayPanel", 1);
        Click("JourneyPlayPanel", "StartJourneyClick");
        Click("GetDressBtn", "GetDressClick");
        Host.Wait(12);
        // With no cloth clicked, stage 2 ends on the fail panel scored 2000.
        Assert.Equal("2000", Text("failScoreLbl"));
    }

    [Fact]
    public void TheGirlRepeatsWhatTheMicrophoneHeard()
    {
        string speaker = Path.Combine(Path.GetTempPath(), "dressup-tests-speaker.wav");
        File.Delete(speaker);
        // The input is Wave's 1 s quiet, 2 s tone and 2 s quiet. The output file is deleted first,
        // so a take left by an earlier run cannot pass.
        System.Environment.SetEnvironmentVariable("MIC_WAV", Wave("talk", 1, 2, 2));
        System.Environment.SetEnvironmentVariable("SPEAKER_WAV", speaker);
        Play();
        Click("GameSceneUI", "ShowTalkingPanel");
        Host.Wait(4);
        Assert.Equal("Speak", Text("statelbl"));
        // Her mouth follows the take as it plays.
        RepeatStateMachine machine = Modules.runPlayer.GetComponent<PlayerController>().repeatMachine;
        // After Host.Wait(4) she is speaking with her mouth near 0. One wait later it is above
        // 0.9, and three more return her to Idle.
        Assert.Equal(0, machine._TalkValNormal, 1);
        Host.Wait(1);
        Assert.True(machine._TalkValNormal > 0.9f);
        Host.Wait(3);
        Assert.Equal("Idle", Text("statelbl"));
        // 0.5 s kept before the sound, 2 s of sound, and the quiet tail.
        byte[] take = File.ReadAllBytes(speaker);
        // After the standard 44-byte WAV header each 16-bit sample takes two bytes, so this counts
        // samples. At 10000 Hz, sample 15000 lies 1 s into the tone when 0.5 s precedes it, so it
        // must not be silent.
        Assert.InRange((take.Length - 44) / 2, 28000, 32000);
        Assert.True(System.BitConverter.ToInt16(take, 44 + 2 * 15000) != 0);
        Click("GameSceneUI", "ShowMainPanel");
        // Leaving for the main panel sets the repeat machine's state to Stop.
        Assert.Equal("Stop", machine.statelbl.text);

        // A scene without the girl's animation controller still repeats.
        System.Environment.SetEnvironmentVariable("MIC_WAV", Wave("talk-again", 1, 2, 2));
        Play();
        // Even with the girl's animation controller destroyed before the panel opens, the repeat
        // still reaches Speak.
        Object.DestroyImmediate(Modules.runPlayer.GetComponent<PlayerController>().girlAnim.GetComponent<PlayerAniController>());
        Click("GameSceneUI", "ShowTalkingPanel");
        Host.Wait(4);
        Assert.Equal("Speak", Text("statelbl"));
    }

    [Fact]
    public void ShareRateAndMoreFromBothScenes()
    {
        Scenes.Start();
        string load = Printed(() =>
        {
            Click("LoadUI", "ShareButton");
            Click("LoadUI", "MoreButton");
        });
        // Share prints a market link ending in Application.identifier, and the load scene's More
        // opens the developer page. In the game scene, Rate opens the same market link.
        Assert.Contains("[share] Share via... Share to Friends: I find a Fashion Girl Game, the link is market://details?id=com.example.dressup", load);
        Assert.Contains("[open] https://play.google.com/store/apps/developer?id=Example+Studio", load);
        Play();
        string game = Printed(() =>
        {
            Click("GameSceneUI", "ShareButtonClick");
            Click("GameSceneUI", "RateButtonClick");
        });
        Assert.Contains("[share] Share via... Share to Friends: I find", game);
        Assert.Contains("[open] market://details?id=com.example.dressup", game);
    }

    // A WAV at 10000 Hz: quiet, a 440 Hz tone, quiet, in seconds.
    internal static string Wave(string name, float quiet, float tone, float tail)
    {
        string path = Path.Combine(Path.GetTempPath(), "dressup-tests-" + name + ".wav");
        // With quiet 1, tone 2 and tail 2 this makes 50000 samples. The tone fills indices 10000
        // to 29999 as 0.5·sin(2π·440·i/10000), and the rest stays 0.
        var samples = new float[(int)((quiet + tone + tail) * 10000)];
        for (int i = (int)(quiet * 10000); i < (quiet + tone) * 10000; i++)
            samples[i] = 0.5f * (float)System.Math.Sin(i * 2 * System.Math.PI * 440 / 10000);
        Wav.Write(path, samples, samples.Length, 10000);
        return path;
    }
}
