/*
 * Watches shared static counters every frame and, once a clear condition is met, waits two
 * seconds, then adds a reward to the saved Dollar total, raises the saved LevelNo unlock, stops
 * both helicopter sounds and shows the passed panel with the game frozen. Start resets the
 * counters and the LevelCleared flag because static values outlive a single scene load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelClearedScript : MonoBehaviour
{
    public GameObject FinalPanel;
    public GameObject LevelPassed;
    public GameObject LevelFailed;
    public GameObject PassedText;
    public GameObject NextBtn;
    public GameObject HeliSound, HelicollideSound;
    public static bool LevelCleared;
    public static int Level4info;
    int LevelClearScore;

    void Start()
    {
        // BoatRocketHit.BoatDestoryedCount is reset here along with this class's own counter, so a
        // replayed scene starts its count from zero.
        Level4info = 0;
        BoatRocketHit.BoatDestoryedCount = 0;
        if (GoogleAnalytics.instance)
        {
            GoogleAnalytics.instance.LogScreen("Scene3");
        }
        LevelCleared = false;
    }

    void Update()
    {
        // If both conditions hold in one frame, the first coroutine sets LevelCleared before its
        // first yield, so the second check already fails and only one reward is paid.
        if ((BoatRocketHit.BoatDestoryedCount >= 6) && (LevelCleared == false))
        {
            StartCoroutine(PleaseWait());
        }
        if((Level4info >= 4) && (LevelCleared == false))
        {
            StartCoroutine(PleasewaitLevel4());
        }

    }

    IEnumerator PleaseWait()
    {
        
        // This is set before the wait so that, during the two seconds, later frames of Update do
        // not start the coroutine again.
        LevelCleared = true;
        yield return new WaitForSeconds(2f);
        // The wait comes first because WaitForSeconds runs on scaled time, which stops advancing
        // once timeScale is zero.
        Time.timeScale = 0;
        // A missing key reads as 0, so a first clear stores 0 + 600 = 600.
        LevelClearScore = PlayerPrefs.GetInt("Dollar");
        LevelClearScore = LevelClearScore + 600;
        PlayerPrefs.SetInt("Dollar", LevelClearScore);
        // This only raises the unlock: a stored 2 becomes 4, while a stored 6 stays as it is.
        if (PlayerPrefs.GetInt("LevelNo") <= 4)
        {
            PlayerPrefs.SetInt("LevelNo", 4);
        }
        HeliSound.GetComponent<AudioSource>().Stop();
        HelicollideSound.GetComponent<AudioSource>().Stop();
        FinalPanel.SetActive(true);
        LevelFailed.SetActive(false);
        LevelPassed.SetActive(true);
        NextBtn.SetActive(true);
        PassedText.SetActive(true);
    }
    IEnumerator PleasewaitLevel4()
    {
        LevelCleared = true;
        yield return new WaitForSeconds(2f);
        LevelClearScore = PlayerPrefs.GetInt("Dollar");
        LevelClearScore = LevelClearScore + 1000;
        PlayerPrefs.SetInt("Dollar", LevelClearScore);
        if (PlayerPrefs.GetInt("LevelNo") <= 5)
        {
            PlayerPrefs.SetInt("LevelNo", 5);
        }
        HeliSound.GetComponent<AudioSource>().Stop();
        HelicollideSound.GetComponent<AudioSource>().Stop();
        FinalPanel.SetActive(true);
        LevelFailed.SetActive(false);
        LevelPassed.SetActive(true);
        NextBtn.SetActive(true);
        PassedText.SetActive(true);
        Time.timeScale = 0;
    }

}
