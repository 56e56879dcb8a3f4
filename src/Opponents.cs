#pragma warning disable 618
using UnityEngine;

public class Opponents : MonoBehaviour 
{
    public GameObject finishLine;
	void Start()
	{
		// Resets the static flags, which otherwise carry over from the previous race.
		General.opponentHasWon = false;
		General_New.opponentHasWon = false;
	}
	void OnTriggerEnter(Collider other)
	{
		// Opponents Lap 1 Completed
		if (other.gameObject.transform.tag == "OppLap1")
		{
			Debug.Log ("Opponents Lap One Completed...");
			// After the first lap the finish line is enabled 8 seconds later, so it cannot trigger
			// early.
			Invoke("Finish",8f);
		}
		// Check If Player has won when the opponent finishes
		if (other.gameObject.transform.tag == "OppFinish")
		{
			Debug.Log ("Opponents Game Completed...");
			if (!General.hasWon && !General_New.hasWon)
			{
				// Slow motion for the 1 s Invoke before the failure dialog, which then freezes
				// time.
				Time.timeScale = 0.25f;
			Debug.Log ("Level Failed...");
			Invoke("ShowFailure",1f);
			finishLine.SetActive (false);
			General.opponentHasWon = true;
			General_New.opponentHasWon = true;
			}
		}
	}
	void Finish()
	{
		finishLine.SetActive (true);
	}
	void ShowFailure()
	{
		Debug.Log ("Failure Panel Shown...");
        Time.timeScale = 1;
		UIScript.instance.Dia_Failed ();
	}
}
