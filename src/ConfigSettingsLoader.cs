using UnityEngine;

public class ConfigSettingsLoader : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		LoadCurrentSettings();
	}

	/// <summary>
	/// Applies saved settings to the scene; the scene must hold a MainCamera with TBDragOrbit and
	/// MobileBloom.
	/// </summary>
	public void LoadCurrentSettings() {
		//Load sound settings
		AudioListener.volume = (float)ConfigSettingsContext.soundValue;

		//Load video settings
		int qualitySettingsValue = ConfigSettingsContext.qualitySettings;
		//Configura la calidad de la pantalla y los efectos
		bool isWaterPresentInCurrentScene = false;
		// Presence is checked only through the low water tag; a scene with only WaterHigh is left
		// untouched.
		if(GameObject.FindWithTag("WaterLow") != null) {
			isWaterPresentInCurrentScene = true;
		}
	
		// Saved quality 1 maps to engine level 2 and anything else to level 1.
		if(qualitySettingsValue == 1) {	//Alta
			QualitySettings.SetQualityLevel(2);
			//Si hay agua en la escena, se reemplaza por la de alta calidad
			if(isWaterPresentInCurrentScene == true) {
				ToggleWater("WaterLow", false);
				ToggleWater("WaterHigh", true);
			}
		} else {	//Low
			QualitySettings.SetQualityLevel(1);
			//Si hay agua en la escena, se reemplaza por la de baja calidad
			if(isWaterPresentInCurrentScene == true) {
				ToggleWater("WaterLow", true);
				ToggleWater("WaterHigh", false);
			}
		}
		
		//Si no la controla, asigna la que ha indicado en la opción de Sensibilidad de zoom y velocidad de movimiento
		TBDragOrbit tbDragOrbit = GameObject.FindWithTag("MainCamera").GetComponent<TBDragOrbit>();
		
		tbDragOrbit.pinchZoomSensitivity = ConfigSettingsContext.zoomSensitivity;
		tbDragOrbit.smoothOrbitSpeed = ConfigSettingsContext.cameraSpeed;

		//Desactiva el efecto del Bloom en caso de estar en Android o baja calidad, en caso contrario lo activa
		MobileBloom mobileBloom = tbDragOrbit.GetComponent<MobileBloom>();
		// Android always turns bloom off; for values other than 0 or 1 off Android, bloom keeps
		// its current state.
		if(Application.platform == RuntimePlatform.Android || qualitySettingsValue == 0) {
			mobileBloom.enabled = false;
		} else if (qualitySettingsValue == 1) {
			mobileBloom.enabled = true;
		}
	}

	/// <summary>
	/// The object must carry a Renderer, AudioSource and Collider, because none of them is
	/// null-checked.
	/// </summary>
	private void ToggleWater(string waterTag, bool enable) {
		GameObject water = GameObject.FindWithTag(waterTag);
		foreach (var item in water.GetComponents<MonoBehaviour>()) {
			item.enabled = enable;
		}
		water.GetComponent<Renderer>().enabled = enable;
		water.GetComponent<AudioSource>().enabled = enable;
		water.GetComponent<Collider>().enabled = enable;
	}
}
