/*
 * Runs the mode and round selection screen. Awake enables the tournament round buttons up to the
 * saved LockLevels index. Start unlocks each mode whose T_Mode, W_Mode or H_Mode flag is saved.
 * Update mirrors TotalScore into the cash label and sends Escape to the main menu. Paid unlocks
 * work in three steps: an Unlock_ method opens a confirm panel, then a Yes_ method either spends
 * TotalScore and saves the flag or opens panels[3]. LockLevels and TotalScore are also written by
 * UIScript.Dia_Success after a race.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class LevelSelection : MonoBehaviour
{
	public GameObject TournamentLevelsPanel,ModeSelectionPanel;
	public Text TotalEarning;
	private int unlockLevels;
	public GameObject[] Buttons;
	public Sprite Empty;
	public GameObject loading;	
	public GameObject[] LockModes,LockButtons;
	public GameObject[] panels;
	/// <summary>
	/// Static, so its value survives scene loads and AdShow keeps alternating across visits.
	/// </summary>
	public static int AdsCounterL=0;
	void Awake()
	{
		// A saved Sounds of 0 means the player muted the game, so Awake silences the listener
		// before any audio plays.
		if(PlayerPrefs.GetInt("Sounds")==0)
		{
			AudioListener.volume=0;
		}
		ModeSelectionPanel.SetActive(true);
		TournamentLevelsPanel.SetActive(false);
		Time.timeScale=1;
		unlockLevels=PlayerPrefs.GetInt("LockLevels");
		print(unlockLevels);
		// LockLevels is the index of the highest open button, so it is capped at the last index.
		// For example, a saved 5 with 4 buttons becomes 3.
		if(unlockLevels >= Buttons.Length)
		{
			unlockLevels =Buttons.Length - 1;
		}
		// The bound is inclusive, so a saved 0 still opens Buttons[0], the first round.
		for(int i=0;i<= unlockLevels;i++)
		{
			// Swapping the first child's image to Empty hides the lock icon on the button.
			Buttons[i].transform.GetChild(0).GetComponent<Image>().sprite=Empty;
			Buttons[i].gameObject.GetComponent<Button>().interactable=true;
		}
	}
	void Start()
	{
		ModeSelectionPanel.SetActive(true);
		TournamentLevelsPanel.SetActive(false);
		// ToggleSounds restores the volume first, then a Sounds of 0 overrides it, so a saved mute
		// wins.
		if(PlayerPrefs.GetInt("ToggleSounds")!=0) {AudioListener.volume=1; }
		if(PlayerPrefs.GetInt("Sounds")==0)
		{
			AudioListener.volume=0;
		}
		// Index 0, 1 and 2 of LockModes and LockButtons pair with the T, W and H flags in that
		// order; Yes_T, Yes_W and Yes_H use the same order.
		if (PlayerPrefs.GetInt("T_Mode")>0)
		{
			LockModes[0].transform.GetChild(0).GetComponent<Image>().sprite=Empty;
			LockModes[0].gameObject.GetComponent<Button>().interactable=true;
			LockButtons[0].SetActive(false);
		}
		if (PlayerPrefs.GetInt("W_Mode")>0)
		{
			LockModes[1].transform.GetChild(0).GetComponent<Image>().sprite=Empty;
			LockModes[1].gameObject.GetComponent<Button>().interactable=true;
			LockButtons[1].SetActive(false);
		}
		if (PlayerPrefs.GetInt("H_Mode")>0)
		{
			LockModes[2].transform.GetChild(0).GetComponent<Image>().sprite=Empty;
			LockModes[2].gameObject.GetComponent<Button>().interactable=true;
			LockButtons[2].SetActive(false);
		}
	}
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			SceneManager.LoadScene("Main Menu");
		}
		// Refreshed every frame, so a deduction made by a Yes_ method shows at once without extra
		// code.
		TotalEarning.text= PlayerPrefs.GetInt("TotalScore").ToString();
	}
	public void QuickRace()
	{
		ModeSelectionPanel.SetActive(false);
		TournamentLevelsPanel.SetActive(false);
		// The +1, +2 and +3 offsets reach build indices 4, 5 and 6 when this scene sits at index
		// 3, the index UIScript loads for its Next and Levels buttons. UIScript gives those
		// indices the quick race, wolf and horse objectives.
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
		loading.SetActive(true);
	}
	public void TournamentMode()
	{
		// Each call flips the round panel, so the same button both opens and closes it.
		if(!TournamentLevelsPanel.gameObject.activeSelf)
		{
			TournamentLevelsPanel.SetActive(true);
		}else{TournamentLevelsPanel.SetActive(false);}
	}
	public void VS_Wolf()
	{
		ModeSelectionPanel.SetActive(false);
		TournamentLevelsPanel.SetActive(false);
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 2);
		loading.SetActive(true);
	}
	public void VS_Horse()
	{
		ModeSelectionPanel.SetActive(false);
		TournamentLevelsPanel.SetActive(false);
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 3);
		loading.SetActive(true);
	}
	public void Unlock_T()
	{
		// panels[0] to panels[2] confirm the T, W and H unlocks, and panels[3] reports too little
		// cash; each method shows one and hides the rest.
		panels[0].SetActive(true);
		panels[1].SetActive(false);
		panels[2].SetActive(false);
		panels[3].SetActive(false);
	}
	public void Unlock_W()
	{
		panels[0].SetActive(false);
		panels[1].SetActive(true);
		panels[2].SetActive(false);
		panels[3].SetActive(false);
	}
	public void Unlock_H()
	{
		panels[0].SetActive(false);
		panels[1].SetActive(false);
		panels[2].SetActive(true);
		panels[3].SetActive(false);
	}
	public void Yes_T()
	{
		// Costs are 1000 for T, 1500 for W and 2000 for H. With 1200 saved, Yes_W opens panels[3],
		// while Yes_T succeeds and leaves 200.
		if(PlayerPrefs.GetInt("TotalScore")>=1000)
		{
		PlayerPrefs.SetInt("T_Mode",1);
		PlayerPrefs.SetInt("TotalScore",PlayerPrefs.GetInt("TotalScore")-1000);
		LockModes[0].transform.GetChild(0).GetComponent<Image>().sprite=Empty;
		LockModes[0].gameObject.GetComponent<Button>().interactable=true;
		LockButtons[0].SetActive(false);
		panels[0].SetActive(false);
		}
		else
		{
			panels[3].SetActive(true);
			panels[0].SetActive(false);
			panels[1].SetActive(false);
			panels[2].SetActive(false);
		}
	}
	public void Yes_W()
	{
		if(PlayerPrefs.GetInt("TotalScore")>=1500)
		{
		PlayerPrefs.SetInt("W_Mode",1);
		PlayerPrefs.SetInt("TotalScore",PlayerPrefs.GetInt("TotalScore")-1500);
		LockModes[1].transform.GetChild(0).GetComponent<Image>().sprite=Empty;
		LockModes[1].gameObject.GetComponent<Button>().interactable=true;
		LockButtons[1].SetActive(false);
		panels[1].SetActive(false);
		}
		else
		{
			panels[3].SetActive(true);
			panels[0].SetActive(false);
			panels[1].SetActive(false);
			panels[2].SetActive(false);
		}
	}
	public void Yes_H()
	{
		if(PlayerPrefs.GetInt("TotalScore")>=2000)
		{
		PlayerPrefs.SetInt("H_Mode",1);
		PlayerPrefs.SetInt("TotalScore",PlayerPrefs.GetInt("TotalScore")-2000);
		LockModes[2].transform.GetChild(0).GetComponent<Image>().sprite=Empty;
		LockModes[2].gameObject.GetComponent<Button>().interactable=true;
		LockButtons[2].SetActive(false);
		panels[2].SetActive(false);
		}
		else
		{
			panels[3].SetActive(true);
			panels[0].SetActive(false);
			panels[1].SetActive(false);
			panels[2].SetActive(false);
		}
	}
	public void NO()
	{
		panels[0].SetActive(false);
		panels[1].SetActive(false);
		panels[2].SetActive(false);
		panels[3].SetActive(false);
	}
	public void BackFromModeSelection()
	{
		// A ShowAds of 0 is the same state in which the main menu still offers the no-ads button.
		if(PlayerPrefs.GetInt("ShowAds")==0)
		{
			if(Advertisement.IsReady())
				Advertisement.Show();
		}
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
		loading.SetActive(true);
	}
	public void LoadLevel( int levelToLoad )
	{
		// levelToLoad is a build index supplied by the button event that calls this method.
		SceneManager.LoadScene(levelToLoad);
		loading.SetActive(true);
	}
	public void BckBtn()
	{
		ModeSelectionPanel.SetActive(true);
		TournamentLevelsPanel.SetActive(false);
	}
	void AdShow()
    {
        // Alternates on each call: an even turn shows the AdmobAds interstitial, and the next turn
        // shows a Unity Ads ad if one is ready.
        if (AdsCounterL== 0)
        {
            AdmobAds.Ads.ShowInterstitial();
            AdsCounterL = 1;
            
        }
        else if (AdsCounterL == 1)
        {
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }

            AdsCounterL = 0;
        }
    }
}
