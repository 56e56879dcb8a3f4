using UnityEngine;

public class General : MonoBehaviour
{
	public static bool hasWon, opponentHasWon;
	void Start()
	{
		// Static, so a win would otherwise carry over from the previous race.
		hasWon = false;
	}
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.transform.tag == "Finish" && !opponentHasWon)
		{
			Debug.Log ("Player Won...");
			hasWon = true;
			UIScript.instance.Dia_Success ();
		}
	}
}
