using UnityEngine;
using EvbetroStudios.GuiTools;

/// <summary>
/// Counts the strokes left in the current level and shows them at the top of the screen.
/// </summary>
public class StrokeManager : MonoBehaviour {

	/// <summary>
	/// Static, so the ball and the hints read it without a reference to this component.
	/// </summary>
	public static int strokesLeft;

	public GUISkin skin;

	private Rect strokesArea;
	private int strokesFontSize;

	/// <summary>
	/// Set in Awake so the count is ready before the ball and the hints read it in Start.
	/// </summary>
	public void Awake() {
		strokesLeft = LevelInfo.CurrentLevel.Strokes;
	}

	public void Start() {
		strokesArea = GuiHelper.GetAlignedArea(200, 60, ScreenAlignment.Top, 0, 10);
		strokesFontSize = Screen.width * 40 / (int)GuiHelper.nativeScreenWidth;
	}

	public void BallStroked() {
		strokesLeft--;
	}

	public void OnGUI() {
		GUI.skin = skin;
		GUI.skin.GetStyle("Strokes").fontSize = strokesFontSize;

		GUI.Label(strokesArea, strokesLeft.ToString(), "Strokes");
	}
}
