/*
 * Holds the player's money and five upgrade levels and turns them into prices and gameplay
 * numbers. The balance lives in localMoney. Each checkButtonStates call copies it into PlayerPrefs
 * and refreshes the UI, and earnMoney and every successful purchase make that call. Each upgrade's
 * price grows exponentially with its saved level, and the damage, spawn-interval and extra-gravity
 * getters also turn levels into gameplay values. UIManager supplies the money label and the planet
 * level and booster state those values depend on.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeValueManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake. UIManager reads prices and credits rewards through it.
    /// </summary>
    public static UpgradeValueManager instance;

    //Constants
    public double u1_first_multiplier;
    public double u2_first_multiplier;
    public double u3_first_multiplier;
    public double u4_first_multiplier;
    public double u5_first_multiplier;
    /// <summary>
    /// The second multipliers set each price's growth rate per level and the first ones scale its
    /// base (see getUpgradeValue).
    /// </summary>
    public double u1_second_multiplier, u2_second_multiplier, u3_second_multiplier, u4_second_multiplier, u5_second_multiplier;

    public Image upgrade_1_panel, upgrade_2_panel, upgrade_3_panel, upgrade_4_panel, upgrade_5_panel;
    public Text upgrade_1_level_text, upgrade_2_level_text, upgrade_3_level_text, upgrade_4_level_text, upgrade_5_level_text;
    public Text upgrade_1_prize_text, upgrade_2_prize_text, upgrade_3_prize_text, upgrade_4_prize_text, upgrade_5_prize_text;

    /// <summary>
    /// Working balance. The PlayerPrefs copy behind MONEY is written from it only in
    /// checkButtonStates.
    /// </summary>
    double localMoney;


    Color enabledColor = new Color(1, 1, 1, 1);
    /// <summary>
    /// The same white at alpha 100/255, about 0.39, dims upgrades the player cannot afford.
    /// </summary>
    Color disabledColor = new Color(1, 1, 1, 100f/255f);


    private void Awake()
    {
        instance = this;
    }

    void Start()
    {        
        // The saved balance is loaded once, and from here on localMoney is the working copy.
        localMoney = MONEY;
        UIManager.instance.setMoney(localMoney);
        checkButtonStates();
    }

    private void Update()
    {
        //Key inputs for changes
        if (Input.GetKeyDown(KeyCode.M))
        {
            earnMoney(100);
        }
        // D erases every PlayerPrefs key, so money, levels, planet level and saved open time all
        // fall back to their defaults on their next read.
        if (Input.GetKeyDown(KeyCode.D))
        {
            PlayerPrefs.DeleteAll();
        }
    }

    public void earnMoney(double amount)
    {
        localMoney += amount;
        // Saving and redrawing happen here, so callers need not call checkButtonStates themselves.
        checkButtonStates();
    }

    public void checkButtonStates()
    {
        // Every refresh also saves the balance, cut to a whole number by the MONEY setter.
        MONEY = localMoney;
        UIManager.instance.setMoney(localMoney);

        // A panel is drawn at full colour only when the balance covers that upgrade's current
        // price. Its level label and price are redrawn from the saved level.
        upgrade_1_panel.color = localMoney >= getUpgradeValue(1) ? enabledColor : disabledColor;
        upgrade_1_level_text.text = "LVL" + UPGRADE_1_LEVEL;        
        upgrade_1_prize_text.text = "$ " + getUpgradeValue(1).ToString("N0");

        upgrade_2_panel.color = localMoney >= getUpgradeValue(2) ? enabledColor : disabledColor;
        upgrade_2_level_text.text = "LVL" + UPGRADE_2_LEVEL;
        upgrade_2_prize_text.text = "$ " + getUpgradeValue(2).ToString("N0");

        upgrade_3_panel.color = localMoney >= getUpgradeValue(3) ? enabledColor : disabledColor;
        upgrade_3_level_text.text = "LVL" + UPGRADE_3_LEVEL;
        upgrade_3_prize_text.text = "$ " + getUpgradeValue(3).ToString("N0");

        upgrade_4_panel.color = localMoney >= getUpgradeValue(4) ? enabledColor : disabledColor;
        upgrade_4_level_text.text = "LVL" + UPGRADE_4_LEVEL;
        upgrade_4_prize_text.text = "$ " + getUpgradeValue(4).ToString("N0");

        upgrade_5_panel.color = localMoney >= getUpgradeValue(5) ? enabledColor : disabledColor;
        upgrade_5_level_text.text = "LVL" + UPGRADE_5_LEVEL;       
        upgrade_5_prize_text.text = "$ " + getUpgradeValue(5).ToString("N0");
    }

    public void upgradeButtonClicked(int upgradeType)
    {        
        // An unknown type buys nothing.
        double requiredMoneyValue;
        // Each case checks the price at the current level, subtracts it, raises the level (which
        // raises the next price), then saves and redraws. A click the player cannot afford changes
        // nothing.
        switch (upgradeType)
        {
            case 1:
                requiredMoneyValue = getUpgradeValue(upgradeType);

                if (localMoney >= requiredMoneyValue)
                {
                    localMoney -= requiredMoneyValue;
                    UPGRADE_1_LEVEL++;                    
                    checkButtonStates();
                }
                break;
            case 2:
                requiredMoneyValue = getUpgradeValue(upgradeType);

                if (localMoney >= requiredMoneyValue)
                {
                    localMoney -= requiredMoneyValue;
                    UPGRADE_2_LEVEL++;
                    checkButtonStates();
                }
                break;
            case 3:
                requiredMoneyValue = getUpgradeValue(upgradeType);

                if (localMoney >= requiredMoneyValue)
                {
                    localMoney -= requiredMoneyValue;
                    UPGRADE_3_LEVEL++;
                    checkButtonStates();
                }
                break;
            case 4:
                requiredMoneyValue = getUpgradeValue(upgradeType);

                if (localMoney >= requiredMoneyValue)
                {
                    localMoney -= requiredMoneyValue;
                    UPGRADE_4_LEVEL++;
                    checkButtonStates();
                }
                break;
            case 5:
                requiredMoneyValue = getUpgradeValue(upgradeType);

                if (localMoney >= requiredMoneyValue)
                {
                    localMoney -= requiredMoneyValue;
                    UPGRADE_5_LEVEL++;
                    checkButtonStates();
                }
                break;
            default:
                break;
        }               
    }

    public double getIdleWinningForOneSecond()
    {
        // A fixed rate, unaffected by upgrades or planet level. UIManager multiplies it by the
        // capped offline seconds.
        return 0.042222222222222223;
    }

    public double getUpgradeValue(int upgradeType)
    {
        switch (upgradeType)
        {
            case 1:
                // Example: first 10 and second 0.1 give 10 × e^0.1 ≈ 11.05, so 11, at level 1. At
                // level 10 they give 10 × e ≈ 27.18, so 27.
                return System.Math.Truncate(u1_first_multiplier * System.Math.Exp(UPGRADE_1_LEVEL * u1_second_multiplier));                
            case 2:
                return System.Math.Truncate(u2_first_multiplier * System.Math.Exp(UPGRADE_2_LEVEL * u2_second_multiplier));               
            case 3:
                return System.Math.Truncate(u3_first_multiplier * System.Math.Exp(UPGRADE_3_LEVEL * u3_second_multiplier));               
            case 4:
                return System.Math.Truncate(u4_first_multiplier * System.Math.Exp(UPGRADE_4_LEVEL * u4_second_multiplier));               
            case 5:
                return System.Math.Truncate(u5_first_multiplier * System.Math.Exp(UPGRADE_5_LEVEL * u5_second_multiplier));               
            default:
                break;
        }
        // Types outside 1–5 cost a flat 100.
        return 100;
    }

    //Attack value
    public int getDamageValue()
    {
        // Example: upgrade level 1 gives 8 × 1.25 = 10. Divided by planet level 3 and floored that
        // is 3, while planet level 6 floors to 1 and is raised to the minimum of 2.
        float damage = 8f * (1f + (0.25f * UPGRADE_1_LEVEL));                       

        damage = Mathf.FloorToInt(damage / UIManager.instance.PLANET_LEVEL);

        if (damage <= 2)
        {
            return 2;
        }
        return Mathf.FloorToInt(damage);
    }

    public float getSpawnIntervalSeconds()
    {
        // The seconds between rockets fall by 0.01 for each upgrade 2 level, halve while the
        // booster is running, and never go below 0.2.
        float spawnInterval = 0.5f - (0.01f * UPGRADE_2_LEVEL);
        
        // Example: upgrade level 10 gives 0.4, or 0.2 while boosted. Level 25 gives 0.25, halved
        // to 0.125 and then lifted to 0.2.
        if (UIManager.instance.boosterRemainingSeconds > 0)
        {
            spawnInterval /= 2;
        }

        spawnInterval = Mathf.Max(spawnInterval, 0.2f);
        return spawnInterval;

    }

    public float getGravityExtraSpeed()
    {
        float gravityAffection = 0.2f * UPGRADE_3_LEVEL;   
        // It grows 0.2 per upgrade 3 level and is held at 5 from level 25 on.
        gravityAffection = Mathf.Min(gravityAffection, 5);
        return gravityAffection;
    }

    public double MONEY
    {
        get
        {
            // Parsed with the current culture from the text the setter wrote. It is 0 when nothing
            // is saved.
            return double.Parse(PlayerPrefs.GetString("MONEY", "0"));
        }

        set
        {
            // Fractions are dropped before saving, e.g. 12.9 is stored as 12, while localMoney
            // keeps them.
            PlayerPrefs.SetString("MONEY", System.Math.Truncate(value).ToString());
        }
    }
    
    /// <summary>
    /// Each upgrade level is saved in PlayerPrefs under its own name and starts at 1. The price,
    /// damage, spawn and gravity formulas read it afresh on every call.
    /// </summary>
    int UPGRADE_1_LEVEL
    {
        get
        {
            return PlayerPrefs.GetInt(nameof(UPGRADE_1_LEVEL), 1);
        }
        set
        {
            PlayerPrefs.SetInt(nameof(UPGRADE_1_LEVEL), value);
        }
    }

    int UPGRADE_2_LEVEL
    {
        get
        {
            return PlayerPrefs.GetInt(nameof(UPGRADE_2_LEVEL), 1);
        }
        set
        {
            PlayerPrefs.SetInt(nameof(UPGRADE_2_LEVEL), value);
        }
    }

    int UPGRADE_3_LEVEL
    {
        get
        {
            return PlayerPrefs.GetInt(nameof(UPGRADE_3_LEVEL), 1);
        }
        set
        {
            PlayerPrefs.SetInt(nameof(UPGRADE_3_LEVEL), value);
        }
    }

    int UPGRADE_4_LEVEL
    {
        get
        {
            return PlayerPrefs.GetInt(nameof(UPGRADE_4_LEVEL), 1);
        }
        set
        {
            PlayerPrefs.SetInt(nameof(UPGRADE_4_LEVEL), value);
        }
    }

    int UPGRADE_5_LEVEL
    {
        get
        {
            return PlayerPrefs.GetInt(nameof(UPGRADE_5_LEVEL), 1);
        }
        set
        {
            PlayerPrefs.SetInt(nameof(UPGRADE_5_LEVEL), value);
        }
    }
}
