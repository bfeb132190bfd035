/*
 * Plays the game's jobs from end to end: the main menu, level select, shop, a mission and its end
 * panel, pause, the endless run and the save. Each test starts from the start program's scenes
 * through Play and acts by clicks, drags, key presses or direct DataCarrier calls. It lets time
 * pass, then reads scene objects, texts, saved figures and printed output. Ads and links only
 * print lines, which Play.Output catches as text. Play.Start with keepSave reads the previous save
 * back.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// One test a job of the game, from the start program's scenes and typed commands.
public class JobTests
{
    [Fact]
    public void MainMenuShowsTheBannerAnimatesTheHeroAndOpensItsLinks()
    {
        Assert.Contains("[ad] banner shown", Play.Output(() => Play.Start()));
        // Health level 2 is saved before the menu loads, so the menu hero wears the megastar2
        // torso.
        DataCarrier.instance.AddUpgrade("health", 2);
        SceneChanger.instance.LoadScene("Entrance");
        Play.Wait(1);
        var menu = Play.Find<MenuAnimation>();
        Assert.NotEqual(0, menu.anim.GetFloat("aimAngle"));
        Assert.NotEmpty(Object.FindObjectsOfType<Bullet>());
        Assert.Equal("megastar2/Torso", menu.upgrade.mainSprites[0].sprite.name);
        string links = Play.Output(() =>
        {
            Play.Run("click", "EntranceOverseer", "RateUs");
            Play.Run("click", "EntranceOverseer", "MoreGames");
            Play.Run("click", "EntranceOverseer", "PrivacyPolicy");
        });
        // Each of the three links prints one Open URL line, and splitting on that text gives one
        // more piece than there are matches.
        Assert.Equal(3, links.Split("Open URL: https://").Length - 1);
        Assert.Contains("[ad] banner hidden", Play.Output(() => Play.Run("click", "EntranceOverseer", "LevelSelect")));
        Assert.Equal("LevelSelect", Play.Scene);
    }

    [Fact]
    public void LevelSelectShowsProgressAndPicksAMission()
    {
        Play.Start();
        DataCarrier.instance.SetMission("M2", 2);
        Play.Run("click", "EntranceOverseer", "LevelSelect");
        LevelSelector[] levels = Object.FindObjectsOfType<LevelSelector>();
        // Mission values read as 0 locked, 1 open and 2 done. With M2 at 2, the first two buttons
        // work, only M2 shows its mark, and locked M3 is drawn at half alpha.
        Assert.Equal(new[] { true, true, false }, levels.Select(l => l.button.interactable));
        Assert.Equal(new[] { false, true, false }, levels.Select(l => l.completedMark.activeSelf));
        Assert.Equal(0.5f, levels[2].button.alpha);
        Play.Run("click", "LevelSelectOverseer", "SetMission", "M2");
        Assert.Equal("Upgrades", Play.Scene);
        Assert.Equal("M2", DataStore.instance.selectedScene);
        // Back from the shop returns to level select, whose MainMenu button leads to Entrance.
        Play.Run("click", "ShopOverseer", "Back");
        Play.Run("click", "LevelSelectOverseer", "MainMenu");
        Assert.Equal("Entrance", Play.Scene);
    }

    [Fact]
    public void ShopSellsUpgradesEquipsPowersAndPaysForAVideo()
    {
        Play.Start();
        DataCarrier.instance.SetMission("M3", 1);
        Play.Run("click", "EntranceOverseer", "LevelSelect");
        Play.Run("click", "LevelSelectOverseer", "SetMission", "M3");
        Assert.Equal("Mission 03", Play.Text("Mission"));
        // With no credits the purchase is refused with a red message, and health stays at 0.
        Play.Run("click", "health", "Buy");
        Text refusal = Object.FindObjectsOfType<Text>().Single(t => t.text == "Not enough credits");
        Assert.Equal(Color.red, refusal.color);
        Assert.Equal(0, Play.Data("health"));

        // The video pays 500 credits after a short wait. Health level 1 then costs 100, leaving
        // 400, and the next level is priced at 200.
        Play.Run("click", "ShopOverseer", "ShowVideo");
        Play.Wait(0.1f);
        Assert.Equal("500", Play.Text("Credits"));
        Play.Run("click", "health", "Buy");
        Assert.Equal(new[] { 1, 400 }, new[] { Play.Data("health"), Play.Data("credits") });
        Assert.Equal("1/" + Scenes.MaxLevel, Play.Text("healthLevel"));
        Assert.Equal("200", Play.Text("healthPrice"));
        Assert.Equal("megastar1/Torso", ShopOverseer.instance.upgrader.mainSprites[0].sprite.name);

        // Boost is set to the top level directly in the data, so LoadData is needed to refresh the
        // shop. The price then reads MAX, and Buy changes neither the level nor the 9400 credits
        // (400 plus 9000).
        DataCarrier.instance.upgradesD["boost"].data = Scenes.MaxLevel;
        DataCarrier.instance.AddCurrency("credits", 9000);
        ShopOverseer.instance.LoadData();
        Assert.Equal("MAX", Play.Text("boostPrice"));
        Play.Run("click", "boost", "Buy");
        Assert.Equal(new[] { Scenes.MaxLevel, 9400 }, new[] { Play.Data("boost"), Play.Data("credits") });

        Play.Run("click", "rocket", "Equip");
        Assert.Equal("rocket", DataCarrier.instance.equippedD["power"].data);
        // Of the three power labels, every one present reads Equipped, and rocket's label is among
        // them.
        Assert.Equal(new[] { "Equipped" }, new[] { "shield", "boost", "rocket" }.Select(p => Play.Text(p + "Equipped")).Where(t => t != null).Distinct());
        Assert.NotNull(GameObject.Find("rocketEquipped"));

        Play.Run("key", "Escape");
        Assert.Equal("LevelSelect", Play.Scene);
        Play.Run("click", "LevelSelectOverseer", "SetMission", "M1");
        Play.Run("click", "ShopOverseer", "StartGame");
        Assert.Equal("M1", Play.Scene);
    }

    [Fact]
    public void HeroRunsOnGeneratedGroundAndShootsEnemiesDown()
    {
        Play.Start("M1");
        BasicUnit hero = PrimaryOverseer.instance.hero;
        Play.Wait(2.5f);
        // The hero runs on its own: after 2.5 seconds it is past x 8, grounded at height 0, on
        // more than four generated tiles.
        Assert.True(hero.transform.position.x > 8);
        Assert.Equal(0, hero.transform.position.y, 1);
        Assert.True(hero.GetComponent<Locomotor>().grndChk.onGround);
        Assert.True(Object.FindObjectsOfType<WorldTile>().Length > 4);
        Play.Run("drag", "ShootStick", "1", "0");
        Play.Wait(2.5f);
        Assert.True(PrimaryOverseer.instance.kills > 0);
        hero.TakeDamage(15);
        // One frame lets the health bar catch up, after which its x scale equals hp over maxHp to
        // three places.
        Play.Wait(Program.Frame);
        Assert.Equal(hero.hp / hero.maxHp, Play.Find<ObjectBarDisplay>().bar.localScale.x, 3);
    }

    [Fact]
    public void MissionEndsInSuccessOrInFailure()
    {
        Play.Start("M1");
        Play.Run("drag", "ShootStick", "1", "0");
        string shown = Play.Output(() =>
        {
            // Up to 1000 frames pass until the end title appears, and the interstitial line
            // printed meanwhile is caught.
            for (int frame = 0; frame < 1000 && GameObject.Find("MissionTitle") == null; frame++)
                Play.Wait(Program.Frame);
        });
        Assert.Contains("[ad] interstitial shown", shown);
        // The end buttons stay hidden for the first 0.3 seconds and appear by 0.6.
        Play.Wait(0.3f);
        Assert.Null(GameObject.Find("Buttons"));
        Play.Wait(0.3f);
        Assert.NotNull(GameObject.Find("Buttons"));
        Assert.Equal("Mission Success", Play.Text("MissionTitle"));
        Assert.Equal("200 Credits", Play.Text("BonusAmount"));
        // The pay is the 200 bonus plus 5 per kill. M1 becomes 2 and M2 becomes 1, and M2 is
        // selected next, so the Next button exists.
        Assert.Equal(200 + 5 * PrimaryOverseer.instance.kills, Play.Data("credits"));
        Assert.Equal(new[] { 2, 1 }, new[] { Play.Data("M1"), Play.Data("M2") });
        Assert.Equal("M2", DataStore.instance.selectedScene);
        Assert.NotNull(GameObject.Find("NextButton"));

        SceneChanger.instance.LoadScene("M2");
        Play.Wait(3);
        // Placed at (20, -5), below the height-0 ground, the hero is dead within two seconds. The
        // failure shows a red title, leaves M2 at 1 and shows no Next button.
        PrimaryOverseer.instance.hero.transform.position = new Vector3(20, -5);
        Assert.Contains("[ad] interstitial shown", Play.Output(() => Play.Wait(2)));
        Assert.True(PrimaryOverseer.instance.hero.isDead);
        Assert.Equal("Mission Failed", Play.Text("MissionTitle"));
        Assert.Equal(Color.red, GameObject.Find("MissionTitle").GetComponent<Text>().color);
        Assert.Equal(1, Play.Data("M2"));
        Assert.Null(GameObject.Find("NextButton"));
    }

    [Fact]
    public void EndlessRunEndsWithScoreTimeAndBestTime()
    {
        Play.Start("Endless");
        Play.Wait(3);
        // ReportKill's argument is added to the score, shown as 10.
        PrimaryOverseer.instance.ReportKill(10);
        Play.Run("click", "PrimaryOverseer", "QuitGame");
        Play.Wait(2);
        Assert.Equal("10", Play.Text("Score"));
        // The time reads m:ss.hh, and the best is saved in whole seconds, here 4. A second run
        // quit at once shows its time but no NewBest, and the best stays 4.
        Assert.Matches(@"^0:04\.\d\d$", Play.Text("Time"));
        Assert.NotNull(GameObject.Find("NewBest"));
        Assert.Equal(4, Play.Data("endless"));

        Play.Run("click", "PrimaryOverseer", "Restart");
        Play.Run("click", "PrimaryOverseer", "QuitGame");
        Play.Wait(2);
        Assert.NotNull(GameObject.Find("Time"));
        Assert.Null(GameObject.Find("NewBest"));
        Assert.Equal(4, Play.Data("endless"));
    }

    [Fact]
    public void PauseStopsTheGameUnderItsPanel()
    {
        Play.Start("M1");
        Play.Wait(1);
        Assert.Contains("[ad] banner shown", Play.Output(() => Play.Run("click", "PauseManager", "Pause")));
        float time = PrimaryOverseer.instance.gameTime, x = PrimaryOverseer.instance.hero.transform.position.x;
        Play.Wait(1);
        // While paused, neither game time nor the hero's x changes over a second.
        Assert.Equal(new[] { time, x }, new[] { PrimaryOverseer.instance.gameTime, PrimaryOverseer.instance.hero.transform.position.x });
        Assert.Equal("Paused", Play.Text("PausePanel"));
        Play.Run("click", "PauseManager", "UnPause");
        Play.Wait(0.5f);
        Assert.True(PrimaryOverseer.instance.gameTime > time);
        Assert.Null(GameObject.Find("PausePanel"));
    }

    [Fact]
    public void EndPanelButtonsLoadScenesThatRun()
    {
        Play.Start();
        // Each round starts M1, quits, and waits for the end panel, which sets the time scale to
        // 0. Each button must then load its scene and put the scale back to 1.
        foreach (var (button, scene) in new[] { ("Restart", "M1"), ("Shop", "Upgrades"), ("LevelSelect", "LevelSelect"), ("MainMenu", "Entrance") })
        {
            SceneChanger.instance.LoadScene("M1");
            Play.Wait(2 * Program.Frame);
            Play.Run("click", "PrimaryOverseer", "QuitGame");
            Play.Wait(2);
            Assert.Equal(0, Time.timeScale);
            Play.Run("click", "PrimaryOverseer", button);
            Assert.Equal(scene, Play.Scene);
            Assert.Equal(1, Time.timeScale);
        }
        Play.Run("click", "EntranceOverseer", "LevelSelect");
        Play.Run("click", "LevelSelectOverseer", "SetMission", "M1");
        Play.Run("click", "ShopOverseer", "StartGame");
        Play.Wait(0.5f);
        // After the menu round trip, 0.5 seconds of waiting give over 0.4 of game time, so the new
        // mission runs.
        Assert.True(PrimaryOverseer.instance.gameTime > 0.4f);
    }

    [Fact]
    public void SavedDataIsReadBackCountsGamesAndIsWiped()
    {
        Play.Start();
        DataCarrier.instance.AddCurrency("credits", 120);
        DataCarrier.instance.EquipItem("power", "boost");
        DataCarrier.instance.SetMission("M2", 1);
        DataCarrier.instance.AddUpgrade("damage", 1);
        DataCarrier.instance.SetHigh("endless", 42.5f);
        // The restart reads the file back, and the high figure 42.5 returns as the whole number
        // 42.
        Play.Start(keepSave: true);
        Assert.Equal(new[] { 120, 1, 1, 42 }, new[] { "credits", "M2", "damage", "endless" }.Select(Play.Data));
        Assert.Equal("boost", DataCarrier.instance.equippedD["power"].data);

        // From a fresh count only the fifth AddGame returns true. The count of six survives a
        // restart, and the seventh call returns false.
        Assert.Equal(new[] { false, false, false, false, true, false }, Enumerable.Range(0, 6).Select(_ => DataCarrier.instance.AddGame()));
        Play.Start(keepSave: true);
        Assert.Equal(6, DataCarrier.instance.gamesPlayed);
        Assert.False(DataCarrier.instance.AddGame());

        // WipeData restores the defaults (M1 open at 1, shield equipped) and deletes the prefs
        // file. It also empties the stored keys, so GetInt falls back to its default.
        DataCarrier.instance.WipeData();
        Assert.Equal(new[] { 0, 1, 0, 0, 0 }, new[] { "credits", "M1", "M2", "damage", "endless" }.Select(Play.Data));
        Assert.Equal("shield", DataCarrier.instance.equippedD["power"].data);
        Assert.False(File.Exists("PlayerPrefs.txt"));
        Assert.Equal(-1, PlayerPrefs.GetInt("credits", -1));
    }
}
