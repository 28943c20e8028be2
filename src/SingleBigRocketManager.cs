/*
 * Puts a tap-to-launch big rocket behind a two-second cooldown. Start and every accepted tap
 * restart the timer coroutine. The coroutine shows perde, shrinks the ring's fill each frame and,
 * once time runs out, hides perde and refills the ring. tapped reads the shared remainingTime to
 * refuse taps during the cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class SingleBigRocketManager : MonoBehaviour
{
    public GameObject rocketPrefab, perde;   
    public Image outerCircleImage;
    private float remainingTime;

    // Start is called before the first frame update
    void Start()
    {
        StopCoroutine("timer");
        StartCoroutine("timer");
    }

    public void tapped() {
        if (remainingTime > 0 || UIManager.instance.gameStartPanel.activeInHierarchy)
            return;
        GameController.instance.generateBigRocket();
        StopCoroutine("timer");
        StartCoroutine("timer");
    }

    IEnumerator timer()
    {
        // The cooldown is two seconds and the ring empties over it.
        remainingTime = 2f;
        perde.SetActive(true);        
        while (true)
        {
            yield return new WaitForEndOfFrame();               
            remainingTime -= Time.deltaTime;
            // Fill is time left over the total, so 0.5 s left gives 0.25.
            outerCircleImage.fillAmount = remainingTime / 2f;
            if (remainingTime <= 0f)
            {
                remainingTime = 0f;
                perde.SetActive(false);
                outerCircleImage.fillAmount = 1f;               
            }
        }
    }
}
