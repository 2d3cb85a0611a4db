/*
 * Unless the full version flag is set, cycles an ad banner: it is shown one second after start and
 * then every 30 seconds, and removed again when this component is disabled.
 */
using UnityEngine;

public class AdMobInvoker : MonoBehaviour {
	
	UniversalAdMobManager universalAdMobManager;
	
	// Use this for initialization
	public void Start () {
		if (!UniversalInAppPurchaseManager.isFullVersion)
		{
			universalAdMobManager = GameObject.FindWithTag("UniversalAdMobManager").GetComponent<UniversalAdMobManager>();
			
			InvokeRepeating("ShowAdd", 1.0f, 30.0f);
		}
	}
	
	public void ShowAdd(){
		universalAdMobManager.CreateBanner();
		// Each banner stays up ten seconds of every thirty-second cycle.
		universalAdMobManager.Invoke("DestroyBanner", 10.0f);
	}
	
	public void OnDisable(){
		if (!UniversalInAppPurchaseManager.isFullVersion) {
			universalAdMobManager.DestroyBanner();
		}
	}
}
