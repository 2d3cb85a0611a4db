// Stand-in for the in-app purchase service: the store always answers unpaid. isFullVersion is
// false unless a test sets it itself.
using UnityEngine;

public class UniversalInAppPurchaseManager : MonoBehaviour
{
	public static bool isFullVersion;

	public void Purchase() { Debug.Log("purchase not completed"); }
}
