// Stand-in for the interstitial ad service: it only reports what the player would see.
using UnityEngine;

public class UniversalChartBoostManager
{
	public static void ShowInterstitial(string location) { Debug.Log("interstitial " + location); }

	public static void ShowMoreApps() { Debug.Log("more apps"); }
}
