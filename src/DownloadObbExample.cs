/*
 * Shows a loading screen with cycling dots while it makes sure the main expansion file is present,
 * then loads the next scene from it. Start begins the coroutine only when an expansion path
 * exists; the coroutine requests a download if the file is missing and polls every half second
 * until it appears. When not on Android, or when no path was found, OnGUI shows an error label
 * instead of the loading text.
 */
using UnityEngine;
using System.Collections;
using EvbetroStudios.GuiTools;

public class DownloadObbExample : MonoBehaviour{
	private string expPath;
	private string nextScene = "MainScreen";

	public Texture2D background;
	public GUISkin skin;

	private Rect backgroundPosition;
	private Rect loadingTextPosition;
	private string[] pointsText = new string[] {string.Empty, ".", "..", "..."};
	private int pointsTextIndex = 0;
	private string loadingText;
	private int loadingFontSize;
	
	public void Start() {
		expPath = GooglePlayDownloader.GetExpansionFilePath();
		if (expPath != null) {
			StartCoroutine(LoadLevel());
		}
		
		loadingTextPosition = GuiHelper.GetAlignedArea(200, 100, ScreenAlignment.MiddleCenter, true);
		backgroundPosition = new Rect(0, 0, Screen.width, Screen.height);
		
		loadingText = I18n.T("Loading");

		InvokeRepeating("ChangePoint", 0.5f, 0.5f);
		// Scales the 50-point size by screen width over the reference width, using integer
		// division; at twice that width it becomes 100.
		loadingFontSize = Screen.width * 50 / (int)GuiHelper.nativeScreenWidth;
	}
	
	private void OnGUI() {
		GUI.skin = skin;
		GUI.skin.GetStyle("Loading").fontSize = loadingFontSize;
		
		GUI.DrawTexture(backgroundPosition, background, ScaleMode.ScaleAndCrop);
		
		if (!GooglePlayDownloader.RunningOnAndroid()) {
			GUI.Label(new Rect(10, 10, Screen.width - 10, 20), "Use GooglePlayDownloader only on Android device!");
			return;
		}
		
		if (expPath == null) {
			GUI.Label(new Rect(10, 10, Screen.width - 10, 20), "External storage is not available!");
		} else {
			GUI.Label(loadingTextPosition, loadingText + pointsText[pointsTextIndex], "Loading");
		}
	}
	
	protected IEnumerator LoadLevel() {
		string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
		if (mainPath == null) {
			GooglePlayDownloader.FetchOBB();
			
			do {
				yield return new WaitForSeconds(0.5f);
				mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			} while (mainPath == null);
		}
		
		string uri = "file://" + mainPath;
		WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
		
		yield return www;
	 
		// On an error nothing further happens and the loading text stays on screen.
		if (www.error == null) {
			Application.LoadLevel(nextScene);
		}
	}


	private void ChangePoint() {
		pointsTextIndex++;
		if(pointsTextIndex == pointsText.Length)
			pointsTextIndex = 0;
	}
}
