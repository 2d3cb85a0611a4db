/*
 * Shows a tutorial hint panel that slides up from below the screen when the strokes-left count
 * matches a configured hint, and slides back down when the player taps anywhere. LoadHint picks
 * the hint, resets the panel to the bottom edge, sets hintUp and enables the component. Update
 * eases the panel toward its up or down goal and rebuilds the rectangles inside it, and OnGUI
 * draws them. When the panel settles below the screen the component disables itself, and OnDisable
 * destroys the object once the last hint in the array has been shown.
 */
using UnityEngine;
using UnityEngine.Internal;
using System.Linq;
using EvbetroStudios.GuiTools;

#pragma warning disable 0618

[RequireComponent(typeof(AudioSource))]
public class HintManager : MonoBehaviour {
	public float hintSpeed = 10;

	private Hint currentHint;
	private Rect screenArea, hintArea;
	/// <summary>
	/// The up goal is the centred panel's y; the down goal is Screen.height, which puts the panel
	/// just past the bottom edge.
	/// </summary>
	private float hintUpYGoal, hintDownYGoal;

	public Hint[] hints;
	public Texture2D armadillo, speechBalloon;
	private Rect armadilloArea, speechBalloonArea, hintDescriptionArea;
	public GUISkin skin;

	public AudioClip hintUpSound, hintDownSound;
	private int hintFontSize;
	private bool hintUp;

	private AudioSource cachedAudioSource;

	public void Start() {
		this.cachedAudioSource = this.GetComponent<AudioSource>();
		this.screenArea = new Rect(0, 0, Screen.width, Screen.height);
		this.hintArea = GuiHelper.GetAlignedArea(570, 415, ScreenAlignment.MiddleCenter);
		this.hintUpYGoal = this.hintArea.y;
		// The chained assignment sets both the down goal and the starting y, so the panel begins
		// hidden.
		this.hintDownYGoal = this.hintArea.y = Screen.height;

		// Integer math scales the font with screen width, e.g. a native width of 1024 on a
		// 2048-pixel screen gives 70.
		this.hintFontSize = Screen.width * 35 / (int)GuiHelper.nativeScreenWidth;

		this.LoadHint();

		// Disabling also stops OnGUI, which would otherwise read a null hint.
		if (this.currentHint == null) {
			this.enabled = false;
		}
	}

	public void Update() {
		if (hintUp) { // MOVE HINT
			// Each frame covers deltaTime*hintSpeed of the remaining distance, e.g. about a sixth
			// at 60 fps with speed 10, giving an ease-out.
			this.hintArea.y = Mathf.Lerp(hintArea.y, hintUpYGoal, Time.deltaTime * hintSpeed);
		} else {
			// Lerp never reaches the goal exactly, so a 0.1 threshold ends the slide-down.
			if ((this.hintDownYGoal - this.hintArea.y) < 0.1f) {
				this.enabled = false;
			}
			this.hintArea.y = Mathf.Lerp(hintArea.y, hintDownYGoal, Time.deltaTime * hintSpeed);
		}

		// These rectangles are rebuilt each frame because they are aligned inside the moving
		// panel, and the text sits inside the balloon.
		this.armadilloArea = GuiHelper.GetAlignedArea(245, 173, ScreenAlignment.MiddleLeft, hintArea);
		this.speechBalloonArea = GuiHelper.GetAlignedArea(400, 280, ScreenAlignment.UpperRight, hintArea);
		hintDescriptionArea = GuiHelper.GetAlignedArea(340, 230, ScreenAlignment.UpperCenter, speechBalloonArea);
	}

	public void OnGUI() {
		GUI.skin = this.skin; 
		GUI.skin.GetStyle("Hint").fontSize = this.hintFontSize;

		GUI.DrawTexture(this.armadilloArea, this.armadillo);
		GUI.DrawTexture(this.speechBalloonArea, this.speechBalloon);
		GUI.Label(hintDescriptionArea, this.currentHint.description, "Hint");

		// An empty label-styled button covering the whole screen is invisible, so any tap
		// dismisses the hint.
		if (GUI.Button(this.screenArea, "", "label")) {
			this.cachedAudioSource.PlayOneShot(this.hintDownSound);
			this.hintUp = false;
		}
	}

	public void LoadHint() {
		// Throws if two hints share the same stroke; when no hint matches the strokes left, the
		// last hint shown stays current.
		Hint hint = this.hints.SingleOrDefault(h => h.stroke == StrokeManager.strokesLeft);

		if (hint != null) {
			this.currentHint = hint;
			this.enabled = true;
			this.hintUp = true;
			this.hintArea.y = Screen.height; // To start animation from down
			this.cachedAudioSource.PlayOneShot(this.hintUpSound);
			// The stored description is overwritten with its translation.
			this.currentHint.description = I18n.T(this.currentHint.description);
		}
	}

	public void OnDisable() {
		// Runs whenever the component is disabled, including after the slide-down finishes.
		if (this.hints.Length == 0 || this.hints.Last() == this.currentHint) {
			Object.Destroy(this.gameObject);
		}
	}
}

/// <summary>
/// Serializable so the hints array can be filled in the inspector.
/// </summary>
[System.Serializable]
public class Hint {
	/// <summary>
	/// The strokes left when this hint is shown.
	/// </summary>
	public int stroke;
	public string description;
}
