/*
 * Exposes the game's options as static properties stored in PlayerPrefs, each falling back to a
 * fixed default when its key has never been written. Sound is kept as an integer, with a boolean
 * view over it.
 */
using UnityEngine;

public class ConfigSettingsContext : MonoBehaviour {
	public static readonly int qualitySettingsDefaultValue = 1;
	public static readonly float zoomSensitivityDefaultValue = 0.02f;
	public static readonly float cameraSpeedDefaultValue = 8f;
	public static readonly int soundDefaultValue = 1;

	public static int qualitySettings {
		get {
			return PlayerPrefs.GetInt("QualitySettings", qualitySettingsDefaultValue);
		}
		set {
			PlayerPrefs.SetInt("QualitySettings", value);
		}
	}

	public static float zoomSensitivity {
		get {
			return PlayerPrefs.GetFloat("ZoomSensitivity", zoomSensitivityDefaultValue);
		}
		set {
			PlayerPrefs.SetFloat("ZoomSensitivity", value);
		}
	}

	public static float cameraSpeed {
		get {
			return PlayerPrefs.GetFloat("CameraSpeed", cameraSpeedDefaultValue);
		}
		set {
			PlayerPrefs.SetFloat("CameraSpeed", value);
		}
	}

	public static int soundValue {
		get {
			return PlayerPrefs.GetInt("Sound", soundDefaultValue);
		}
		set {
			PlayerPrefs.SetInt("Sound", value);
		}
	}

	public static bool isSoundEnabled {
		get {
			// Only the stored value 1 counts as enabled; any other integer reads as off.
			return soundValue == 1 ? true : false; 
		}
		set {
			soundValue = value ? 1 : 0;
		}
	}
}
