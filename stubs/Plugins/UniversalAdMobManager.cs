// Stand-in for the banner ad service: it only reports what the player would see.
using UnityEngine;

public class UniversalAdMobManager : MonoBehaviour
{
	public void CreateBanner() { Debug.Log("banner shown"); }

	public void DestroyBanner() { Debug.Log("banner removed"); }
}
