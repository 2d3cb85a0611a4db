/*
 * Shows an options menu drawn with immediate-mode GUI. Start copies the current values from
 * ConfigSettingsContext into local fields, caches localized labels, and works out layout
 * rectangles and font sizes scaled to screen width. LoadScreen must then be called from an OnGUI
 * pass on every frame to draw the menu. The toolbars edit only the local copies, and nothing
 * reaches ConfigSettingsContext until SaveConfig runs; the back button calls it before raising
 * BackButtonPressed. Restore defaults swaps in the default values locally but does not save them.
 */
using UnityEngine;
using System;

using I18N.Common;

using EvbetroStudios.GuiTools;

[RequireComponent(typeof(AudioSource))]
public class OptionsScreen : MonoBehaviour
{
	/// <summary>
	/// Toolbar captions; the selected index, 0 or 1, is what gets stored in qualitySettingsValue
	/// and soundValue, so the order of the entries matters.
	/// </summary>
	string[] qualitySettingsStrings;
	string[] soundStrings;
	
	Rect qualitySettingsLabelArea, qualitySettingsArea;
	
	/// <summary>
	/// Zoom and camera values have no controls here, but they are carried along so that restore
	/// defaults and SaveConfig still cover them.
	/// </summary>
	float zoomSensitivityValue;
	float cameraSpeedValue;
	int qualitySettingsValue;
	int soundValue;
	
	Rect backButtonArea;
	public Texture2D backButtonTexture;
	
	AudioSource cachedAudioSource;
	string backText, restoreDefaultsText, qualitySettingsText, zoomSensitivityText, cameraSpeedText, soundText;
	
	public Texture2D header;
	Rect headerArea;
	
	string optionsText;
	Rect optionsTextArea, optionsLayoutArea;

	public AudioClip clickSound;
	public AudioClip backClickSound;
	
	int menuHeaderTextFontSize, optionsLabelFontSize, qualitySettingsButtonFontSize;

	void Start()
	{
		cachedAudioSource = GetComponent<AudioSource>();
		
		qualitySettingsValue = ConfigSettingsContext.qualitySettings;
		
		zoomSensitivityValue = ConfigSettingsContext.zoomSensitivity;
		cameraSpeedValue = ConfigSettingsContext.cameraSpeed;
		
		soundValue = ConfigSettingsContext.soundValue;
		
		qualitySettingsStrings = new string[] {I18n.T("Low"), I18n.T("High")};
		soundStrings = new string[] {I18n.T("Off"), I18n.T("On")};
		
		
		restoreDefaultsText = I18n.T("Restore defaults");
		qualitySettingsText = I18n.T("Quality settings");
		zoomSensitivityText = I18n.T("Zoom sensitivity");
		cameraSpeedText = I18n.T("Camera speed");
		soundText = I18n.T("Sound");
		
		// The header spans the full screen width at a height scaled from 84 units, and the back
		// button and title are placed relative to it.
		headerArea = GuiHelper.GetAlignedArea((float)Screen.width, GuiHelper.GetScaledHeight(84), ScreenAlignment.TopCenter);
		
		backButtonArea = GuiHelper.GetArea(0.055F, 0.5F, 45, 45, headerArea);
		
		optionsText = I18n.T("Options").ToUpper();
		optionsTextArea = GuiHelper.GetArea(0.5F, 0.55F, 200, 84, headerArea);
		
		float optionsLayoutAreaWidth = GuiHelper.GetScaledWidth(300);
		// The column is 300 scaled units wide, centered horizontally, and fills the screen below
		// the header.
		optionsLayoutArea = new Rect(Screen.width * 0.5F - optionsLayoutAreaWidth * 0.5F, headerArea.height, optionsLayoutAreaWidth, Screen.height - headerArea.height);
		
		// Font sizes scale linearly with screen width using integer division; if the native width
		// were 1280, a 640-wide screen would give 60*640/1280 = 30.
		menuHeaderTextFontSize = Screen.width * 60 / (int) GuiHelper.nativeScreenWidth;
		optionsLabelFontSize = Screen.width * 30 / (int) GuiHelper.nativeScreenWidth;
		qualitySettingsButtonFontSize = Screen.width * 25 / (int) GuiHelper.nativeScreenWidth;
	}
	
	public event EventHandler BackButtonPressed;
	
	public void LoadScreen()
	{
		GUI.DrawTexture(headerArea, header);
		
		// Styles live on the shared GUI.skin, so their sizes are set on every call, before
		// anything is drawn with them.
		GUI.skin.GetStyle("QualitySettingsButton").fontSize = qualitySettingsButtonFontSize;
		GUI.skin.GetStyle("OptionsLabel").fontSize = optionsLabelFontSize;
		GUI.skin.GetStyle("MenuHeaderText").fontSize = menuHeaderTextFontSize;
		
		
		GUI.Label(optionsTextArea, optionsText, "MenuHeaderText");
		
		GUILayout.BeginArea(optionsLayoutArea);
		// The two flexible spaces around the controls center them vertically in the layout area.
		GUILayout.FlexibleSpace();
		
		GUILayout.Label(qualitySettingsText, "OptionsLabel");
		// Toolbar returns the clicked index, so assigning it back keeps the selection from one
		// frame to the next.
		qualitySettingsValue = GUILayout.Toolbar(qualitySettingsValue, qualitySettingsStrings, "QualitySettingsButton");
		
		GUILayout.Label(soundText, "OptionsLabel");
		soundValue = GUILayout.Toolbar(soundValue, soundStrings, "QualitySettingsButton");
		
		
		if(GUILayout.Button(restoreDefaultsText, "QualitySettingsButton"))
		{
			qualitySettingsValue = ConfigSettingsContext.qualitySettingsDefaultValue;
			zoomSensitivityValue = ConfigSettingsContext.zoomSensitivityDefaultValue;
			cameraSpeedValue = ConfigSettingsContext.cameraSpeedDefaultValue;
			soundValue = ConfigSettingsContext.soundDefaultValue;
			cachedAudioSource.PlayOneShot(clickSound);
		}
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndArea();
		
		// Back plays its own click sound, saves, and then notifies listeners with null event args.
		if(GUI.Button(backButtonArea, backButtonTexture, "FixedImageButton"))
		{
			cachedAudioSource.PlayOneShot(backClickSound);
			SaveConfig();
			OnBackButtonPressed(null);
		}
	}
	
	public void SaveConfig()
	{
		ConfigSettingsContext.qualitySettings = qualitySettingsValue;
		
		ConfigSettingsContext.zoomSensitivity = zoomSensitivityValue; 
		ConfigSettingsContext.cameraSpeed = cameraSpeedValue;
	
		ConfigSettingsContext.soundValue = soundValue;
		// The sound index, 0 or 1, becomes the global listener volume, so it either mutes audio or
		// sets it to full.
		AudioListener.volume = ConfigSettingsContext.soundValue;
	}
	
	protected virtual void OnBackButtonPressed(EventArgs e)
	{
		// Checking for subscribers first avoids invoking a null delegate.
		if (BackButtonPressed != null)
			BackButtonPressed(this, e);
	}
}
