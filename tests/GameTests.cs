/*
 * Plays the game through Program.Step as a user would, one xUnit test per behaviour, and checks
 * saved PlayerPrefs, the active scene, shown objects and the counters kept for ads, store and
 * opened links. The Game constructor clears the saved prefs and restarts the engine, so each test
 * begins at a first launch in the splash scene. Engine, PlayerPrefs and these counters are static,
 * so tests run one at a time. ToModes and Win chain commands to reach Mode Selection and to win a
 * race from its start. Tests that call Program.Start midway relaunch without clearing prefs, to
 * check what survives a restart.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

// The engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the game from a first launch, through the example's commands.
public abstract class Game
{
	/// <summary>
	/// DeleteAll must come first: Program.Start runs a frame of the splash scene at once, and
	/// without it the previous test's PlayerPrefs.txt would carry over.
	/// </summary>
	protected Game()
	{
		PlayerPrefs.DeleteAll();
		Program.Start();
	}
	/// <summary>
	/// Returns only the last command's screen, or null when no command is given.
	/// </summary>
	protected static string Do(params string[] commands)
	{
		string screen = null;
		foreach (string c in commands)
			screen = Program.Step(c);
		return screen;
	}
	protected static string Scene => SceneManager.GetActiveScene().name;
	/// <summary>
	/// GameObject.Find matches only objects active in the hierarchy, so a button inside a hidden
	/// panel counts as not shown.
	/// </summary>
	protected static bool Shown(string name) => GameObject.Find(name) != null;
	/// <summary>
	/// The button must be shown, or Find gives null.
	/// </summary>
	protected static bool Open(string button) => GameObject.Find(button).GetComponent<Button>().interactable;
	protected static int Saved(string key) => PlayerPrefs.GetInt(key);
	protected static void Save(string key, int value) => PlayerPrefs.SetInt(key, value);
	/// <summary>
	/// 3 s passes the splash's 2 s; Play opens Dog Selection and Next opens Mode Selection.
	/// </summary>
	protected static void ToModes() => Do("wait 3", "Play", "Next");
	// From a race just loaded: OK, the opponents' first lap, then the dog crosses the opened line.
	protected static void Win() => Do("BtnOk", "hit OppLap1", "wait 8", "hit Finish");
}

public class MenuTests : Game
{
	[Fact]
	public void Splash_WritesDefaultsOnceThenOpensMainMenu()
	{
		// After a first launch, the splash scene's first frame has already written all three keys
		// as 1.
		Assert.Equal(new[] { 1, 1, 1 }, new[] { Saved("FirstTime"), Saved("ToggleSounds"), Saved("Sounds") });
		// After Start's 0.1 s frame, 1.8 s more leaves the clock at 1.9 s, short of the splash's
		// time of 2; 0.2 s more passes it.
		Do("wait 1.8");
		Assert.Equal("Splash", Scene);
		Do("wait 0.2");
		Assert.Equal("Main Menu", Scene);
		Save("ToggleSounds", 0);
		Save("Sounds", 0);
		// A relaunch with prefs kept: the saved zeros survive, so the defaults are written only on
		// a first launch.
		Program.Start();
		Assert.Equal(new[] { 0, 0 }, new[] { Saved("ToggleSounds"), Saved("Sounds") });
	}

	[Fact]
	public void SoundButtons_SaveAndApplyTheVolume()
	{
		Do("wait 3", "SoundOFF");
		Assert.Equal((0, 0f), (Saved("Sounds"), AudioListener.volume));
		Do("SoundON");
		Assert.Equal((1, 1f), (Saved("Sounds"), AudioListener.volume));
		Do("ToggleSound");
		Assert.Equal((0, 0f), (Saved("ToggleSounds"), AudioListener.volume));
		Do("ToggleSound");
		Assert.Equal((1, 1f), (Saved("ToggleSounds"), AudioListener.volume));
	}

	[Fact]
	public void SavedSoundsOff_MutesMenuModesAndRaceOnStart()
	{
		// Saved after launch, but before the main menu starts; each later scene must apply it
		// again, which is why the volume is reset to 1 between the steps.
		Save("Sounds", 0);
		Do("wait 3");
		Assert.Equal(0, AudioListener.volume);
		AudioListener.volume = 1;
		Do("Play", "Next");
		Assert.Equal(0, AudioListener.volume);
		AudioListener.volume = 1;
		Do("QuickRace");
		Assert.Equal(0, AudioListener.volume);
	}

	[Fact]
	public void Links_OpenTheirPagesAndExitOrEscapeQuits()
	{
		Do("wait 3", "More");
		Assert.Contains("developer?id=", Application.LastURL);
		Do("RateUs");
		Assert.Contains("details?id=", Application.LastURL);
		Do("Privacy");
		Assert.EndsWith("privacy.html", Application.LastURL);
		Do("Exit");
		Assert.True(Application.HasQuit);
		// Program.Start clears HasQuit, so escape can be tested after Exit.
		Program.Start();
		Do("wait 3", "escape");
		Assert.True(Application.HasQuit);
	}

	[Fact]
	public void Play_OpensTheNextScene()
	{
		Do("wait 3", "Play");
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
	}
}

public class RemoveAdsTests : Game
{
	[Fact]
	public void Unpaid_ShowsTheFailurePanelAndKeepsTheAds()
	{
		// Engine.Start leaves Store.Paid false, so the purchase fails.
		Do("wait 3", "ShowAdsRemover");
		Assert.True(Shown("adsPanel"));
		Do("YesRemoveAds");
		Assert.True(Shown("adsFail") && !Shown("adsPanel"));
		Assert.Equal(0, Saved("ShowAds"));
		Assert.True(AdmobAds.Ads.Banner && Shown("ShowAdsRemover"));
	}

	[Fact]
	public void No_ClosesTheDialog()
	{
		Do("wait 3", "ShowAdsRemover", "NoRemoveAds");
		Assert.False(Shown("adsPanel"));
	}

	[Fact]
	public void Paid_SavesShowAdsAndNoAdIsAskedForAgain()
	{
		Do("wait 3");
		// Set after launch because Engine.Start clears it.
		Store.Paid = true;
		Do("ShowAdsRemover", "YesRemoveAds");
		Assert.Equal(1, Saved("ShowAds"));
		Assert.True(Shown("adsSuccessful") && !Shown("ShowAdsRemover") && !AdmobAds.Ads.Banner);
		// Passes every race exit that otherwise shows an ad (Restart, Btn_Next, BtnLevels,
		// Btn_MainMenu), as counted in RaceMenus_PauseResumeAndLeaveWithAds.
		Do("Play", "Next", "BackFromModeSelection", "Next", "QuickRace", "BtnOk", "Btn_Paused", "Btn_Restart", "Next", "QuickRace");
		Win();
		Do("Btn_Next", "QuickRace");
		Win();
		Do("BtnLevels", "QuickRace", "BtnOk", "Btn_Paused", "Btn_MainMenu");
		Assert.Equal("Main Menu", Scene);
		Assert.Equal((0, 0), (Advertisement.Shown, AdmobAds.Ads.Interstitials));
		Assert.False(AdmobAds.Ads.Banner);
	}
}

public class ModeTests : Game
{
	[Fact]
	public void ModeSelection_ShowsCoinsAndOpensQuickRaceBackAndMenu()
	{
		Save("TotalScore", 1234);
		ToModes();
		Assert.Equal("1234", GameObject.Find("TotalEarning").GetComponent<Text>().text);
		Do("escape");
		Assert.Equal("Main Menu", Scene);
		Do("Play", "Next", "BackFromModeSelection");
		// Going back from Mode Selection shows one video ad.
		Assert.Equal(("Dog Selection", 1), (Scene, Advertisement.Shown));
		Do("Next", "QuickRace");
		Assert.Equal("Quick Race", Scene);
	}

	[Fact]
	public void BuyingModes_CostsCoinsAndUnlocksForGood()
	{
		// Each mode as its Unlock_/Yes_ letter, its mode button and its price in coins.
		var modes = new[] { ("T", "TournamentMode", 1000), ("W", "VS_Wolf", 1500), ("H", "VS_Horse", 2000) };
		ToModes();
		for (int i = 0; i < 3; i++)
		{
			var (k, mode, price) = modes[i];
			// One coin short: Yes opens panels 3 and changes neither the coins nor the lock.
			Save("TotalScore", price - 1);
			Do("Unlock_" + k);
			Assert.True(Shown("panels " + i));
			Do("Yes_" + k);
			Assert.True(Shown("panels 3") && !Open(mode));
			Assert.Equal(price - 1, Saved("TotalScore"));
			Do("NO");
			Assert.False(Shown("panels 3"));
			// The exact price buys the mode and leaves 0 coins.
			Save("TotalScore", price);
			Do("Unlock_" + k, "Yes_" + k);
			Assert.Equal(0, Saved("TotalScore"));
			Assert.True(Open(mode) && !Shown("Unlock_" + k) && !Shown("panels " + i));
		}
		// Reloading Mode Selection shows the unlocks were saved.
		Do("escape", "Play", "Next");
		Assert.All(modes, m => Assert.True(Open(m.Item2)));
		Do("VS_Wolf");
		Assert.Equal("Wolf Race", Scene);
		// Restart leads to Dog Selection, so Next is needed to reach the modes again.
		Do("BtnOk", "Btn_Paused", "Btn_Restart", "Next", "VS_Horse");
		Assert.Equal("Horse Race", Scene);
	}

	[Fact]
	public void TournamentRounds_OpenUpToLockLevels()
	{
		Save("TotalScore", 1000);
		ToModes();
		// With LockLevels 0, only Round 1 opens.
		Do("Unlock_T", "Yes_T", "TournamentMode");
		Assert.Equal(new[] { true, false, false, false }, Rounds());
		// A second TournamentMode hides the levels panel again.
		Do("TournamentMode");
		Assert.False(Shown("TournamentLevelsPanel"));
		Do("TournamentMode", "BckBtn");
		Assert.True(Shown("ModeSelectionPanel") && !Shown("TournamentLevelsPanel"));
		// LockLevels 2 opens rounds 7 to 9; any value from 3 up, as 9 below, opens all four.
		Save("LockLevels", 2);
		Do("escape", "Play", "Next", "TournamentMode");
		Assert.Equal(new[] { true, true, true, false }, Rounds());
		Save("LockLevels", 9);
		Do("escape", "Play", "Next", "TournamentMode");
		Assert.Equal(new[] { true, true, true, true }, Rounds());
		Do("LoadLevel 10");
		Assert.Equal(10, SceneManager.GetActiveScene().buildIndex);
	}

	/// <summary>
	/// Build indexes 7 to 10 are Round 1 to Final.
	/// </summary>
	static bool[] Rounds() => Enumerable.Range(7, 4).Select(i => Open("LoadLevel " + i)).ToArray();
}

public class RaceTests : Game
{
	[Fact]
	public void RaceStart_ShowsTheDogAndWaitsFrozenForOk()
	{
		ToModes();
		// The objective dialog holds time at 0 and the start sound off until OK.
		Do("QuickRace", "wait 1");
		Assert.True(Shown("cars 0"));
		Assert.Equal("Quick Race! Win to get cash.", GameObject.Find("objText").GetComponent<Text>().text);
		Assert.Equal(0, Time.timeScale);
		Assert.False(GameObject.Find("RaceStartSound").GetComponent<AudioSource>().enabled);
		Do("BtnOk");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown("objective"));
		Assert.True(GameObject.Find("RaceStartSound").GetComponent<AudioSource>().enabled);
	}

	[Fact]
	public void DogFirst_WinsTheRewardAndTournamentProgress()
	{
		ToModes();
		// The finish line stays hidden through 7.8 s of waiting after the lap and shows after 0.1
		// s more.
		Do("QuickRace", "BtnOk", "hit OppLap1", "wait 7.8");
		Assert.False(Shown("finishLine"));
		Do("wait 0.1", "hit Finish");
		Assert.True(Shown("dia_success"));
		// A Quick Race win pays 350 and gives no tournament progress.
		Assert.Equal((350, 0, 0f), (Saved("TotalScore"), Saved("LockLevels"), Time.timeScale));
		// 1350 less 1000 for the tournament leaves 350; Round 1's win brings 650, so it pays 300
		// and sets LockLevels to 1; Final's win then brings 1150 (it pays 500) and leaves
		// LockLevels at 3.
		Save("TotalScore", 1350);
		Do("BtnLevels", "Unlock_T", "Yes_T", "TournamentMode", "LoadLevel 7");
		Win();
		Assert.Equal((650, 1), (Saved("TotalScore"), Saved("LockLevels")));
		Save("LockLevels", 3);
		Do("BtnLevels", "TournamentMode", "LoadLevel 10");
		Win();
		Assert.Equal((1150, 3), (Saved("TotalScore"), Saved("LockLevels")));
	}

	[Fact]
	public void OpponentsFirst_SlowMotionThenTheFailureDialog()
	{
		ToModes();
		// At time scale 0.25 each 0.1 s frame adds 0.025 s, so 3.5 s of waiting is 0.875 s of game
		// time and 4 s is 1 s, when the failure dialog appears.
		Do("QuickRace", "BtnOk", "hit OppLap1", "wait 8", "hit OppFinish");
		Assert.Equal(0.25f, Time.timeScale);
		Assert.False(Shown("finishLine"));
		Do("wait 3.5");
		Assert.False(Shown("dia_failed"));
		Do("wait 0.5");
		Assert.True(Shown("dia_failed"));
		Assert.Equal(0, Time.timeScale);
		// The finish line stayed hidden, so Hit refuses and its message leads the screen.
		Assert.Contains("no Finish is shown", Do("hit Finish"));
		Assert.Equal(0, Saved("TotalScore"));
	}

	[Fact]
	public void RaceMenus_PauseResumeAndLeaveWithAds()
	{
		ToModes();
		Do("QuickRace", "BtnOk", "Btn_Paused");
		Assert.True(Shown("dia_pause"));
		Assert.Equal(0, Time.timeScale);
		Do("Btn_Resume");
		Assert.False(Shown("dia_pause"));
		Assert.Equal(1, Time.timeScale);
		Do("Btn_Paused", "Btn_Restart");
		// Each race exit counts one interstitial: Restart 1, Btn_Next 2, BtnLevels 3; Btn_MainMenu
		// shows a video ad instead.
		Assert.Equal(("Dog Selection", 1), (Scene, AdmobAds.Ads.Interstitials));
		Do("Next", "QuickRace");
		Win();
		Do("Btn_Next");
		Assert.Equal(("Mode Selection", 2), (Scene, AdmobAds.Ads.Interstitials));
		Do("QuickRace");
		Win();
		Do("BtnLevels");
		Assert.Equal(("Mode Selection", 3), (Scene, AdmobAds.Ads.Interstitials));
		Do("QuickRace", "BtnOk", "Btn_Paused", "Btn_MainMenu");
		Assert.Equal(("Main Menu", 1), (Scene, Advertisement.Shown));
	}

	[Fact]
	public void Camera_FollowsTheDogWithItsDamping()
	{
		ToModes();
		Do("QuickRace", "BtnOk");
		Transform dog = GameObject.Find("cars 0").transform, camera = GameObject.Find("Camera").transform;
		// The dog is moved and turned directly; the camera must follow within 1 s of frames.
		dog.position = new Vector3(0, 4, 20);
		dog.eulerAngles = new Vector3(0, 90, 0);
		Do("wait 1");
		Assert.InRange(camera.eulerAngles.y, 80, 90);
		Assert.InRange(camera.position.y, 8, 9);
		Assert.InRange(camera.position.x, -10, -9);
		var follow = camera.GetComponent<SmoothFollow>();
		// With both dampings 0, the camera keeps its height and heading, though the dog moves and
		// turns to 180.
		Program.Set(follow, "rotationDamping", 0f);
		Program.Set(follow, "heightDamping", 0f);
		float height = camera.position.y, heading = camera.eulerAngles.y;
		dog.position = new Vector3(0, 0, 40);
		dog.eulerAngles = new Vector3(0, 180, 0);
		Do("wait 1");
		Assert.Equal(height, camera.position.y);
		// Compared to 3 decimal places, as the angle passes through float arithmetic.
		Assert.Equal(heading, camera.eulerAngles.y, 3);
	}
}
