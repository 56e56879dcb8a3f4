using UnityEngine;

public class IAPManager : MonoBehaviour
{
	public static IAPManager instance;
	void Awake()
	{
		instance = this;
	}
	public void BuyNoAd()
	{
		// The menu's callbacks only show the result; the ShowAds flag is saved here.
		if(Store.Buy("no_ads"))
		{
			PlayerPrefs.SetInt("ShowAds",1);
			GetComponent<MyMainMenu>().SuccessPurchases();
		}
		else
		{
			GetComponent<MyMainMenu>().FailPurchases();
		}
	}
}
