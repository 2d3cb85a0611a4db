/*
 * Translates fixed English interface strings into Spanish or Catalan based on the device's system
 * language. Both dictionaries are built once in the static constructor and keyed by the exact
 * English text, so callers must pass strings identical in case and punctuation. For any other
 * language the input comes back unchanged. A key missing from the active dictionary also returns
 * the input, because the lookup exception is swallowed. Hint descriptions and menu labels can
 * therefore be written in English and passed through T.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class I18n {
	static IDictionary<string, string> spanishTranslations;
	static IDictionary<string, string> catalanTranslations;

	static I18n () {
		// A duplicate key in either initializer would throw during type initialization, so every
		// later call to I18n would fail.
		spanishTranslations = new Dictionary<string, string> {
			{ "Back", "Atrás" },
			{ "Buy", "Comprar" },
			{ "Camera speed", "Velocidad de la cámara" },
			{ "Change level", "Cambiar nivel" },
			{ "Choose a world", "Elige un mundo" },
			{ "High", "Alta" },
			{ "Loading", "Cargando" },
			{ "Low", "Baja" },
			{ "More games", "Más juegos" },
			{ "Next level", "Siguiente" },
			{ "Options", "Opciones" },
			{ "Off", "No" },
			{ "On", "Sí" },
			{ "Pause", "Pausa" },
			{ "Play", "Jugar" },
			{ "Quality settings", "Calidad gráfica" },
			{ "Restart", "Reintentar" },
			{ "Restore defaults", "Valores por defecto" },
			{ "Resume", "Continuar" },
			{ "Swipe left / right", "Desliza izquierda / derecha" },
			{ "Touch to start", "Toca para jugar" },
			{ "Try again", "¡Lástima!" },
			{ "Cleared!", "¡Completado!" },
			{ "Unlock all levels", "Desbloquea todos los niveles" },
			{ "World", "Mundo" },

			{ "Touch me, drag your finger and release it to shoot.", "Tócame, arrastra el dedo y suéltalo para dispararme." },
			{ "Swipe your finger around the screen to aim the camera.", "Desliza el dedo alrededor para orientar la cámara." },
			{ "Pinch to zoom in-out.", "Pellizca con los dedos para acercar o alejar la cámara." },
			{ "Sometimes pushing a button is not a good idea.", "No siempre es buena idea pulsar un botón." },
			{ "If you are enjoying Armaroller, please rate the app with five stars so we can keep updating and improving the game.", "Si estás disfrutando con Armaroller, puntúanos con cinco estrellas para que podamos seguir actualizando y mejorando el juego." },
			{ "Rate it now", "Puntúalo ahora" },
			{ "Remind me later", "Recuérdamelo luego" },
			{ "No, thanks", "No, gracias" },
			{ "Sound", "Sonido" },
		};

		// The Catalan table has a "Zoom sensitivity" entry that the Spanish table lacks, so
		// Spanish devices show that label in English.
		catalanTranslations = new Dictionary<string, string> {
			{ "Back", "Enrere" },
			{ "Buy", "Comprar" },
			{ "Camera speed", "Velocitat de la càmera" },
			{ "Change level", "Canviar nivell" },
			{ "Choose a world", "Tria un món" },
			{ "High", "Alta" },
			{ "Loading", "Carregant" },
			{ "Low", "Baixa" },
			{ "More games", "Més jocs" },
			{ "Next level", "Següent" },
			{ "Options", "Opcions" },
			{ "Off", "No" },
			{ "On", "Sí" },
			{ "Pause", "Pausa" },
			{ "Play", "Jugar" },
			{ "Quality settings", "Qualitat gràfica" },
			{ "Restart", "Reintentar" },
			{ "Restore defaults", "Valors per defecte" },
			{ "Resume", "Continuar" },
			{ "Swipe left / right", "Llisca esquerra / dreta" },
			{ "Touch to start", "Toca per jugar" },
			{ "Try again", "Llàstima" },
			{ "Cleared!", "¡Completat!" },
			{ "Unlock all levels", "Desbloqueja tots els nivells" },
			{ "World", "Món" },
			{ "Zoom sensitivity", "Sensibilitat del zoom" },

			{ "Touch me, drag your finger and release it to shoot.", "Toca'm, arrosega el dit i deixa'l anar per llençar-me." },
			{ "Swipe your finger around the screen to aim the camera.", "Llisca el dit per la pantalla per orientar la càmera." },
			{ "Pinch to zoom in-out.", "Pessiga amb els dits per apropar o allunyar la càmera." },
			{ "Sometimes pushing a button is not a good idea.", "No sempre és bona idea prémer un botó." },
			{ "If you are enjoying Armaroller, please rate the app with five stars so we can keep updating and improving the game.", "Si estàs disfrutant amb Armaroller, puntuan's amb cinc estrelles perquè poguem seguir actualitzant i millorant el joc." },
			{ "Rate it now", "Puntua'l ara" },
			{ "Remind me later", "Recorda-m'ho més tard" },
			{ "No, thanks", "No, gràcies" },
			{ "Sound", "So" },
		};
	}

	/// <summary>
	/// Returns the translation for the current system language, falling back to the original text.
	/// </summary>
	public static string T(string text) {
		try {
			// The system language is read on every call rather than cached.
			if (Application.systemLanguage == SystemLanguage.Spanish) {
				return spanishTranslations[text];
			} else if (Application.systemLanguage == SystemLanguage.Catalan) {
				return catalanTranslations[text];
			}
		} catch (Exception) {
		}
		// Reached for other languages and for missing keys; a null text makes the indexer throw,
		// which is also caught, so null comes back.
		return text;
	}
}
