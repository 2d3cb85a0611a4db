/*
 * Runs a scene intro: Awake switches off ball movement, the in-game menu, stroke counting, hints
 * and camera control, and Start plays the animation named after the loaded scene. A touch anywhere
 * on screen spawns the fade, and after 0.3 s BeginLevel stops the animation, re-enables the same
 * pieces, restores the starting rotation and records the level start time. It then disables
 * itself, which also stops its GUI.
 */
using UnityEngine;
using System.Collections;
using EvbetroStudios.GuiTools;

public class FlyThrough : MonoBehaviour {

	private Rect playButtonArea;
	public Rect playTextArea;
	private string playText;
	public GameObject fadeToWhite;
	private int touchToStartFontSize;

	public Quaternion initialRotation;
	public GUISkin skin;
	private bool levelBegun;
	
	public void Awake() {
		// Saved before the intro animation moves the object, so BeginLevel can return it to the
		// pose it had at load.
		initialRotation = transform.rotation;

		playText = I18n.T("Touch to start");
		
		//Disable game during flythrough intro
		BallController.canMove = false;
		GameObject inGameGui = GameObject.FindWithTag("InGameGui");
		inGameGui.GetComponent<InGameMenuManager>().enabled = false;
		inGameGui.GetComponent<StrokeManager>().enabled = false;
		GameObject hintManager = GameObject.FindWithTag("HintManager");
		if(hintManager != null) {
			hintManager.GetComponent<HintManager>().enabled = false;
		}
		GetComponent<TBDragOrbit>().enabled = false;
		GetComponent<ClearSight>().enabled = false;
	}

	public void Start() {
		playButtonArea = new Rect(0, 0, Screen.width, Screen.height);
		playTextArea = GuiHelper.GetArea(new Vector2(0.5f, 0.9f), 500, 100, true);
		// Same width scaling as elsewhere: 72 points at the reference width, with integer
		// division.
		touchToStartFontSize = Screen.width * 72 / (int)GuiHelper.nativeScreenWidth;
		//Play the animation
		animation.Play(Application.loadedLevelName + "Animation");
	}

	public void OnGUI() {
		GUI.skin = skin;
		GUI.skin.GetStyle("TouchToStart").fontSize = touchToStartFontSize;

		//Create button for touch to start
		if(GUI.Button(playButtonArea, "", "label") && !levelBegun) {
			// Only the first touch begins the level; further touches within the 0.3 s wait are ignored.
			levelBegun = true;
			// Started by name so it runs as a coroutine that survives past this GUI call.
			StartCoroutine("BeginLevel");
		}

		GUI.Label(playTextArea, playText, "TouchToStart");
		
	}
	
	public IEnumerator BeginLevel() {
		Instantiate(fadeToWhite);
		yield return new WaitForSeconds(0.3f);
		
		animation.Stop();
		
		BallController.canMove = true;
		GameObject inGameGui = GameObject.FindWithTag("InGameGui");
		inGameGui.GetComponent<InGameMenuManager>().enabled = true;
		inGameGui.GetComponent<StrokeManager>().enabled = true;
		GameObject hintManager = GameObject.FindWithTag("HintManager");
		if(hintManager != null) {
			hintManager.GetComponent<HintManager>().enabled = true;
		}
		GetComponent<TBDragOrbit>().enabled = true;
		GetComponent<ClearSight>().enabled = true;
		
		transform.rotation = initialRotation;
		
		//Disable this so it only plays once
		this.enabled = false;
		// Recorded last, once the player can actually move.
		StarManager.startTime = Time.time;
	}
}
