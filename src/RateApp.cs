/*
 * Shows a rate-the-app prompt once enough days and launches have passed. Awake does its
 * PlayerPrefs bookkeeping once per process, guarded by the static initialized: it records the
 * first-use time, counts launches, and reads whether the user rated or declined. Each instance
 * then removes itself unless debugMode is set or the thresholds are met. Start lays out the
 * window, and OnGUI draws it until a button hides it.
 */
using UnityEngine;
using System;
using I18N.Common;
using EvbetroStudios.GuiTools;

public class RateApp : MonoBehaviour
{
	public static bool initialized = false;
	public static bool canRate = true;
	
	const string androidPackageUrl = "market://details?id={0}";
	
	public static int usesCount = 0;
	public static DateTime firstUse;
	
	public int daysUntilPrompt;
	public int usesUntilPrompt;
	public bool debugMode = false;
	public string packageName;
	
	Rect rateGroupArea,
		rateDescriptionArea,
		rateButtonArea,
		remindMeLaterButtonArea,
		noThanksArea;
	
	public void Awake()
	{
		if(!initialized)
		{
			// On the very first launch no rated or declined flags can exist yet, so only the
			// timestamp is stored.
			if(!PlayerPrefs.HasKey("FirstUse"))
			{
				PlayerPrefs.SetString("FirstUse", DateTime.Now.ToString());
			}
			else
			{
				if(PlayerPrefs.GetInt("HasRated") == 1 || PlayerPrefs.GetInt("HasDeclined") == 1)
					canRate = false;
			}
			
			usesCount = PlayerPrefs.GetInt("UsesCount") + 1;
			
			PlayerPrefs.SetInt("UsesCount", usesCount);
			
			// The time is stored with DateTime.ToString and parsed back, so both steps depend on
			// the current culture's date format.
			firstUse = DateTime.Parse(PlayerPrefs.GetString("FirstUse"));
			
			initialized = true;
		}
		
		if(!debugMode)
		{
			if(!canRate)
			{
				Destroy(this);
			}
			else if((DateTime.Now - firstUse).Days < daysUntilPrompt || usesCount < usesUntilPrompt)
			{
				Destroy(this);
			}
		}
		
		// packageName fills the placeholder in the store URL.
		appUrl = string.Format(androidPackageUrl, packageName);
	}
	
	string rateTitleText, rateDescriptionText, rateText, remindMeLaterText, noThanksText, appUrl;
	public string appName;
	
	public GUISkin skin;
	
	int rateBoxFontSize, rateDescriptionFontSize, rateButtonFontSize;
	
	public void Start()
	{
		rateGroupArea = GuiHelper.GetArea(0.5F, 0.5F, 320, 340);
		
		// Rects drawn inside the window are relative to it, so they are laid out in a local area
		// at the origin.
		Rect localArea = new Rect(0, 0, rateGroupArea.width, rateGroupArea.height);
		
		rateDescriptionArea = GuiHelper.GetArea(0.5F, 0.25F, 300, 90, localArea);
		rateButtonArea = GuiHelper.GetArea(0.5F, 0.5F, 300, 50, localArea);
		
		remindMeLaterButtonArea = GuiHelper.GetArea(0.5F, 0.695F, 300, 50, localArea);
		noThanksArea = GuiHelper.GetArea(0.5F, 0.885F, 300, 50, localArea);
		
		rateText = I18n.T("Rate it now");
		remindMeLaterText = I18n.T("Remind me later");
		noThanksText = I18n.T("No, thanks");
		
		rateTitleText = string.Format("{0} {1}", I18n.T("Rate"), appName);
		rateDescriptionText = I18n.T("If you are enjoying Armaroller, please rate the app with five stars so we can keep updating and improving the game.");
		
		rateButtonFontSize = Screen.width * 20 / (int) GuiHelper.nativeScreenWidth;
		rateBoxFontSize = Screen.width * 25 / (int) GuiHelper.nativeScreenWidth;
		rateDescriptionFontSize = Screen.width * 15 / (int) GuiHelper.nativeScreenWidth;
	}
	
	public void OnGUI()
	{
		GUI.skin = skin;
		
		GUI.skin.GetStyle("RateBox").fontSize = rateBoxFontSize;
		GUI.skin.GetStyle("RateDescription").fontSize = rateDescriptionFontSize;
		GUI.skin.GetStyle("RateButton").fontSize = rateButtonFontSize;
		
		GUI.Window(0, rateGroupArea, CreateRateAppWindow, rateTitleText, "RateBox");
	}
	
	public void CreateRateAppWindow(int windowId)
	{
		GUI.Label(rateDescriptionArea, rateDescriptionText, "RateDescription");
		
		if(GUI.Button(rateButtonArea, rateText, "RateButton"))
		{
			Application.OpenURL(appUrl);
			HideRateAppScreen();
			PlayerPrefs.SetInt("HasRated", 1);
		}
		
		if(GUI.Button(remindMeLaterButtonArea, remindMeLaterText, "RateButton"))
		{
			HideRateAppScreen();
		}
		
		if(GUI.Button(noThanksArea, noThanksText, "RateButton"))
		{
			HideRateAppScreen();
			PlayerPrefs.SetInt("HasDeclined", 1);
		}
	}
	
	void HideRateAppScreen()
	{
		// Clearing the static canRate stops later instances in this run from showing the prompt;
		// Remind me later sets no pref, so a new launch can prompt again.
		canRate = false;
		Destroy(this);
	}
}
