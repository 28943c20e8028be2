/*
 * Checks the game's rules with the engine classes defined here: each test loads a scene with
 * Scenes, calls the methods the buttons call, holds keys or runs frames at 60 a second, then
 * checks money, texts, panels and positions. The constructor wipes the saved preferences, so a
 * test that writes preferences before Scenes.planet sets the state that scene starts from. Money
 * checks rest on the values Scenes.planet sets, such as a first hit paying 10.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Read through the static instance each time, since every Scenes.planet call creates new
    /// behaviours.
    /// </summary>
    static UIManager ui => UIManager.instance;
    static UpgradeValueManager upgrades => UpgradeValueManager.instance;

    public GameTests()
    {
        // Preferences live in playerprefs.txt, so without this a test would start from whatever
        // the previous test saved.
        PlayerPrefs.DeleteAll();
    }

    [Fact]
    public void startHidesTheStartPanelAndLaunchesRockets()
    {
        Scenes.planet();
        // Three seconds before the start click earn nothing; rockets are launched only after
        // gameStartClicked.
        Scenes.run(180);
        Assert.Equal(0, upgrades.MONEY);

        ui.gameStartClicked();
        Assert.False(ui.gameStartPanel.activeSelf);
        Assert.True(ui.upgradePanel.activeSelf);
        Scenes.run(180);
        Assert.True(upgrades.MONEY > 0);
    }

    [Fact]
    public void rocketHitsEarnMoneyAndADestroyedPlanetRaisesTheLevel()
    {
        Scenes.planet();
        ui.gameStartClicked();
        // After 118 frames exactly one hit of 10 has been paid and taken off the planet's 100.
        Scenes.run(118);
        Assert.Equal("$10", ui.moneyText.text);
        Assert.Equal(90, GameController.instance.planetHealthLeft);

        // 300 more frames bring enough hits to destroy the planet, and the level goes from 1 to 2.
        Scenes.run(300);
        Assert.Equal(2, ui.PLANET_LEVEL);
    }

    [Fact]
    public void anUpgradeIsBoughtOnlyWithEnoughMoneyAndUpgrade1RaisesLaterHits()
    {
        Scenes.planet();
        // With no money the click leaves upgrade 1 at LVL1.
        upgrades.upgradeButtonClicked(1);
        Assert.Equal("LVL1", upgrades.upgrade_1_level_text.text);

        upgrades.earnMoney(100);
        upgrades.upgradeButtonClicked(1);
        Assert.Equal("LVL2", upgrades.upgrade_1_level_text.text);
        // Buying LVL2 cost 11, leaving 89 of the 100; 11 matches getUpgradeValue(1) in the formula
        // test.
        Assert.Equal(89, upgrades.MONEY);

        ui.gameStartClicked();
        Scenes.run(120);
        // With upgrade 1 at LVL2 the first hit pays 12 instead of 10.
        Assert.Equal(89 + 12, upgrades.MONEY);
    }

    [Fact]
    public void keyMAddsAHundredAndKeyDClearsTheSavedValues()
    {
        Scenes.planet();
        // Three held frames of M still add 100 only once.
        Scenes.hold(KeyCode.M, 3);
        Assert.Equal(100, upgrades.MONEY);

        ui.PLANET_LEVEL = 3;
        Scenes.hold(KeyCode.D, 1);
        Assert.Equal(1, ui.PLANET_LEVEL);
        // D also removes the saved MONEY key, so GetString falls back to "none".
        Assert.Equal("none", PlayerPrefs.GetString("MONEY", "none"));
    }

    [Fact]
    public void theLevelBarShowsTheBandOfTheLevelAndDarkensWhatIsReached()
    {
        // Saved before loading, so the scene starts at level 16, whose band is labelled 13, 16, 19
        // with the first three bar parts dark.
        PlayerPrefs.SetInt("PLANET_LEVEL", 16);
        Scenes.planet();
        Assert.Equal(new[] { "13", "16", "19" }, new[] { ui.first_step_label.text, ui.second_step_label.text, ui.third_step_label.text });
        var parts = new[] { ui.first_step_thin_part, ui.first_step_horizontal_part, ui.second_step_thin_part, ui.second_step_horizontal_part, ui.third_step_thin_part, ui.third_step_horizontal_part, ui.boss_step_thin_part };
        Assert.Equal(new[] { true, true, true, false, false, false, false }, parts.Select(part => part.color.r == 0));
    }

    [Fact]
    public void levelUpToTheFirstLevelOfABandShowsTheBossPrizeAndOtherwiseAnAd()
    {
        Scenes.planet();
        // Going from level 4 to 5 shows the boss prize and no ad; the next level-up, to 6, shows
        // one ad.
        ui.PLANET_LEVEL = 4;
        ui.levelUp();
        Assert.Equal(5, ui.PLANET_LEVEL);
        Assert.True(ui.bossPrizePanel.activeSelf);
        Assert.Equal(0, AdManager.instance.adsShown);

        ui.levelUp();
        Assert.Equal(1, AdManager.instance.adsShown);
    }

    [Fact]
    public void theBossPrizeIsPaidTimesTheMultiplier()
    {
        Scenes.planet();
        ui.showBossPrizePanel();
        // With the starting values the boss prize reads 44, and collecting it with multiplier 2
        // pays 88.
        Assert.Equal("$ 44", ui.bossPrizeText.text);

        ui.collectBossPrize(2);
        Assert.Equal(88, upgrades.MONEY);
        Assert.False(ui.bossPrizePanel.activeSelf);
    }

    [Fact]
    public void theOfflinePrizeIsShownOnTheNextStartAndKeepsItsTimeUntilCollected()
    {
        Scenes.planet();
        Assert.False(ui.idlePrizePanel.activeSelf);
        // Quitting saves the open time so that the next load can measure the time away.
        Engine.quit();
        Assert.NotEqual(DateTime.MinValue, ui.LastOpenDate);

        var anHourAgo = DateTime.Now.AddHours(-1).ToString();
        PlayerPrefs.SetString("LastOpenDate", anHourAgo);
        Scenes.planet();
        Assert.True(ui.idlePrizePanel.activeSelf);
        // An hour away gives a prize of 152, and collecting it with multiplier 2 pays 304.
        Assert.Equal("$ 152", ui.idlePrizeText.text);
        Engine.quit();
        // Quitting while the prize is still uncollected keeps the old saved time.
        Assert.Equal(anHourAgo, PlayerPrefs.GetString("LastOpenDate", ""));

        ui.collectIdlePrizeClicked(2);
        Assert.Equal(304, upgrades.MONEY);
        Assert.False(ui.idlePrizePanel.activeSelf);
        Engine.quit();
        // Once the prize is collected, quitting saves a new time.
        Assert.NotEqual(anHourAgo, PlayerPrefs.GetString("LastOpenDate", ""));
    }

    [Fact]
    public void theBoosterCountsDownFromAMinuteAndHalvesTheSpawnInterval()
    {
        Scenes.planet();
        ui.gameStartClicked();
        ui.activeBooster();
        // 240 frames are 4 seconds, so the timer goes from 01:00 to 00:56, and the hits in those
        // seconds pay 80.
        Assert.Equal("01:00", ui.boosterTimerText.text);
        Scenes.run(240);
        Assert.Equal("00:56", ui.boosterTimerText.text);
        Assert.Equal(80, upgrades.MONEY);

        Scenes.run(3600);
        // 3600 more frames are a full minute: the text then reads "1 Min" and the interval reads
        // 0.49 to three decimals.
        Assert.Equal("1 Min", ui.boosterTimerText.text);
        Assert.Equal(0.49f, upgrades.getSpawnIntervalSeconds(), 3);
    }

    [Fact]
    public void theBigRocketIsRefusedBeforeTheStartAndDuringItsCooldown()
    {
        Scenes.planet();
        Scenes.run(130);
        // Before the start click the tap does nothing, so the curtain stays hidden.
        Scenes.bigRocket.tapped();
        Assert.False(Scenes.bigRocket.perde.activeSelf);

        ui.gameStartClicked();
        Scenes.bigRocket.tapped();
        Scenes.bigRocket.tapped();
        // The second tap is refused; 120 frames later the money is one plain hit of 10 plus one
        // big rocket of 10 × 5 = 50.
        Assert.True(Scenes.bigRocket.perde.activeSelf);
        Scenes.run(120);
        Assert.Equal(10 + 50, upgrades.MONEY);
    }

    [Fact]
    public void theCharacterWalksClimbsTheRiseStopsAtTheWallJumpsAndStopsAtTheCeiling()
    {
        Scenes.terrain();
        Scenes.run(60);
        var character = Scenes.character.transform;
        // Within 60 frames the character falls from y 22 and rests at -12.
        Assert.Equal(new Vector3(0, -12, 0), character.localPosition);

        Scenes.hold(KeyCode.D, 3);
        // Three frames of D move it 9 units, 3 a frame.
        Assert.Equal(new Vector3(9, -12, 0), character.localPosition);
        Scenes.hold(KeyCode.D, 40);
        // 40 more frames end at x 46 and y -8 rather than 40 frames' worth further; the body's x
        // scale is -1, which the console program prints as facing right.
        Assert.Equal(new Vector3(46, -8, 0), character.localPosition);
        Assert.Equal(-1, Scenes.character.body.localScale.x);
        // A jump from there goes above 40 and lands back at y -8.
        Assert.True(jumpPeak() > 40);
        Assert.Equal(-8, character.localPosition.y);

        Scenes.hold(KeyCode.A, 60);
        // Walking left stops at x -46 at y -12, and a jump there peaks at exactly 10 before coming
        // back to -12.
        Assert.Equal(new Vector3(-46, -12, 0), character.localPosition);
        Assert.Equal(1, Scenes.character.body.localScale.x);
        Assert.Equal(10, jumpPeak());
        Assert.Equal(-12, character.localPosition.y);
    }

    static float jumpPeak()
    {
        // One held frame starts the jump; the 120 frames after it, two seconds, record the highest
        // y reached.
        Scenes.hold(KeyCode.W, 1);
        float peak = float.MinValue;
        for (int i = 0; i < 120; i++)
        {
            Scenes.run(1);
            peak = Math.Max(peak, Scenes.character.transform.localPosition.y);
        }
        return peak;
    }

    [Fact]
    public void upgradeValuesFollowTheirFormulasAndLimits()
    {
        Scenes.planet();
        Assert.Equal(11, upgrades.getUpgradeValue(1));
        PlayerPrefs.SetInt("UPGRADE_4_LEVEL", 5);
        // Saved levels are read at call time, so setting UPGRADE_4_LEVEL to 5 changes the value at
        // once.
        Assert.Equal(16, upgrades.getUpgradeValue(4));
        Assert.Equal(100, upgrades.getUpgradeValue(6));

        ui.PLANET_LEVEL = 10;
        // At planet level 10 a hit is worth 2, and the interval and extra speed checked below
        // change with their saved levels in the same way.
        Assert.Equal(2, upgrades.getDamageValue());
        PlayerPrefs.SetInt("UPGRADE_2_LEVEL", 40);
        Assert.Equal(0.2f, upgrades.getSpawnIntervalSeconds());
        PlayerPrefs.SetInt("UPGRADE_3_LEVEL", 30);
        Assert.Equal(5, upgrades.getGravityExtraSpeed());
    }

    [Fact]
    public void secondsAreShownWithHoursOnlyFromAnHourUp()
    {
        Scenes.planet();
        Assert.Equal("01:15", ui.SecondToText(75));
        // Below an hour the text is mm:ss, so 75 reads 01:15; from an hour up it is hh:mm:ss, so
        // 3725 = 1 h 2 min 5 s reads 01:02:05.
        Assert.Equal("01:02:05", ui.SecondToText(3725));
    }

    [Fact]
    public void theOfflineTimeIsCappedAtADayAndAClockMovedBackGivesNothing()
    {
        PlayerPrefs.SetString("LastOpenDate", DateTime.Now.AddDays(-3).ToString());
        Scenes.planet();
        // Three days away pays the same as one day, 24 × 152 = 3648, written with the current
        // culture's group separator.
        Assert.Equal("$ " + 3648.ToString("N0"), ui.idlePrizeText.text);

        PlayerPrefs.SetString("LastOpenDate", DateTime.Now.AddHours(1).ToString());
        Scenes.planet();
        // A saved time an hour in the future pays nothing.
        ui.collectIdlePrizeClicked(1);
        Assert.Equal(0, upgrades.MONEY);
    }
}
