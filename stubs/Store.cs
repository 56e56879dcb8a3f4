// Stand-in for the app store's billing, which can't run here: it answers unpaid. Only a test's own
// call may set Paid; the engine's start clears it.
using UnityEngine;

public static class Store
{
	public static bool Paid;
	public static bool Buy(string product)
	{
		Debug.Log("[store] " + product + (Paid ? ": paid" : ": not paid"));
		return Paid;
	}
}
