using UnityEngine;
using EvbetroStudios.GuiTools;

public enum MenuType { Pause, LevelCompleted, GameOver }

/// <summary>
/// Shows a Pause button while enabled and no menu is open; LoadMenu opens the pause, level
/// completed or game over menu. The game stands still while the pause menu is open.
/// </summary>
public class InGameMenuManager : MonoBehaviour {

	public GUISkin skin;
	/// <summary>
	/// Indexed by the stars earned, from 0 to 3.
	/// </summary>
	public Texture2D[] starsTextures;

	private bool isMenuOpen;
	private bool ballCouldMove;
	private MenuType currentMenu;
	private int stars;
	private Level nextLevel;

	private Rect pauseButtonArea, titleArea, starsArea, firstButtonArea, secondButtonArea, thirdButtonArea;
	private string pauseText, resumeText, restartText, changeLevelText, nextLevelText, clearedText, tryAgainText;
	private int titleFontSize, buttonFontSize;

	public void Start() {
		pauseButtonArea = GuiHelper.GetAlignedArea(120, 50, ScreenAlignment.UpperRight, -10, 10);
		titleArea = GuiHelper.GetArea(0.5f, 0.18f, 500, 90);
		starsArea = GuiHelper.GetArea(0.5f, 0.37f, 240, 80);
		firstButtonArea = GuiHelper.GetArea(0.5f, 0.56f, 260, 60);
		secondButtonArea = GuiHelper.GetArea(0.5f, 0.72f, 260, 60);
		thirdButtonArea = GuiHelper.GetArea(0.5f, 0.88f, 260, 60);

		pauseText = I18n.T("Pause");
		resumeText = I18n.T("Resume");
		restartText = I18n.T("Restart");
		changeLevelText = I18n.T("Change level");
		nextLevelText = I18n.T("Next level");
		clearedText = I18n.T("Cleared!");
		tryAgainText = I18n.T("Try again");

		titleFontSize = Screen.width * 60 / (int)GuiHelper.nativeScreenWidth;
		buttonFontSize = Screen.width * 35 / (int)GuiHelper.nativeScreenWidth;
	}

	public void LoadMenu(MenuType menuType) {
		currentMenu = menuType;
		isMenuOpen = true;

		if (menuType == MenuType.Pause) {
			Time.timeScale = 0;
			// The ball takes no touches while the menu is over it.
			ballCouldMove = BallController.canMove;
			BallController.canMove = false;
		} else if (menuType == MenuType.LevelCompleted) {
			stars = StarManager.SaveStars();
			nextLevel = StarManager.NextLevel;
		}
	}

	public void OnGUI() {
		GUI.skin = skin;
		GUI.skin.GetStyle("MenuTitle").fontSize = titleFontSize;
		GUI.skin.GetStyle("Button").fontSize = buttonFontSize;

		if (!isMenuOpen) {
			if (GUI.Button(pauseButtonArea, pauseText)) {
				LoadMenu(MenuType.Pause);
			}
			return;
		}

		if (currentMenu == MenuType.Pause) {
			GUI.Label(titleArea, pauseText, "MenuTitle");

			if (GUI.Button(firstButtonArea, resumeText)) {
				isMenuOpen = false;
				Time.timeScale = 1;
				BallController.canMove = ballCouldMove;
			}
		} else if (currentMenu == MenuType.LevelCompleted) {
			GUI.Label(titleArea, clearedText, "MenuTitle");
			GUI.DrawTexture(starsArea, starsTextures[stars]);

			// The last level of a world has no next level.
			if (nextLevel != null && GUI.Button(firstButtonArea, nextLevelText)) {
				SceneLoader.LoadScene(nextLevel.SceneName);
			}
		} else {
			GUI.Label(titleArea, tryAgainText, "MenuTitle");
		}

		if (GUI.Button(secondButtonArea, restartText)) {
			SceneLoader.LoadScene(Application.loadedLevelName);
		}

		if (GUI.Button(thirdButtonArea, changeLevelText)) {
			Application.LoadLevel("LevelSelection");
		}
	}

	/// <summary>
	/// Leaving the level, by a button or the back key, also leaves the pause, so the next scene
	/// does not stand still.
	/// </summary>
	public void OnDisable() {
		Time.timeScale = 1;
	}
}
