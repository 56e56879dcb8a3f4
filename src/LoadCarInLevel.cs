/*
 * Activates the entry in cars indexed by the saved SelectedCar.
 */
using UnityEngine;

public class LoadCarInLevel : MonoBehaviour 
{
	public GameObject[] cars;
	void Awake ()
	{
		cars[PlayerPrefs.GetInt ("SelectedCar")].SetActive(true);
	}
}
