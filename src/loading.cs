/*
 * Runs a timed loading screen at normal time scale. Three real-time seconds in, it asks ADManager
 * for one interstitial, and five seconds later it swaps the loading panel for the main panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class loading : MonoBehaviour
{
    private bool once;
    public GameObject loadingpanel;
    public GameObject mainpanel;

    void Start()
    {
        once = false;
        Time.timeScale = 1;
        StartCoroutine("Loading");
    }
    /// <summary>
    /// The flag makes the interstitial request happen on one Update frame only.
    /// </summary>
    void Update()
    {
        if (once == true)
        {
            if (ADManager.Instance)
                ADManager.Instance.ShowInterstitial();

            once = false;
        }
    }
      IEnumerator Loading()
    {
        // Real-time waits keep counting even if timeScale is later set to 0.
        yield return new WaitForSecondsRealtime(3f);
        once = true;
        yield return new WaitForSecondsRealtime(5f);
        loadingpanel.SetActive(false);
        mainpanel.SetActive(true);
    }
}
