/*
 * Runs the main menu. Start applies the saved mute, keeps the screen awake, and while ShowAds is 0
 * shows a banner and the no-ads button. The buttons flip the sound flags, open store and privacy
 * pages, and drive the remove-ads flow. In that flow, ShowAdsRemover opens adsPanel, YesRemoveAds
 * hands off to IAPManager.instance.BuyNoAd, and the FailPurchases or SuccessPurchases callbacks
 * show the result. Play goes through LoadTheLevel, which shows loadingScreenBG before starting an
 * async scene load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
public class MyMainMenu : MonoBehaviour 
{
	public Sprite soundOn;
	public Sprite soundOff;
	public GameObject adsPanel;
	public GameObject adsSuccessful;
	public GameObject adsFail;
	public GameObject noAdsButton;
	AsyncOperation ao;
	public GameObject loadingScreenBG;
	void Start()
	{
		if(PlayerPrefs.GetInt("Sounds")==0)
		{
			AudioListener.volume=0;
		}
		// Stops the device screen dimming while the menu is open.
		Screen.sleepTimeout=SleepTimeout.NeverSleep;
		if(PlayerPrefs.GetInt("ShowAds")==0)
		{
			AdmobAds.Ads.ShowTopSmartBanner();
		}
		CheckForAdButton();
	}
	/// <summary>
	/// SuccessPurchases calls this again, so the button hides as soon as ShowAds is no longer 0.
	/// </summary>
	void CheckForAdButton()
	{
		if(PlayerPrefs.GetInt("ShowAds")==0)
		{
			noAdsButton.SetActive(true);
		}
		else
		{
			noAdsButton.SetActive(false);
		}
	}
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
	void CheckSounds()
	{
		// Here ToggleSounds alone sets the volume, whereas Start and the other scenes also let a
		// Sounds of 0 force a mute.
		if(PlayerPrefs.GetInt("ToggleSounds")==0)
		{
				AudioListener.volume=0;	
		}
		else
		{
				AudioListener.volume=1;
		}
	}
	public void Play()
	{
			// Expects the dog selection scene directly after the main menu in build order.
			LoadTheLevel( SceneManager.GetActiveScene().buildIndex + 1);
	}
	public void More()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
	}
	public void RateUs()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.petsprint");
	}
	public void Exit()
	{
		Application.Quit();
	}
	public void Privacy()
	{
		Application.OpenURL("http://studio.example/privacy.html");
	}
	public void FailPurchases()
	{
		adsFail.SetActive(true);
		adsSuccessful.SetActive(false);		
	}
	public void SuccessPurchases()
	{
		AdmobAds.Ads.RemoveTopSmartBanner();
		adsSuccessful.SetActive(true);
		adsFail.SetActive(false);
		CheckForAdButton();
	}
	public void ShowAdsRemover()
	{
		adsSuccessful.SetActive(false);
		adsFail.SetActive(false);
		adsPanel.SetActive(true);
	}
	public void YesRemoveAds()
	{
		adsPanel.SetActive(false);
    	IAPManager.instance.BuyNoAd();
		
	}
	public void NoRemoveAds()
	{
		adsSuccessful.SetActive(false);
		adsFail.SetActive(false);
		adsPanel.SetActive(false);
	}
	public void SoundON()
	{
		// Sounds is the flag the other scenes read in Awake and Start to decide whether to mute.
		PlayerPrefs.SetInt("Sounds",1);
		AudioListener.volume=1; 
	}
	public void SoundOFF()
	{
		PlayerPrefs.SetInt("Sounds",0);
		AudioListener.volume=0;
	}
	public void ToggleSound()
	{
		// Any nonzero value counts as on, so it becomes 0; only 0 becomes 1.
		if (PlayerPrefs.GetInt("ToggleSounds") == 0)
        {
            PlayerPrefs.SetInt("ToggleSounds", 1);
        }
        else
        {
            PlayerPrefs.SetInt("ToggleSounds", 0);
        }
        CheckSounds();
	}
	public void LoadTheLevel( int levelToLoad )
	{
		loadingScreenBG.gameObject.SetActive (true);
		StartCoroutine (LoadLevelWithRealProgressBar (levelToLoad));
	}
	
	IEnumerator LoadLevelWithRealProgressBar (int levelToLoad)
	{
		ao = SceneManager.LoadSceneAsync(levelToLoad);
		// The scene switches as soon as it finishes loading. The coroutine yields once and does
		// not report progress.
		ao.allowSceneActivation = true;
		yield return null;
	}
	
}
