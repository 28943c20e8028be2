using System.Collections;
using UnityEngine;

/// <summary>
/// Launches rockets at the planet once the game starts, pays their damage as money and moves to the
/// next level when the planet is destroyed.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;

    public float rocketDistance, rocketSpeed;
    public int planetHealth;
    public int bigRocketDamageMultiplier;
    private int planetDamage;

    private void Awake()
    {
        instance = this;
    }

    public int planetHealthLeft => planetHealth - planetDamage;

    public void gameStartClicked()
    {
        StopCoroutine("spawnRockets");
        StartCoroutine("spawnRockets");
    }

    public void generateBigRocket()
    {
        StartCoroutine(rocket(bigRocketDamageMultiplier));
    }

    IEnumerator spawnRockets()
    {
        while (true)
        {
            StartCoroutine(rocket(1));
            // Read again for each rocket, so upgrade 2 and the booster take effect.
            yield return new WaitForSeconds(UpgradeValueManager.instance.getSpawnIntervalSeconds());
        }
    }

    IEnumerator rocket(int damageMultiplier)
    {
        float flown = 0;
        while (flown < rocketDistance)
        {
            yield return null;
            flown += (rocketSpeed + UpgradeValueManager.instance.getGravityExtraSpeed()) * Time.deltaTime;
        }
        hitPlanet(UpgradeValueManager.instance.getDamageValue() * damageMultiplier);
    }

    void hitPlanet(int damage)
    {
        UpgradeValueManager.instance.earnMoney(damage);
        planetDamage += damage;
        if (planetHealthLeft <= 0)
        {
            planetDamage = 0;
            UIManager.instance.levelUp();
        }
    }
}
