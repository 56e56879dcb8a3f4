// Does Unity's part for the game's scripts: the scenes in build order, the player loop, and the
// player's clicks, keys and trigger hits, read as commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public static class Program
{
	/// <summary>
	/// Indexed by build index: Engine.Start takes them, LoadScene(string) finds an index here and
	/// GetActiveScene reports its name from here. Fill builds indexes 0 to 3 each its own way and
	/// every index from 4 (Quick Race) to 10 (Final) with the one race layout.
	/// </summary>
	static readonly string[] Names = { "Splash", "Main Menu", "Dog Selection", "Mode Selection", "Quick Race", "Wolf Race", "Horse Race", "Round 1", "Round 2", "Semi-Final", "Final" };
	// Each button and the script whose method it calls.
	static readonly Dictionary<GameObject, MonoBehaviour> targets = new Dictionary<GameObject, MonoBehaviour>();

	/// <summary>
	/// Prints the first screen, then one screen per input line, until input ends or a script calls
	/// Application.Quit.
	/// </summary>
	public static void Main()
	{
		Console.WriteLine(Start());
		string line;
		while (!Application.HasQuit && (line = Console.ReadLine()) != null)
			Console.WriteLine(Step(line));
	}

	public static string Start()
	{
		// Engine.Start loads scene 0 through Fill; the frame runs its scripts' Awake and Start, so
		// the first screen shows their work.
		Engine.Start(Names, Fill);
		Engine.Frame(0.1f);
		return Show();
	}

	// One command, then a frame (and one more when it loaded a scene, so that the scene has started).
	public static string Step(string command)
	{
		string[] words = command.Trim().Split(' ');
		string said = null;
		int frames = 1;
		if (words[0] == "wait")
		{
			// Invariant culture, so that "wait 1.8" parses the same under any locale.
			if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s))
				return "wait takes seconds, as: wait 2";
			// Each frame is 0.1 s, so "wait 1.8" runs 18 frames; "wait 0.04" rounds to no frame at
			// all.
			frames = (int)Math.Round(s * 10);
		}
		else if (words[0] == "escape")
			Engine.Key = KeyCode.Escape;
		else if (words[0] == "hit" && words.Length == 2)
			said = Hit(words[1]);
		else
			said = Click(command.Trim());
		for (int i = 0; i < frames; i++)
			Engine.Frame(0.1f);
		// Load sets Loaded at the end of a frame; the extra frame runs the new scene's Awake and
		// Start before the screen is drawn.
		if (Engine.Loaded)
			Engine.Frame(0.1f);
		return (said == null ? "" : said + "\n") + Show();
	}

	static string Click(string name)
	{
		// Several buttons share a name (NoRemoveAds in three panels, Btn_MainMenu in three
		// dialogs), so the match also needs the button shown; buttons of hidden panels don't
		// count.
		GameObject button = targets.Keys.FirstOrDefault(b => b.name == name && b.activeInHierarchy);
		if (button == null)
			return name + " is not shown";
		if (!button.GetComponent<Button>().interactable)
			return name + " is locked";
		string[] words = name.Split(' ');
		// The first word is the method and a second word its int argument, so "LoadLevel 7" calls
		// LoadLevel(7). SendMessage reaches every component on the script's object, so on the main
		// menu IAPManager gets the message as well as MyMainMenu.
		targets[button].gameObject.SendMessage(words[0], words.Length > 1 ? int.Parse(words[1]) : null);
		return null;
	}

	static string Hit(string tag)
	{
		GameObject trigger = GameObject.FindGameObjectWithTag(tag);
		// The player's own tag is refused: the dog is what gets moved, not a trigger.
		if (trigger == null || tag == "PlayerDog")
			return "no " + tag + " is shown";
		// Time scale 0 means a dialog has stopped the race, so no trigger is hit.
		if (Time.timeScale == 0)
			return "time is stopped";
		// Both racers are placed on the trigger and told of it; each script checks the collider's
		// tag to see whether it concerns it, as General does with Finish.
		foreach (GameObject racer in new[] { GameObject.FindGameObjectWithTag("PlayerDog"), GameObject.Find("Opponents") })
		{
			racer.transform.position = trigger.transform.position;
			racer.SendMessage("OnTriggerEnter", trigger.GetComponent<Collider>());
		}
		return null;
	}

	// The scene's name, its shown panels, buttons, texts and triggers, the volume and the time scale.
	static string Show()
	{
		var s = new StringBuilder("[" + SceneManager.GetActiveScene().name + "]\n");
		// Only roots are walked here; children are reached by the recursion.
		foreach (GameObject o in Engine.Objects.Where(o => o.transform.parent == null))
			Show(s, o.transform, "");
		return s.Append("volume " + AudioListener.volume + ", time scale " + Time.timeScale).ToString();
	}

	static void Show(StringBuilder s, Transform t, string indent)
	{
		GameObject o = t.gameObject;
		// A hidden object hides its whole subtree from the screen.
		if (!o.activeSelf)
			return;
		Button button = o.GetComponent<Button>();
		// One line per button, text, tagged trigger or object holding buttons; anything else
		// prints nothing, but its children are still walked, two spaces deeper.
		if (button != null)
			s.Append(indent + o.name + (button.interactable ? "" : " (locked)") + "\n");
		else if (o.GetComponent<Text>() is Text text)
			s.Append(indent + o.name + ": " + text.text + "\n");
		else if (o.tag != "Untagged" && o.tag != "PlayerDog")
			s.Append(indent + "trigger " + o.tag + "\n");
		else if (Enumerable.Range(0, t.childCount).Any(i => t.GetChild(i).GetComponent<Button>() != null))
			s.Append(indent + o.name + ":\n");
		for (int i = 0; i < t.childCount; i++)
			Show(s, t.GetChild(i), indent + "  ");
	}

	// Sets a script's serialized field, as a scene does when it loads.
	public static void Set(object script, string field, object value) =>
		script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

	static GameObject Obj(string name, GameObject parent = null, bool shown = true)
	{
		var o = new GameObject(name);
		o.transform.parent = parent?.transform;
		o.SetActive(shown);
		return o;
	}

	static GameObject Btn(string name, GameObject parent, MonoBehaviour target, bool locked = false)
	{
		GameObject b = Obj(name, parent);
		b.AddComponent<Button>().interactable = !locked;
		// A locked button also gets a child lock image, which Show doesn't print.
		if (locked)
			Obj("lock", b).AddComponent<Image>();
		targets[b] = target;
		return b;
	}

	/// <summary>
	/// A panel starts hidden under its script's object, and each of its buttons calls that script.
	/// </summary>
	static GameObject Panel(string name, MonoBehaviour target, params string[] buttons)
	{
		GameObject p = Obj(name, target.gameObject, false);
		foreach (string b in buttons)
			Btn(b, p, target);
		return p;
	}

	/// <summary>
	/// A root tagged collider at z on the track, where Hit moves the racers.
	/// </summary>
	static GameObject Trigger(string name, string tag, float z, bool shown = true)
	{
		GameObject o = Obj(name, null, shown);
		o.tag = tag;
		o.transform.position = new Vector3(0, 0, z);
		o.AddComponent<Collider>();
		return o;
	}

	static void Fill(int scene)
	{
		// Engine.Load has already cleared Objects before calling this.
		targets.Clear();
		if (scene == 0)
			Obj("SplashScreen").AddComponent<SplashScreen>().time = 2;
		else if (scene == 1)
		{
			var m = Obj("MyMainMenu").AddComponent<MyMainMenu>();
			m.gameObject.AddComponent<IAPManager>();
			foreach (string b in new[] { "Play", "More", "RateUs", "Privacy", "Exit", "SoundON", "SoundOFF", "ToggleSound" })
				Btn(b, m.gameObject, m);
			m.noAdsButton = Btn("ShowAdsRemover", m.gameObject, m);
			m.adsPanel = Panel("adsPanel", m, "YesRemoveAds", "NoRemoveAds");
			m.adsSuccessful = Panel("adsSuccessful", m, "NoRemoveAds");
			m.adsFail = Panel("adsFail", m, "NoRemoveAds");
			m.loadingScreenBG = Obj("loadingScreenBG", m.gameObject, false);
		}
		else if (scene == 2)
		{
			var d = Obj("DogSelection").AddComponent<DogSelection>();
			Btn("Next", d.gameObject, d);
		}
		else if (scene == 3)
		{
			var l = Obj("LevelSelection").AddComponent<LevelSelection>();
			l.ModeSelectionPanel = Obj("ModeSelectionPanel", l.gameObject);
			Btn("QuickRace", l.ModeSelectionPanel, l);
			// The three mode buttons start locked; the Unlock_ buttons beside them open panels 0
			// to 2.
			l.LockModes = new[] { "TournamentMode", "VS_Wolf", "VS_Horse" }.Select(b => Btn(b, l.ModeSelectionPanel, l, true)).ToArray();
			l.LockButtons = new[] { "Unlock_T", "Unlock_W", "Unlock_H" }.Select(b => Btn(b, l.ModeSelectionPanel, l)).ToArray();
			Btn("BackFromModeSelection", l.ModeSelectionPanel, l);
			l.panels = new GameObject[4];
			for (int i = 0; i < 3; i++)
				l.panels[i] = Panel("panels " + i, l, "Yes_" + "TWH"[i], "NO");
			l.panels[3] = Panel("panels 3", l, "NO");
			l.TournamentLevelsPanel = Obj("TournamentLevelsPanel", l.gameObject);
			// LoadLevel 7 to 10 carry the build indexes of Round 1 to Final, all locked at first.
			l.Buttons = Enumerable.Range(7, 4).Select(i => Btn("LoadLevel " + i, l.TournamentLevelsPanel, l, true)).ToArray();
			Btn("BckBtn", l.TournamentLevelsPanel, l);
			l.TotalEarning = Obj("TotalEarning", l.gameObject).AddComponent<Text>();
			l.loading = Obj("loading", l.gameObject, false);
		}
		else
		{
			var ui = Obj("UIScript").AddComponent<UIScript>();
			ui.btn_pause = Btn("Btn_Paused", ui.gameObject, ui);
			ui.objective = Panel("objective", ui, "BtnOk");
			ui.objText = Obj("objText", ui.objective).AddComponent<Text>();
			ui.dia_pause = Panel("dia_pause", ui, "Btn_Resume", "Btn_Restart", "Btn_MainMenu");
			ui.dia_success = Panel("dia_success", ui, "Btn_Next", "BtnLevels", "Btn_MainMenu");
			ui.dia_failed = Panel("dia_failed", ui, "Btn_Restart", "BtnLevels", "Btn_MainMenu");
			ui.loadingScreenBG = Obj("loadingScreenBG", ui.gameObject);
			Obj("RaceStartSound").AddComponent<AudioSource>().enabled = false;
			// The dog starts hidden, with the PlayerDog tag; LoadCarInLevel holds it as its only
			// car.
			GameObject dog = Obj("cars 0", null, false);
			dog.tag = "PlayerDog";
			dog.AddComponent<General>();
			dog.AddComponent<Collider>();
			Obj("LoadCarInLevel").AddComponent<LoadCarInLevel>().cars = new[] { dog };
			// The finish line starts hidden; its z of 200 matches OppFinish, past OppLap1 at 100.
			Obj("Opponents").AddComponent<Opponents>().finishLine = Trigger("finishLine", "Finish", 200, false);
			Trigger("OppLap1", "OppLap1", 100);
			Trigger("OppFinish", "OppFinish", 200);
			GameObject camera = Obj("Camera");
			camera.transform.position = new Vector3(0, 5, -10);
			var follow = camera.AddComponent<SmoothFollow>();
			// The damping fields are non-public, so they are set by reflection, as a scene's saved
			// values would be.
			Set(follow, "rotationDamping", 3f);
			Set(follow, "heightDamping", 2f);
		}
	}
}

// Stands in for scene 2's own script, which is not part of these sources.
public class DogSelection : MonoBehaviour
{
	public void Next()
	{
		// LoadScene only marks the scene as pending; it loads at the end of the frame.
		SceneManager.LoadScene(3);
	}
}
