/*
 * Controls the in-race dialogs and navigation, and exposes itself through the static instance so
 * race scripts such as Opponents can open dialogs. Start picks the reward and objective text by
 * build index, then freezes time behind the objective panel until BtnOk resumes play. The result
 * and pause dialogs mute audio and stop time. Dia_Success also saves round progress and adds the
 * reward to TotalScore. Navigation buttons load fixed build indices through LoadTheLevel, after an
 * ad when ShowAds is 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
public class UIScript : MonoBehaviour 
{
	public static UIScript instance;
	public GameObject btn_pause;
	public GameObject objective;
	public GameObject dia_pause;
	public GameObject dia_success;
	public GameObject dia_failed;
	public Text objText;
	float time;
	int score;
	AsyncOperation ao;
	public GameObject loadingScreenBG;
	public static int AdsCounter=0;
	void Awake ()
	{
		// Set in Awake, so other objects can reach instance from their own Start.
		instance = this; 
		if(PlayerPrefs.GetInt("ToggleSounds")==0)
		{
			AudioListener.volume=0;
			}
			if(PlayerPrefs.GetInt("Sounds")==0)
			{
				AudioListener.volume=0;
			}
	}
	void Start () 
	{
		if(PlayerPrefs.GetInt("ToggleSounds")!=0) {AudioListener.volume=1; }
		if(PlayerPrefs.GetInt("Sounds")==0)
		{
			AudioListener.volume=0;
		}
		loadingScreenBG.SetActive(false);
		// Build indices 4 to 10 map to a reward and text. Any other index leaves score at 0 and
		// objText unchanged.
		if(SceneManager.GetActiveScene().buildIndex==4)
		{
			score=350;
			objText.text="Quick Race! Win to get cash.";
		}
		else if(SceneManager.GetActiveScene().buildIndex==5)
		{
			score=750;
			objText.text="Beat the wolf in race. You need some extra power to run faster.";
		}
		else if(SceneManager.GetActiveScene().buildIndex==6)
		{
			score=750;
			objText.text="Beat the horse. Use Nitro to win.";
		}
		else if(SceneManager.GetActiveScene().buildIndex==7)
		{
			score=300;
			objText.text="Its a knockout round, win to go to next round.";
		}
		else if(SceneManager.GetActiveScene().buildIndex==8)
		{
			score=300;
			objText.text="Winning this round will lead you to qualify for Semi-Finals.";
		}
		else if(SceneManager.GetActiveScene().buildIndex==9)
		{
			score=400;
			objText.text="Run faster and faster. Win the race to reach Finals.";
		}
		else if(SceneManager.GetActiveScene().buildIndex==10)
		{
			score=500;
			objText.text="Win the race to get the Title.";
		}
		ShowObjective ();
	}
	void Update () 
	{
	
	}

	void ShowObjective ()
	{
		// A timeScale of 0 stops physics and scaled time until BtnOk sets it back to 1.
		Time.timeScale = 0;
		objective.SetActive (true);
	}
	
	public void Dia_Success ()
	{
		AudioListener.volume=0;
		// Unlock progress is buildIndex minus 6, so winning scene 7, 8 or 9 unlocks the next
		// round's button; 3, the last button, is also the cap.
		if(PlayerPrefs.GetInt("LockLevels")<SceneManager.GetActiveScene().buildIndex-6)
		{
			PlayerPrefs.SetInt("LockLevels",SceneManager.GetActiveScene().buildIndex-6);
			if(PlayerPrefs.GetInt("LockLevels")>=3)
			{
				PlayerPrefs.SetInt("LockLevels",3);
			}
		}
		btn_pause.SetActive (false);
		dia_success.SetActive(true);
		// The reward is added on every call. Winning scene 5 adds 750 but leaves LockLevels alone,
		// since 5 minus 6 is below any saved value.
		PlayerPrefs.SetInt("TotalScore",PlayerPrefs.GetInt("TotalScore")+score);
		Time.timeScale=0;
	}
	
	public void Dia_Failed ()
	{
		// Opponents restores timeScale to 1 just before calling this, and this stops it again.
		AudioListener.volume=0;	
		Time.timeScale=0;
		dia_failed.SetActive( true );
	}
	
	public void Dia_Paused ()
	{
		AudioListener.volume=0;
		Time.timeScale=0;
		dia_pause.SetActive( true );
	}
	
	public void Btn_MainMenu ()
	{
		AudioListener.volume=0;
		if(PlayerPrefs.GetInt("ShowAds")==0)
		{
			if(Advertisement.IsReady())
				Advertisement.Show();
		}
		// Scenes 1, 2 and 3 are fixed build indices, so menu, restart and next depend on build
		// order.
		LoadTheLevel(1);
	}
	
	public void Btn_Paused ()
	{
		Time.timeScale=0;
		Dia_Paused ();
	}
	
	public void Btn_Restart ()
	{
		// Time is restarted before loading so the next scene does not begin frozen.
		Time.timeScale=1;
		if(PlayerPrefs.GetInt("ShowAds")==0)
		{
			AdmobAds.Ads.ShowInterstitial();
		}
		LoadTheLevel(2);
	}
	
	public void Btn_Resume ()
	{
		if(PlayerPrefs.GetInt("ToggleSounds")!=0) {AudioListener.volume=1; }
		// As in Start, a saved Sounds 0 wins over ToggleSounds.
		if(PlayerPrefs.GetInt("Sounds")==0)
		{
			AudioListener.volume=0;
		}
		Time.timeScale=1;
		dia_pause.SetActive(false);
	}
	
	public void Btn_Next ()
	{
		AudioListener.volume=0;
		Time.timeScale=1;
		if(PlayerPrefs.GetInt("ShowAds")==0)
		{
			AdmobAds.Ads.ShowInterstitial();
		}
		LoadTheLevel(3);
	}

	public void BtnOk ()
	{
		Time.timeScale = 1;
		objective.SetActive (false);
		// Needs an active object named RaceStartSound with an AudioSource in the scene; its sound
		// is enabled only after the objective is dismissed.
		GameObject.Find ("RaceStartSound").GetComponent<AudioSource> ().enabled = true;
	}

	public void BtnLevels()
	{
		AudioListener.volume=0;
		if(PlayerPrefs.GetInt("ShowAds")==0)
		{
			AdmobAds.Ads.ShowInterstitial();
		}
		LoadTheLevel(3);
	}

	#region IEnumerators
	
	public void LoadTheLevel( int levelToLoad )
	{
		loadingScreenBG.gameObject.SetActive (true);
		StartCoroutine (LoadLevelWithRealProgressBar (levelToLoad));
	}
	
	IEnumerator LoadLevelWithRealProgressBar (int levelToLoad)
	{
		ao = SceneManager.LoadSceneAsync(levelToLoad);
		ao.allowSceneActivation = true;
		yield return null;
	}
	
	#endregion


	/// <summary>
	/// Same alternation as LevelSelection.AdShow, but with its own static AdsCounter.
	/// </summary>
	void AdShow()
    {
        if (AdsCounter== 0)
        {
            AdmobAds.Ads.ShowInterstitial();
            AdsCounter = 1;
            
        }
        else if (AdsCounter == 1)
        {
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }

            AdsCounter = 0;
        }
    }	
}
