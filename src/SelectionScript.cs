/*
 * Drives a level-selection screen: on load it resets time scale, hides the sound and music objects
 * when their saved settings are 0, and seeds progress to level 1 on the first play. Its first
 * Update reads the saved "LevelNo", unlocks buttons up to that level and preselects that level's
 * briefing and scene. Button handlers then swap briefing and target scene, and Start_GamePlay
 * shows a loading overlay and an interstitial ad, then loads the chosen scene asynchronously.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectionScript : MonoBehaviour 
{
	private string LevelName;
	public GameObject StartBtn, Sound, Music;
	public GameObject loadingHolder, loadingMover;
	public Text LevelText;
	public Button L1, L2, L3, L4, L5;
	/// <summary>
	/// Saved "PlayCount"; 0 means the game has not been played before.
	/// </summary>
	int Check1stPlay;
	public bool check;
	/// <summary>
	/// Indexed by level number minus one, so order must match L1–L5 and Env_Scene1–5.
	/// </summary>
	string[] Level_Text = {"Flight Test\n\nSavely Transport your soldiers to the other base, Avoid electric poles during the flight." + "\n\nReward:\t$200", "First Battle\n\nDestroy the Enemy Base along the coastline.\n\nObjective: Destory the Enemy Boats" + "\n\nReward:\t$400", "Maritime Ambush\n\nDestory the Enemy Boats they are big hurdle to Move to the Enemy Base." + "\n\nObjective: Destroy Enemy Boats.\n\nReward:\t$600", "Convoy Strick\n\nDestory the enemy convoy, coming for your soldiers." + "\n\nObjective: Destroy enemy vehicles\n\nReward:\t$1000", "Air Support\n\nOur Troops are preparing to storm the enemy. Provide them air support." + "\n\nObjective: Destroy the Enemy Base\n\nReward:\t$1200" };

	void Awake()
	{
		// Resets to normal speed whatever scale the previous scene left set.
		Time.timeScale = 1.0f;
		Check1stPlay = PlayerPrefs.GetInt ("PlayCount");
	}

	void Start()
	{
		AdmobAd.Instance ().LoadInterstitialAd (useTestId: true);

		if (GoogleAnalytics.instance)
		{
			GoogleAnalytics.instance.LogScreen("Selection");
		}

		check = true;

		if (PlayerPrefs.GetInt ("BtnSound") == 0) 
		{
			Sound.SetActive(false);
		}
		if (PlayerPrefs.GetInt ("BGMusic") == 0)
		{
			Music.SetActive(false);
		}
		// First play: seeds progress to level 1 and marks the game as played so this runs once.
		if (Check1stPlay == 0)
		{
			PlayerPrefs.SetInt("LevelNo", 1);
			LevelName = "Env_Scene1";
			PlayerPrefs.SetInt ("PlayCount", 1);
		}

	}
	
	void Update()
	{
		if (Input.GetKey (KeyCode.Escape))
		{
			Application.LoadLevel("MainMenu");
		}

		if (check)
		{
			// Unlocks cumulatively: LevelNo 3 enables L1–L3 and preselects Env_Scene3. Any other
			// value leaves buttons and text unchanged.
			if (PlayerPrefs.GetInt ("LevelNo") == 1)
			{
				LevelText.text = Level_Text[0];

				L1.interactable = true;

				LevelName = "Env_Scene1";
			}
			else if (PlayerPrefs.GetInt ("LevelNo") == 2)
			{
				LevelText.text = Level_Text[1];

				L1.interactable = true;
				L2.interactable = true;

				LevelName = "Env_Scene2";
			}
			else if (PlayerPrefs.GetInt ("LevelNo") == 3)
			{
				LevelText.text = Level_Text[2];

				L1.interactable = true;
				L2.interactable = true;
				L3.interactable = true;

				LevelName = "Env_Scene3";
			}
			else if (PlayerPrefs.GetInt ("LevelNo") == 4)
			{
				LevelText.text = Level_Text[3];

				L1.interactable = true;
				L2.interactable = true;
				L3.interactable = true;
				L4.interactable = true;

				LevelName = "Env_Scene4";
			}
			else if (PlayerPrefs.GetInt ("LevelNo") == 5)
			{
				LevelText.text = Level_Text[4];

				L1.interactable = true;
				L2.interactable = true;
				L3.interactable = true;
				L4.interactable = true;
				L5.interactable = true;

				LevelName = "Env_Scene5";
			}
			// Cleared after one pass so later button choices are not overwritten each frame.
			check = false;
		}
	}

	public void Level1_Fnc()
	{
		LevelText.text = Level_Text[0];
		
		LevelName = "Env_Scene1";
	}

	public void Level2_Fnc()
	{
		LevelText.text = Level_Text[1];
		
		LevelName = "Env_Scene2";
	}

	public void Level3_Fnc()
	{
		LevelText.text = Level_Text[2];
		
		LevelName = "Env_Scene3";
	}

	public void Level4_Fnc()
	{
		LevelText.text = Level_Text[3];
		
		LevelName = "Env_Scene4";
	}

	public void Level5_Fnc()
	{
		LevelText.text = Level_Text[4];
		
		LevelName = "Env_Scene5";
	}

	public void Back_To_MainMenu()
	{
		Application.LoadLevel ("MainMenu");
	}
	
	public void Start_GamePlay()
	{
		loadingHolder.SetActive (true);
		loadingMover.SetActive (true);

		AdmobAd.Instance().ShowInterstitialAd();
		// Requests the next interstitial right after showing one, so an ad can be ready for a
		// later call.
		AdmobAd.Instance().LoadInterstitialAd(useTestId: true);
		Application.LoadLevelAsync(LevelName);
	}
}
