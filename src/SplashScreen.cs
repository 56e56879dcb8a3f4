/*
 * Loads the next build scene after time seconds; first launch seeds FirstTime, ToggleSounds and
 * Sounds to 1, so sound starts on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour 
{
	public float time;
	void Start()
	{
		// Invoke runs on scaled time, so a leftover timeScale of 0 would stall it.
		Time.timeScale=1;
		Invoke("LoadNextScene",time);
		if(PlayerPrefs.GetInt("FirstTime")<1)
		{
			FirstTime();
		}
	}
	void FirstTime()
	{
		PlayerPrefs.SetInt("FirstTime",1);
		PlayerPrefs.SetInt("ToggleSounds",1);
		PlayerPrefs.SetInt("Sounds",1);
	}
	void LoadNextScene()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex +1);
	}
}
