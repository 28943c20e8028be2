/*
 * Drives the screen-level UI and the state saved with it. On Start it shows the start panel, draws
 * the level progress bar for the saved planet level, offers an offline reward computed from the
 * time since the last save, and sizes the booster grid. Planet level and last-open time live in
 * PlayerPrefs, while money goes through UpgradeValueManager.instance, which both the offline and
 * boss rewards credit. Pausing or quitting saves the time, but only once Start has finished. The
 * booster countdown it runs is read through boosterRemainingSeconds by UpgradeValueManager's
 * spawn-interval calculation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. UpgradeValueManager and SingleBigRocketManager reach the UI through it.
    /// </summary>
    public static UIManager instance;

    public GameObject gameStartPanel;
    public GameObject upgradePanel;
    public Text moneyText;
    /// <summary>
    /// Stays false until Start completes, so saveLastState cannot overwrite the saved open time
    /// before the offline reward has been computed from it.
    /// </summary>
    private bool isManagerInitialized;

    private double idleWinningPrize;
    /// <summary>
    /// Set to false only while a shown offline reward waits to be collected; saveLastState reads
    /// it.
    /// </summary>
    private bool isLastRewardCollected = true;

    //IdlePrize
    public Text idlePrizeText;
    public GameObject idlePrizePanel;

    //Level bar
    public Text first_step_label, second_step_label, third_step_label;
    public Image first_step_thin_part, second_step_thin_part, third_step_thin_part, boss_step_thin_part;
    public Image first_step_horizontal_part, second_step_horizontal_part, third_step_horizontal_part;

    //Boss Prize
    public GameObject bossPrizePanel;
    public Text bossPrizeText;
    private double bossPrize;


    //Booster
    public GameObject gridLayoutParentGo;
    public Button boosterButton;
    public Text boosterTimerText;
    [HideInInspector]
    public int boosterRemainingSeconds;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        gameStartPanel.SetActive(true);
        upgradePanel.SetActive(false);
        boosterRemainingSeconds = 0;
        arrangeLevel();
        calculateIdleWinningPrize();
        isManagerInitialized = true;

        //Booster UI adjust start
        var gridParentRect = gridLayoutParentGo.GetComponent<RectTransform>().rect;
        var cellsize = new Vector2(gridParentRect.width * 0.18f, 300);
        var spacedata = new Vector2(gridParentRect.width * 0.015f, 0);
        gridLayoutParentGo.GetComponent<GridLayoutGroup>().cellSize = cellsize;
        gridLayoutParentGo.GetComponent<GridLayoutGroup>().spacing = spacedata;
        //Booster UI adjust end
    }

    /// <summary>
    /// Maps the planet level to its band's three labelled steps plus a boss step one above the
    /// third, then darkens each step reached and the connector leading into it. Example: level 14
    /// falls in 13–20, so the steps read 13, 16 and 19 with boss 20, and only the first step turns
    /// black.
    /// </summary>
    void arrangeLevel()
    {
        int first_step_level = 1;
        int second_step_level = 2;
        int third_step_level = 3;

        if (PLANET_LEVEL >= 1 && PLANET_LEVEL <= 4)
        {
            first_step_level = 1;
            second_step_level = 2;
            third_step_level = 3;
        }
        else if (PLANET_LEVEL >= 5 && PLANET_LEVEL <= 8)
        {
            first_step_level = 5;
            second_step_level = 6;
            third_step_level = 7;
        }
        else if (PLANET_LEVEL >= 9 && PLANET_LEVEL <= 12)
        {
            first_step_level = 9;
            second_step_level = 10;
            third_step_level = 11;
        }
        else if (PLANET_LEVEL >= 13 && PLANET_LEVEL <= 20)
        {
            first_step_level = 13;
            second_step_level = 16;
            third_step_level = 19;
        }
        else if (PLANET_LEVEL >= 21 && PLANET_LEVEL <= 28)
        {
            first_step_level = 21;
            second_step_level = 24;
            third_step_level = 27;
        }
        else if (PLANET_LEVEL >= 29 && PLANET_LEVEL <= 36)
        {
            first_step_level = 29;
            second_step_level = 32;
            third_step_level = 35;
        }
        else if (PLANET_LEVEL >= 37 && PLANET_LEVEL <= 48)
        {
            first_step_level = 37;
            second_step_level = 43;
            third_step_level = 47;
        }
        else if (PLANET_LEVEL >= 49 && PLANET_LEVEL <= 60)
        {
            first_step_level = 49;
            second_step_level = 54;
            third_step_level = 59;
        }
        else
        {
            first_step_level = 61;
            second_step_level = 66;
            third_step_level = 72;
        }

        int boss_step_level = third_step_level + 1;

        first_step_label.text = string.Empty + first_step_level;
        second_step_label.text = string.Empty + second_step_level;
        third_step_label.text = string.Empty + third_step_level;

        // Everything is reset to white first, since the same images are reused for every band.
        first_step_thin_part.color = new Color(1, 1, 1, 1);
        second_step_thin_part.color = new Color(1, 1, 1, 1);
        third_step_thin_part.color = new Color(1, 1, 1, 1);
        boss_step_thin_part.color = new Color(1, 1, 1, 1);
        first_step_horizontal_part.color = new Color(1, 1, 1, 1);
        second_step_horizontal_part.color = new Color(1, 1, 1, 1);
        third_step_horizontal_part.color = new Color(1, 1, 1, 1);

        if (PLANET_LEVEL >= first_step_level)
        {
            first_step_thin_part.color = new Color(0, 0, 0, 1);
        }

        if (PLANET_LEVEL >= second_step_level)
        {
            first_step_horizontal_part.color = new Color(0, 0, 0, 1);
            second_step_thin_part.color = new Color(0, 0, 0, 1);
        }

        if (PLANET_LEVEL >= third_step_level)
        {
            second_step_horizontal_part.color = new Color(0, 0, 0, 1);
            third_step_thin_part.color = new Color(0, 0, 0, 1);
        }

        if (PLANET_LEVEL >= boss_step_level)
        {
            third_step_horizontal_part.color = new Color(0, 0, 0, 1);
            boss_step_thin_part.color = new Color(0, 0, 0, 1);
        }
    }

    public void gameStartClicked() {
        gameStartPanel.SetActive(false);
        upgradePanel.SetActive(true);
        GameController.instance.gameStartClicked();
    }

    public void levelUp()
    {
        // The setter writes PlayerPrefs, so the new level is saved at once.
        ++PLANET_LEVEL;    
        arrangeLevel();

        // Each listed level is the first level of a band, plus 73. Reaching one shows the boss
        // prize instead of an ad.
        if (PLANET_LEVEL == 5 || PLANET_LEVEL == 9 || PLANET_LEVEL == 13 || PLANET_LEVEL == 21 || PLANET_LEVEL == 29 || PLANET_LEVEL == 37 || PLANET_LEVEL == 49 || PLANET_LEVEL == 61 || PLANET_LEVEL == 73)
        {
            showBossPrizePanel();
        }
        else
        {
            AdManager.instance.showAd();
        }      
    }
   
    public void activeBooster()
    {
        // Stopping first makes a second activation restart the count at 60 instead of running two
        // timers.
        StopCoroutine("boosterTimer");
        StartCoroutine("boosterTimer");
    }

    //Sec to Time Text
    public string SecondToText(int time)
    {
        // Example: 75 gives 01:15, and 3725 gives 01:02:05.
        TimeSpan t = TimeSpan.FromSeconds(time);

        if (time >= 3600)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds);
        }
        return string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
    }
    
    private System.Collections.IEnumerator boosterTimer()
    {
        boosterRemainingSeconds = 60;
        boosterTimerText.text = SecondToText(boosterRemainingSeconds);
        while (true)
        {
            yield return new WaitForSeconds(1);
            boosterRemainingSeconds--;
            boosterTimerText.text = SecondToText(boosterRemainingSeconds);
            // Once the count reaches zero the label shows 1 Min instead of a time.
            if (boosterRemainingSeconds <= 0)
            {
                boosterTimerText.text = "1 Min";
            }
        }
    }

    public void setMoney(double amount)
    {
        // N0 rounds to a whole number with the current culture's group separators, e.g. 1234.6
        // shows as $1,235 under an English culture.
        moneyText.text = "$" + amount.ToString("N0");
    }

    public void showIdlePrizeMoneyPopUp()
    {
        idlePrizeText.text = "$ " + idleWinningPrize.ToString("N0");
        idlePrizePanel.SetActive(true);
    }

    /// <summary>
    /// multiplier scales the payout, so 2 doubles it. Setting the flag back to true lets the next
    /// save move the open time forward.
    /// </summary>
    public void collectIdlePrizeClicked(int multiplier)
    {
        isLastRewardCollected = true;
        UpgradeValueManager.instance.earnMoney(idleWinningPrize * multiplier);
        idleWinningPrize = 0;
        idlePrizePanel.SetActive(false);
    }

    public void showBossPrizePanel()
    {
        // The prize is the sum of the current prices of upgrades 1, 2, 3 and 5, so it grows as
        // those are bought.
        bossPrize = UpgradeValueManager.instance.getUpgradeValue(1) + UpgradeValueManager.instance.getUpgradeValue(2)
            + UpgradeValueManager.instance.getUpgradeValue(3) + UpgradeValueManager.instance.getUpgradeValue(5);
        bossPrizeText.text = "$ " + bossPrize.ToString("N0");
        bossPrizePanel.SetActive(true);
    }

    public void collectBossPrize(int multiplier)
    {
        UpgradeValueManager.instance.earnMoney(bossPrize * multiplier);
        bossPrizePanel.SetActive(false);
        bossPrize = 0;        
    }

    private void calculateIdleWinningPrize()
    {
        // MinValue means no time was ever saved, so a first launch earns nothing.
        if (LastOpenDate == DateTime.MinValue)
        {
            return;
        }

        double totalPassedSeconds = (DateTime.Now - LastOpenDate).TotalSeconds;
       
        Debug.Log(" $$$ totalPassedSeconds : " + totalPassedSeconds);
        // Elapsed time is capped at one day, and a clock set back counts as zero. For example, 30
        // hours away pays for 86400 seconds.
        if (totalPassedSeconds >= 24 * 60 * 60)
        {
            totalPassedSeconds = 24 * 60 * 60;
        }
        else if (totalPassedSeconds < 0)
        {
            totalPassedSeconds = 0;
        }

        idleWinningPrize = UpgradeValueManager.instance.getIdleWinningForOneSecond() * totalPassedSeconds;
        // A reward under 5 is neither shown nor credited. The flag stays true, so the next save
        // starts the offline period again.
        if (idleWinningPrize >= 5)
        {
            isLastRewardCollected = false;
            showIdlePrizeMoneyPopUp();
        }
    }

    public DateTime LastOpenDate
    {
        get
        {
            // A missing key yields MinValue's own text, and text that fails to parse also gives
            // MinValue.
            if (DateTime.TryParse(PlayerPrefs.GetString(nameof(LastOpenDate), DateTime.MinValue.ToString()), out DateTime date))
                return date;
            return DateTime.MinValue;
        }
        set { PlayerPrefs.SetString(nameof(LastOpenDate), value.ToString()); }
    }

    public void saveLastState()
    {
        if (!isManagerInitialized)
        {
            return;
        }

        // Until a shown offline reward is collected, the first saved time is kept, so the
        // uncollected offline period keeps growing instead of being lost.
        if (isLastRewardCollected)
        {
            LastOpenDate = DateTime.Now;
        }
        else
        {
            if (LastOpenDate.Equals(DateTime.MinValue))
            {
                LastOpenDate = DateTime.Now;
            }
        }
    }

    private void OnApplicationQuit()
    {
        // Quitting goes through the pause path, so the open time is saved either way.
        OnApplicationPause(true);
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            saveLastState();
        }
    }

    /// <summary>
    /// Saved planet level, 1 when nothing is stored. Every read and write goes to PlayerPrefs.
    /// </summary>
    public int PLANET_LEVEL
    {
        get
        {
            return PlayerPrefs.GetInt(nameof(PLANET_LEVEL), 1);
        }

        set
        {
            PlayerPrefs.SetInt(nameof(PLANET_LEVEL), value);
        }
    }
}
