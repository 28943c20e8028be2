// Stand-in for the ad network that UIManager.levelUp calls: it prints that an ad was shown and
// counts the ads shown.
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static AdManager instance;

    public int adsShown;

    private void Awake()
    {
        instance = this;
    }

    public void showAd()
    {
        adsShown++;
        Debug.Log("ad shown");
    }
}
