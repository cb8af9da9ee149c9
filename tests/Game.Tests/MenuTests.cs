/*
 * Drives the Menu scene through taps, swipes and keys on its UI, and checks both what the panels
 * show and what reaches the save files. At, Shown and Text resolve paths below UI Root_Menu, and
 * Centered reads the item that a carousel's UICenterOnChild has centered. SavedOption and
 * Env.Saved read the files back, so an assertion sees what was written rather than only memory.
 * MenuOwning restarts the Menu on a save that already holds extra items, and the carousel tests
 * start from it.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Talmeria.Up;
using UnityEngine;
using Xunit;

// The Menu scene's jobs, played through the scene's buttons as the host plays them.
public class MenuTests
{
    /// <summary>
    /// Path of an item in a panel's horizontal scroll list: {0} is the panel, {1} the item.
    /// </summary>
    const string Wrap = "UI Root_Menu/{0}/Scroll View/UIWrap Width/{1}";

    static Transform At(string path) { return GameObject.Find("UI Root_Menu").transform.Find(path); }
    /// <summary>
    /// Uses activeInHierarchy, so an object under a hidden panel counts as not shown.
    /// </summary>
    static bool Shown(string path) { return At(path).gameObject.activeInHierarchy; }
    static string Text(string path) { return At(path).GetComponent<UILabel>().text; }
    static void Tap(params string[] paths) { Env.Do(paths.Select(p => "tap UI Root_Menu/" + p).ToArray()); }
    /// <summary>
    /// Swipes the item by dx pixels, where a negative dx moves to later items. For example, -100
    /// from ball_002 centers ball_003, and -200 from character_001 centers character_003.
    /// </summary>
    static void Swipe(string panel, string item, int dx) { Env.Do("swipe " + string.Format(Wrap, panel, item) + " " + dx + " 0"); }
    static string Centered(string panel) { return At(panel + "/Scroll View/UIWrap Width").GetComponent<UICenterOnChild>().centeredObject.name; }
    static FileGameData Game { get { return Singleton<FileGameData>.Instance; } }
    /// <summary>
    /// Parses Option.sav from the save folder as JSON.
    /// </summary>
    static FileOption.Data SavedOption() { return JsonConvert.DeserializeObject<FileOption.Data>(UtilFile.ReadStringFromSaveFile("Option.sav", "", false)); }

    /// <summary>A player whose save holds these extra things (as games and prizes leave them), restarted in the Menu.</summary>
    static string MenuOwning(Action<FileGameData> give)
    {
        // The first start returns the save folder. The changes are saved into it, and the second
        // call restarts the Menu on that folder.
        string data = Env.Menu();
        give(Game);
        Game.Save();
        return Env.Menu(data);
    }

    [Fact]
    public void FirstStartMakesTheSavesAndShowsTheCountsTheNextStartReadsThem()
    {
        string data = Env.Menu();
        // The table holds four balls, so a fresh save reads owned over total as 1/4, and 1/3 for
        // characters and backgrounds.
        Assert.Equal(4, Singleton<BallTableData>.Instance.Count());
        Assert.True(File.Exists(Path.Combine(data, "SaveData.sav")) && File.Exists(Path.Combine(data, "Option.sav")));
        Assert.True(Shown("Panel_Menu"));
        Assert.Equal("1/4", Text("Panel_BallSlide/SP_Back1/Label"));
        Assert.Equal("1/4", Text("Panel_BallList/SP_Back1/Label"));
        Assert.Equal("1/3", Text("Panel_Character/SP_Back1/Label"));
        Assert.Equal("1/3", Text("Panel_Background/SP_Back1/Label"));

        Game.ownBallList.Add("ball_002");
        Game.ownCharacterList.Add("character_003");
        Game.Save();
        Singleton<FileOption>.Instance.isMute = true;
        Singleton<FileOption>.Instance.Save();
        // The restart reads the saved items and mute choice back: the counts become 2/4 and 2/3,
        // and the mute Off mark shows.
        Env.Menu(data);
        Assert.Equal("2/4", Text("Panel_BallSlide/SP_Back1/Label"));
        Assert.Equal("2/3", Text("Panel_Character/SP_Back1/Label"));
        Assert.True(Singleton<Sound>.Instance.Mute);
        Assert.True(At("Panel_Option/bt_Mute/Off").gameObject.activeSelf);
    }

    [Fact]
    public void BallCarouselPlaysAnOwnedBallShowsPricesAndTheListSelects()
    {
        MenuOwning(g => g.ownBallList.Add("ball_002"));
        Tap("Panel_Menu/BT_Ball");
        Assert.True(Shown("Panel_BallSlide") && !Shown("Panel_Menu"));
        Assert.Equal("ball_001", Centered("Panel_BallSlide"));

        Tap("Panel_BallSlide/BT_List");
        Assert.True(Shown("Panel_BallList") && !Shown("Panel_BallSlide"));
        // Picking ball_002 in the list returns to the carousel centered on it, unlocked because
        // MenuOwning gave it.
        Tap("Panel_BallList/Scroll View/UIWrap Height/ball_002");
        Assert.True(Shown("Panel_BallSlide") && !Shown("Panel_BallList"));
        Assert.Equal("ball_002", Centered("Panel_BallSlide"));
        Assert.True(Shown("Panel_BallSlide/BT_Play") && !Shown("Panel_BallSlide/BT_Play/Lock"));
        Tap("Panel_BallSlide/BT_Play");
        Assert.Equal("ball_002", Env.Saved().currentBall);
        Assert.True(Shown("Panel_Menu") && !Shown("Panel_BallSlide"));

        Tap("Panel_Menu/BT_Ball");
        Assert.Equal("ball_002", Centered("Panel_BallSlide"));
        // ball_003 and the ball after it are not owned, so the carousel offers Buy with their
        // prices instead of Play.
        Swipe("Panel_BallSlide", "ball_002", -100);
        Assert.Equal("ball_003", Centered("Panel_BallSlide"));
        Assert.True(Shown("Panel_BallSlide/BT_Buy") && !Shown("Panel_BallSlide/BT_Play"));
        Assert.Equal("$0.99", Text("Panel_BallSlide/BT_Buy/Label"));
        Swipe("Panel_BallSlide", "ball_003", -100);
        Assert.Equal("$1.99", Text("Panel_BallSlide/BT_Buy/Label"));
        // Back keeps the ball that Play chose; browsing does not change currentBall.
        Tap("Panel_BallSlide/BT_Back");
        Assert.True(Shown("Panel_Menu") && !Shown("Panel_BallSlide"));
        Assert.Equal("ball_002", Game.currentBall);
    }

    [Fact]
    public void CharacterCarouselChoosesAnOwnedCharacter()
    {
        MenuOwning(g => g.ownCharacterList.Add("character_003"));
        Tap("Panel_Menu/BT_Character");
        Assert.Equal("character_001", Centered("Panel_Character"));
        Assert.False(Shown("Panel_Character/BT_Play/Lock"));
        Swipe("Panel_Character", "character_001", -200);
        Assert.Equal("character_003", Centered("Panel_Character"));
        Assert.False(Shown("Panel_Character/BT_Play/Lock"));
        Tap("Panel_Character/BT_Play");
        Assert.Equal("character_003", Env.Saved().currentCharacter);
        Assert.True(Shown("Panel_Menu") && !Shown("Panel_Character"));
    }

    [Fact]
    public void LockedBallAndCharacterCannotBePlayed()
    {
        Env.Menu();
        // On a fresh save ball_002 is not owned: its Play button shows the lock and its collider
        // is off. The tap therefore does nothing and the saved ball stays ball_001.
        Tap("Panel_Menu/BT_Ball", "Panel_BallSlide/BT_List", "Panel_BallList/Scroll View/UIWrap Height/ball_002");
        Assert.True(Shown("Panel_BallSlide/BT_Play/Lock"));
        Assert.False(At("Panel_BallSlide/BT_Play").GetComponent<BoxCollider>().enabled);
        Tap("Panel_BallSlide/BT_Play");
        Assert.True(Shown("Panel_BallSlide") && !Shown("Panel_Menu"));
        Assert.Equal("ball_001", Env.Saved().currentBall);

        Tap("Panel_BallSlide/BT_Back", "Panel_Menu/BT_Character");
        Swipe("Panel_Character", "character_001", -100);
        // The same holds for the unowned character_002.
        Assert.Equal("character_002", Centered("Panel_Character"));
        Assert.True(Shown("Panel_Character/BT_Play/Lock"));
        Tap("Panel_Character/BT_Play");
        Assert.True(Shown("Panel_Character"));
        Assert.Equal("character_001", Env.Saved().currentCharacter);
    }

    [Fact]
    public void BackgroundShowsNeededBallsOpensWhenAllOwnedAndIsUsed()
    {
        Env.Menu();
        Assert.NotNull(GameObject.Find("mn_background_001"));
        // The default background brings its scene object and skybox.
        Assert.Equal("Day Sun Mid Autumnal", RenderSettings.skybox.name);
        Tap("Panel_Menu/BT_BackGround");
        Assert.Equal("background_001", Centered("Panel_Background"));
        Assert.True(Shown("Panel_Background/BT_Play") && !Shown("Panel_Background/BT_Open") && !Shown("Panel_Background/BallCount"));

        Swipe("Panel_Background", "background_001", -200);
        Assert.Equal("background_003", Centered("Panel_Background"));
        Assert.True(Shown("Panel_Background/BallCount") && !Shown("Panel_Background/BT_Play") && !Shown("Panel_Background/BT_Open"));
        // background_003 needs two balls and only ball_001 is owned, so it reads 1/2 and only the
        // second needed ball carries a lock.
        Assert.Equal("1/2", Text("Panel_Background/BallCount/Count"));
        Assert.Null(At("Panel_Background/NeedBall/Need_Ball_0/Lock"));
        Assert.NotNull(At("Panel_Background/NeedBall/Need_Ball_1/Lock"));

        Swipe("Panel_Background", "background_003", 100);
        Assert.Equal("background_002", Centered("Panel_Background"));
        // background_002 needs one ball, which is owned, so it can be opened.
        Assert.Equal(1, At("Panel_Background/NeedBall").childCount);
        Assert.True(Shown("Panel_Background/BT_Open") && !Shown("Panel_Background/BT_Play"));
        Assert.True(Shown("Panel_Background/Scroll View/UIWrap Width/background_002/Lock"));
        // Opening it saves the background, records the achievement id checked next, removes its
        // lock and raises the count to 2/3.
        Tap("Panel_Background/BT_Open");
        Assert.Contains("background_002", Env.Saved().ownBackgroundList);
        Assert.Contains("CgkIzKbXm-MREAIQCA", Game.SuccessAchievement.Keys);
        Assert.Equal("2/3", Text("Panel_Background/SP_Back1/Label"));
        Assert.False(Shown("Panel_Background/Scroll View/UIWrap Width/background_002/Lock"));
        Assert.True(Shown("Panel_Background/BT_Play") && !Shown("Panel_Background/BT_Open"));

        // Playing it swaps the scene object and the skybox; choosing background_001 again switches
        // both back.
        Tap("Panel_Background/BT_Play");
        Assert.Equal("background_002", Env.Saved().currentBackground);
        Assert.True(Shown("Panel_Menu") && !Shown("Panel_Background"));
        Assert.NotNull(GameObject.Find("mn_background_002"));
        Assert.Null(GameObject.Find("mn_background_001"));
        Assert.Equal("Day Sun Twilight Clear", RenderSettings.skybox.name);

        Tap("Panel_Menu/BT_BackGround");
        Swipe("Panel_Background", "background_002", 100);
        Tap("Panel_Background/BT_Play");
        Assert.NotNull(GameObject.Find("mn_background_001"));
        Assert.Equal("Day Sun Mid Autumnal", RenderSettings.skybox.name);
    }

    [Fact]
    public void HelperIsSelectedAndDeselectedAndBoughtForItsCost()
    {
        Env.Menu();
        Tap("Panel_Menu/BT_SkillCharacter");
        Assert.True(Shown("Panel_SkillCharacter") && !Shown("Panel_Menu"));
        Assert.Equal("center_male", Centered("Panel_SkillCharacter"));
        Assert.True(Shown("Panel_SkillCharacter/BT_Play") && !Shown("Panel_SkillCharacter/BT_Buy"));
        // center_male starts selected, so Play deselects it, saved as an empty name with a white
        // check. A second tap selects it again, and the check turns green.
        Tap("Panel_SkillCharacter/BT_Play");
        Assert.Equal("", Env.Saved().selectSkillCha);
        Assert.Equal(Color.white, At("Panel_SkillCharacter/BT_Play/check").GetComponent<UITexture>().color);
        Tap("Panel_SkillCharacter/BT_Play");
        Assert.Equal("center_male", Env.Saved().selectSkillCha);
        Assert.Equal(Color.green, At("Panel_SkillCharacter/BT_Play/check").GetComponent<UITexture>().color);

        Swipe("Panel_SkillCharacter", "center_male", -100);
        Assert.Equal("center_female", Centered("Panel_SkillCharacter"));
        Assert.True(Shown("Panel_SkillCharacter/BT_Buy") && !Shown("Panel_SkillCharacter/BT_Play"));
        // center_female costs 500; with 0 coins, Buy opens the want-gold popup instead.
        Assert.Equal("500", Text("Panel_SkillCharacter/BT_Buy/Label"));
        Tap("Panel_SkillCharacter/BT_Buy");
        Assert.True(Shown("Panel_SkillChaWantGoldPopup") && !Shown("Panel_SkillChaBuyPopup"));
        Tap("Panel_SkillChaWantGoldPopup/BT_Close");

        // With 600 coins the purchase leaves 100, gives 10 uses and selects the new helper.
        Game.coin = 600;
        Tap("Panel_SkillCharacter/BT_Buy");
        Assert.True(Shown("Panel_SkillChaBuyPopup") && !Shown("Panel_SkillChaWantGoldPopup"));
        Tap("Panel_SkillChaBuyPopup/BT_OK");
        Assert.False(Shown("Panel_SkillChaBuyPopup"));
        FileGameData.Data saved = Env.Saved();
        Assert.Equal(100, saved.coin);
        Assert.Equal(10, saved.ownSkillCount["center_female"]);
        Assert.Equal("center_female", saved.selectSkillCha);
        Assert.Equal("10", Text("Panel_SkillCharacter/Scroll View/UIWrap Width/center_female/currentCount"));
        Assert.True(Shown("Panel_SkillCharacter/BT_Play") && !Shown("Panel_SkillCharacter/BT_Buy"));
        Tap("Panel_SkillCharacter/BT_Back");
        Assert.True(Shown("Panel_Menu") && !Shown("Panel_SkillCharacter"));
    }

    [Fact]
    public void HelperPurchaseIsRefusedBelowItsCostEvenPastTheBuyPopupThreshold()
    {
        Env.Menu();
        // 450 coins open the buy popup but are below the 500 cost, so OK changes nothing: coins,
        // uses and selection stay, and Buy still shows.
        Game.coin = 450;
        Tap("Panel_Menu/BT_SkillCharacter");
        Swipe("Panel_SkillCharacter", "center_male", -100);
        Tap("Panel_SkillCharacter/BT_Buy");
        Assert.True(Shown("Panel_SkillChaBuyPopup"));
        Tap("Panel_SkillChaBuyPopup/BT_OK");
        Assert.Equal(450, Game.coin);
        Assert.Equal(0, Game.ownSkillCount["center_female"]);
        Assert.Equal("center_male", Game.selectSkillCha);
        Assert.True(Shown("Panel_SkillCharacter/BT_Buy"));
    }

    [Fact]
    public void OptionsMuteLanguageAndCredits()
    {
        string data = Env.Menu();
        Tap("Panel_Menu/BT_Option");
        Assert.True(Shown("Panel_Option") && !Shown("Panel_Menu"));
        // Each mute tap toggles the sound, the saved option and the Off mark together.
        Tap("Panel_Option/bt_Mute");
        Assert.True(Singleton<Sound>.Instance.Mute && SavedOption().isMute && Shown("Panel_Option/bt_Mute/Off"));
        Tap("Panel_Option/bt_Mute");
        Assert.False(Singleton<Sound>.Instance.Mute || SavedOption().isMute || Shown("Panel_Option/bt_Mute/Off"));

        Tap("Panel_Option/BT_Credit");
        Assert.True(Shown("Panel_Credit") && !Shown("Panel_Option"));
        Tap("Panel_Credit/BT_Back");
        Assert.True(Shown("Panel_Option") && !Shown("Panel_Credit"));

        Assert.Equal("Ball 1", Text("Panel_BallSlide/Scroll View/UIWrap Width/ball_001/Label"));
        Tap("Panel_Option/BT_Language");
        Assert.True(Shown("Panel_Language") && !Shown("Panel_Option"));
        // The chosen language is saved at once; the localized names of ball_001 and character_002
        // are checked after the restart below.
        Tap("Panel_Language/Scroll View/UIWrap Height/KOREA");
        Assert.Equal("KOREA", SavedOption().language);
        Assert.True(Shown("Panel_Option") && !Shown("Panel_Language"));

        Env.Menu(data);
        Assert.Equal("농구공 1", Text("Panel_BallSlide/Scroll View/UIWrap Width/ball_001/Label"));
        Assert.Equal("선수 2", Text("Panel_Character/Scroll View/UIWrap Width/character_002/Label"));
    }

    [Fact]
    public void WatchingTheAdGrantsFiveMinuteBuffsThatTheIconsFollowUntilTheyExpire()
    {
        Env.Menu();
        Assert.True(Shown("Panel_Menu/BT_Ads/CoinOFF") && Shown("Panel_Menu/BT_Ads/WindOFF") && !Shown("Panel_Menu/BT_Ads/CoinON"));
        Tap("Panel_Menu/BT_Ads/Ball");
        Assert.True(Shown("Panel_AdPopupAll"));
        Tap("Panel_AdPopupAll/BT_Play");
        Assert.False(Shown("Panel_AdPopupAll"));
        // The first ad grants one of the two buffs, never both, lasting 5 minutes. A frame later
        // its ON icon replaces its OFF icon.
        bool coinFirst = Game.coinIncreaseBuff;
        Assert.NotEqual(coinFirst, Game.windBreakBuff);
        Assert.True(Shown(coinFirst ? "Panel_GetCoinBuff" : "Panel_GetWindBuff"));
        DateTime end = coinFirst ? Env.Saved().coinIncreaseBuffTime : Env.Saved().windBreakBuffTime;
        Assert.InRange((end - DateTime.Now).TotalMinutes, 4.9, 5.0);
        Env.Frames(1);
        Assert.True(Shown(coinFirst ? "Panel_Menu/BT_Ads/CoinON" : "Panel_Menu/BT_Ads/WindON"));
        Assert.False(Shown(coinFirst ? "Panel_Menu/BT_Ads/CoinOFF" : "Panel_Menu/BT_Ads/WindOFF"));

        // The popup then offers only the other buff, and its ad grants it
        Tap(coinFirst ? "Panel_GetCoinBuff/BT_Close" : "Panel_GetWindBuff/BT_Close", "Panel_Menu/BT_Ads/Ball");
        string other = coinFirst ? "Panel_AdPopupWind" : "Panel_AdPopupCoin";
        Assert.True(Shown(other) && !Shown("Panel_AdPopupAll"));
        Tap(other + "/BT_Play");
        Env.Frames(1);
        Assert.True(Env.Saved().coinIncreaseBuff && Env.Saved().windBreakBuff);
        Assert.True(Shown("Panel_Menu/BT_Ads/CoinON") && Shown("Panel_Menu/BT_Ads/WindON"));
        // With both buffs held, the ad button's collider is off.
        Assert.False(At("Panel_Menu/BT_Ads/Ball").GetComponent<BoxCollider>().enabled);

        // Moving the coin buff's end into the past clears it within two frames, brings back its
        // OFF icon and enables the ad button again. The wind buff stays.
        Game.coinIncreaseBuffTime = DateTime.Now.AddSeconds(-1);
        Env.Frames(2);
        Assert.False(Env.Saved().coinIncreaseBuff);
        Assert.True(Env.Saved().windBreakBuff);
        Assert.True(Shown("Panel_Menu/BT_Ads/CoinOFF") && !Shown("Panel_Menu/BT_Ads/CoinON"));
        Assert.True(At("Panel_Menu/BT_Ads/Ball").GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void TutorialsShowOnAFirstStartUntilTheirBoxesAreChecked()
    {
        string data = Env.Menu();
        // A fresh save shows the skill tutorial first, and the buff tutorial once that one closes.
        Assert.True(Shown("Tutorial_Panel_Skill") && !Shown("Tutorial_Panel_Buff"));
        Tap("Tutorial_Panel_Skill/BT_Check");
        // Checking the box saves CanTutorialView as false for that tutorial, so the next start
        // skips it.
        Assert.False(Env.Saved().CanTutorialView["SkillDunk"]);
        Assert.True(Shown("Tutorial_Panel_Skill/BT_Check/check"));
        Tap("Tutorial_Panel_Skill/BT_Close");
        Assert.True(Shown("Tutorial_Panel_Buff") && !Shown("Tutorial_Panel_Skill"));

        Env.Menu(data);
        Assert.True(Shown("Tutorial_Panel_Buff") && !Shown("Tutorial_Panel_Skill"));
        // The box toggles: two taps leave Buff viewable and a third turns it off, so neither
        // tutorial shows on the next start.
        Tap("Tutorial_Panel_Buff/BT_Check", "Tutorial_Panel_Buff/BT_Check");
        Assert.True(Env.Saved().CanTutorialView["Buff"]);
        Tap("Tutorial_Panel_Buff/BT_Check");
        Assert.False(Env.Saved().CanTutorialView["Buff"]);
        Tap("Tutorial_Panel_Buff/BT_Close");
        Assert.False(Shown("Tutorial_Panel_Buff"));

        Env.Menu(data);
        Assert.False(Shown("Tutorial_Panel_Buff") || Shown("Tutorial_Panel_Skill"));
    }

    [Fact]
    public void BackKeyClosesPopupsInOrderThenTheQuitBoxQuits()
    {
        Env.Menu();
        Tap("Panel_Menu/BT_Ads/Ball");
        // Escape closes the topmost panel first: the skill tutorial, then the buff tutorial, then
        // the ad popup.
        Env.Do("key Escape");
        Assert.True(Shown("Tutorial_Panel_Buff") && !Shown("Tutorial_Panel_Skill") && Shown("Panel_AdPopupAll"));
        Env.Do("key Escape");
        Assert.True(!Shown("Tutorial_Panel_Buff") && Shown("Panel_AdPopupAll"));
        Env.Do("key Escape");
        Assert.True(!Shown("Panel_AdPopupAll") && Shown("Panel_Menu") && !Shown("Panel_GameEndBox"));

        Tap("Panel_Menu/BT_Option", "Panel_Option/BT_Language");
        Env.Do("key Escape");
        Assert.True(Shown("Panel_Option") && !Shown("Panel_Language"));
        Env.Do("key Escape");
        Assert.True(Shown("Panel_Menu") && !Shown("Panel_Option"));

        // From the Menu itself Escape opens the quit box, and a second Escape closes it. Only the
        // box's OK button requests quitting; Cancel and Escape do not.
        Env.Do("key Escape");
        Assert.True(Shown("Panel_GameEndBox") && !Shown("Panel_Menu"));
        Env.Do("key Escape");
        Assert.True(Shown("Panel_Menu") && !Shown("Panel_GameEndBox"));
        Env.Do("key Escape");
        Tap("Panel_GameEndBox/BT_Cancel");
        Assert.True(Shown("Panel_Menu") && !Shown("Panel_GameEndBox"));
        Env.Do("key Escape");
        Assert.False(Engine.QuitRequested);
        Tap("Panel_GameEndBox/BT_OK");
        Assert.True(Engine.QuitRequested);
    }
}
