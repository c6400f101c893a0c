/*
 * Ends a level as passed when one of three shared static counters reaches its threshold.
 * Thresholds of two, four and six map to Dollar rewards of 400, 1000 and 1200 and to unlocks of at
 * least level 3, 5 and 5. Each reward coroutine waits two seconds, stops both helicopter sounds,
 * shows the passed panel and then sets timeScale to zero. LevelCleared, which is set before each
 * wait, keeps a second payout from happening.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelPassedScript : MonoBehaviour
{
    public GameObject FinalPanel;
    public GameObject LevelPassed;
    public GameObject LevelFailed;
    public GameObject PassedText;
    public GameObject NextBtn;
    public GameObject HeliSound, HelicollideSound;
    public static bool LevelCleared;
    public static int levelinfo;
    public static int Level4info;
    public static int Level5info;
    int LevelClearScore;

    void Start()
    {
        LevelCleared = false;
        levelinfo = 0;
        Level4info   = 0;
        Level5info = 0;
    }

    void Update()
    {

        // The checks run in this order, so if several counters reach their thresholds in the same
        // frame, only the first matching coroutine runs, because it sets LevelCleared before
        // yielding.
        if ((levelinfo >= 2) && (LevelCleared == false))
        {
            StartCoroutine(Pleasewait());
        }
        if ((Level4info >= 4) && (LevelCleared == false))
        {
            StartCoroutine(PleasewaitLevel4());

        }
        if((Level5info >= 6) && (LevelCleared == false))
        {
            StartCoroutine(PleasewaitLevel5());
        }


    }
    IEnumerator PleasewaitLevel5()
    {
        LevelCleared = true;
        yield return new WaitForSeconds(2f);
        LevelClearScore = PlayerPrefs.GetInt("Dollar");
        LevelClearScore = LevelClearScore + 1200;
        PlayerPrefs.SetInt("Dollar", LevelClearScore);
        // This raises the unlock to at least 5, the same as the level-4 path: a stored 3 becomes
        // 5, while a stored 7 stays.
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
        // Freezing comes last in every coroutine, after the scaled-time wait that would otherwise
        // never finish.
        Time.timeScale = 0;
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
    /// <summary>
    /// This is the lowest tier: with no saved Dollar key the total becomes 0 + 400 = 400, and the
    /// unlock rises to at least 3.
    /// </summary>
    IEnumerator Pleasewait()
    {
        LevelCleared = true;
        yield return new WaitForSeconds(2f);
        LevelClearScore = PlayerPrefs.GetInt("Dollar");
        LevelClearScore = LevelClearScore + 400;
        PlayerPrefs.SetInt("Dollar", LevelClearScore);
        if (PlayerPrefs.GetInt("LevelNo") <= 3)
        {
            PlayerPrefs.SetInt("LevelNo", 3);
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
