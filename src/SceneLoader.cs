/*
 * Shows a loading screen while a scene loads. LoadScene stores the target in the static sceneName
 * and switches to the Loading scene. There, Start lays out the GUI, starts the dot animation, and
 * begins loading sceneName asynchronously. Update turns elapsed time into a rotation angle, and
 * OnGUI draws the background, the rotated ball image and the animated text.
 */
using UnityEngine;
using I18N.Common;
using System.Collections;
using EvbetroStudios.GuiTools;

public class SceneLoader : MonoBehaviour
{
	public static string sceneName;
	
	public Texture2D backgroundTexture;
	string loadingText;
	
	public Texture2D armarollerTexture;
	public GUISkin skin;
	
	Vector2 center;
	
	/// <summary>
	/// Seconds taken for one full turn of the ball.
	/// </summary>
	float rotationTime = 120;
	float currentRotationTime;
	
	float rotation;
	int pointsTextIndex;
	string[] pointsText = new string[]{"", ".", "..", "..."};
	
	Rect backgroundPosition;
	Rect loadingTextPosition;
	Rect ballPosition;
	
	int loadingFontSize;
	
	public static void LoadScene(string sceneName)
	{
		SceneLoader.sceneName = sceneName;
		Application.LoadLevel("Loading");
	}
	
	public IEnumerator Start()
	{
		backgroundPosition = new Rect(0, 0, Screen.width, Screen.height);
		loadingTextPosition = GuiHelper.GetAlignedArea(200, 100, ScreenAlignment.BottomCenter, -10, -10);

		ballPosition = GuiHelper.GetArea(new Vector2(0.52F, 0.915F), 775F, 775F);
		loadingText = I18n.T("Loading");

		InvokeRepeating("ChangePoint", 0.5F, 0.5F);
		
		// The ball rect is square, so adding half its width to both corner coordinates puts the
		// pivot at its center.
		float halfSize = ballPosition.width * 0.5F;
		
		center = new Vector2(ballPosition.x + halfSize, ballPosition.y + halfSize);
		
		currentRotationTime = 0;
		
		loadingFontSize = Screen.width * 50 / (int) GuiHelper.nativeScreenWidth;
		
		AsyncOperation loadedScene = Application.LoadLevelAsync(sceneName);
		
		yield return loadedScene;
	}
	
	public void Update()
	{
		// The angle grows linearly and wraps at one full turn; for example, 30 s out of 120 gives
		// 90 degrees.
		rotation = currentRotationTime / rotationTime * 360F;
		currentRotationTime += Time.deltaTime;
		
		if(currentRotationTime >= rotationTime)
			currentRotationTime = 0;
	}
	
	public void OnGUI()
	{
		GUI.skin = skin;
		GUI.skin.GetStyle("Loading").fontSize = loadingFontSize;
		
		GUI.DrawTexture(backgroundPosition, backgroundTexture, ScaleMode.ScaleAndCrop);
		
		// RotateAroundPivot changes GUI.matrix, so the matrix is restored afterwards to keep the
		// label upright.
		Matrix4x4 backupMatrix = GUI.matrix;
		
		GUIUtility.RotateAroundPivot(rotation, center);
		GUI.DrawTexture(ballPosition, armarollerTexture);
		GUI.matrix = backupMatrix;
		
		GUI.Label(loadingTextPosition, loadingText + pointsText[pointsTextIndex], "Loading");
	}
	
	void ChangePoint()
	{
		pointsTextIndex++;
		
		// Cycles the dots every half second through none, one, two and three, then starts again.
		if(pointsTextIndex == pointsText.Length)
			pointsTextIndex = 0;
	}
}
