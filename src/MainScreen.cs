/*
 * Runs the main menu as three sections: a title that waits for a tap, a main menu whose buttons
 * slide in, and an options screen drawn by a sibling OptionsScreen component. A tap on the title
 * switches to MainMenu and starts the BeginAnimation coroutine, which raises flags over time.
 * Update reads those flags to grow the character image and to ease one button at a time from the
 * right edge to its resting x. The options screen's BackButtonPressed event returns to the main
 * menu, and Escape quits the application.
 */
using System;
using System.Collections;
using EvbetroStudios.GuiTools;
using UnityEngine;

public class MainScreen : MonoBehaviour {
    /// <summary>
    /// Animation flags that BeginAnimation sets and clears and that Update reads.
    /// </summary>
    private bool movePlayButton, moveOptionsButton, moveMoreAppsButton, zoomArmaroller;
	
	public GUISkin skin;
	
	private int buttonFontSize;
	private int evbetroFontSize;
	private int touchToStartFontSize;

    private string touchToStartText;
    public Texture2D gameTitleTexture;
    public Texture2D armarollerTexture;
    private Rect armarollerArea;
    private Rect touchToStartTextArea, touchToStartButtonArea;
    private Rect moreAppsButtonArea;
    private Rect gameTitleArea;
    private Rect playButtonArea;
    private Rect optionsButtonArea;
    private Rect buyAppButtonArea;
    private MainScreenSection currentSection;

    private readonly string evbetroStudiosText = "Evbetro Studios 2013";

    private float armarollerGoalSize;

    private float playButtonXEndPosition;
    private float optionsButtonXEndPosition;
    private float moreAppsButtonXEndPosition;

    private Rect optionsButtonGoalArea, moreGamesButtonGoalArea;

    private string playText, optionsText, moreAppsText, buyAppText;
    private Rect evbetroStudiosTextArea;
    private OptionsScreen optionsScreen;
	private Rect backButtonArea;

	public void Start()
    {
		touchToStartButtonArea = new Rect(0, 0, Screen.width, Screen.height);

		gameTitleArea = GuiHelper.GetArea(0.5f, 0.12f, 560, 88);
		armarollerArea = GuiHelper.GetArea(0.38f, 0.5f, 480, 480);
        // The image's laid-out width becomes its target size, and it starts at zero size so it can
        // grow in.
        armarollerGoalSize = armarollerArea.width;
        armarollerArea.width = armarollerArea.height = 0;
        touchToStartTextArea = GuiHelper.GetArea(new Vector2(0.5f, 0.82f), 500, 100);
        
        // 4:3 and 3:2 screens place the buttons farther right.
        if (AspectRatio.Current == AspectRatioType.fourThree || AspectRatio.Current == AspectRatioType.threeTwo)
		{
			playButtonArea = GuiHelper.GetArea(0.65f, 0.38f, 220, 60);
			optionsButtonArea = GuiHelper.GetArea(0.71f, 0.54f, 220, 60);
			moreAppsButtonArea = GuiHelper.GetArea(0.68f, 0.7f, 220, 60);
		}
		else
		{
			playButtonArea = GuiHelper.GetArea(0.6f, 0.38f, 220, 60);
			optionsButtonArea = GuiHelper.GetArea(0.66f, 0.54f, 220, 60);
			moreAppsButtonArea = GuiHelper.GetArea(0.63f, 0.7f, 220, 60);
		}

        evbetroStudiosTextArea = GuiHelper.GetArea(0.5f, 0.94f, 200, 40);

        // Each button keeps its laid-out x as its slide target, then starts at Screen.width, just
        // past the right edge.
        playButtonXEndPosition = playButtonArea.x;
        playButtonArea.x = Screen.width;

        optionsButtonXEndPosition = optionsButtonArea.x;
        optionsButtonArea.x = Screen.width;

        moreAppsButtonXEndPosition = moreAppsButtonArea.x;
        moreAppsButtonArea.x = Screen.width;

        currentSection = MainScreenSection.Title;
        // Needs an OptionsScreen on the same GameObject, whose back event switches back to the
        // main menu.
        optionsScreen = GetComponent<OptionsScreen>();
        optionsScreen.BackButtonPressed += this.DisableOptionsMenu;

		touchToStartText = I18n.T("Touch to start");
		playText = I18n.T("Play");
		optionsText = I18n.T("Options");
		moreAppsText = I18n.T("More games");
		buyAppText = I18n.T("Buy");
		AudioListener.volume = (float)ConfigSettingsContext.soundValue;

		buyAppButtonArea = GuiHelper.GetAlignedArea(150, 50, ScreenAlignment.BottomRight, -10, -10);

		// The interstitial is shown only when the full version has not been bought.
		if (!UniversalInAppPurchaseManager.isFullVersion)
		{
			UniversalChartBoostManager.ShowInterstitial("Main Screen");
		}
		
		// Font sizes scale with the current screen width relative to the native width, multiplying
		// first so the integer ratio is not truncated.
		buttonFontSize = Screen.width*35/(int)GuiHelper.nativeScreenWidth;
		evbetroFontSize = Screen.width*20/(int)GuiHelper.nativeScreenWidth;
		touchToStartFontSize = Screen.width*72/(int)GuiHelper.nativeScreenWidth;
	}

    public void Update()
    {
        if (zoomArmaroller)
        {
            armarollerArea.width = Mathf.Lerp(armarollerArea.width,
                armarollerGoalSize, Time.deltaTime * 9);
            armarollerArea.height = Mathf.Lerp(armarollerArea.height,
                armarollerGoalSize, Time.deltaTime * 9);
        }

        // The else-if chain moves at most one button per frame, chosen by whichever flag
        // BeginAnimation has set; once a flag clears, that button stays where it is.
        if (movePlayButton)
        {
            playButtonArea.x = Mathf.Lerp(playButtonArea.x, playButtonXEndPosition, Time.deltaTime * 14);
        }
        else if (moveOptionsButton)
        {
            optionsButtonArea.x = Mathf.Lerp(optionsButtonArea.x, optionsButtonXEndPosition, Time.deltaTime * 14);
        }
        else if (moveMoreAppsButton)
        {
            moreAppsButtonArea.x = Mathf.Lerp(moreAppsButtonArea.x, moreAppsButtonXEndPosition, Time.deltaTime * 14);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void OnGUI()
    {
		GUI.skin = skin;
		GUI.skin.GetStyle("Button").fontSize = buttonFontSize;
		GUI.skin.GetStyle("Evbetro").fontSize = evbetroFontSize;
		GUI.skin.GetStyle("TouchToStart").fontSize = touchToStartFontSize;
		
        // The options section replaces the title image and studio text entirely.
        if (currentSection == MainScreenSection.Options)
        {
            optionsScreen.LoadScreen();
        }
        else
        {
            GUI.DrawTexture(gameTitleArea, gameTitleTexture);

            if (currentSection == MainScreenSection.Title)
            {
                LoadTitleScreen();
            }
            else if (currentSection == MainScreenSection.MainMenu)
            {
                LoadMainMenuScreen();
            }

            GUI.Label(evbetroStudiosTextArea, evbetroStudiosText, "Evbetro");
        }
    }

    private void LoadTitleScreen()
    {
        // An invisible full-screen label button catches a tap anywhere on the title.
        if (GUI.Button(touchToStartButtonArea, string.Empty, "label"))
        {
            currentSection = MainScreenSection.MainMenu;
            // Started by name, so renaming BeginAnimation means changing this string too.
            StartCoroutine("BeginAnimation");
        }
        
        GUI.Label(touchToStartTextArea, touchToStartText, "TouchToStart");
    }

    private void LoadMainMenuScreen()
    {
        if (GUI.Button(playButtonArea, playText))
        {
            Application.LoadLevel("LevelSelection");
        }

        if (GUI.Button(optionsButtonArea, optionsText))
        {
            currentSection = MainScreenSection.Options;
        }

        if (GUI.Button(moreAppsButtonArea, moreAppsText))
        {
            UniversalChartBoostManager.ShowMoreApps();
        }

        // The buy button disappears once the full version is owned.
        if (!UniversalInAppPurchaseManager.isFullVersion)
        {
            if (GUI.Button(buyAppButtonArea, buyAppText, "Buy"))
            {
                GameObject.FindWithTag("UniversalInAppPurchaseManager").GetComponent<UniversalInAppPurchaseManager>().Purchase();
            }
        }

        // Drawn after the buttons, so the image covers them where they overlap.
        GUI.DrawTexture(armarollerArea, armarollerTexture);
    }

    /// <summary>
    /// Handler for OptionsScreen.BackButtonPressed.
    /// </summary>
    private void DisableOptionsMenu (object sender, EventArgs e)
    {
        currentSection = MainScreenSection.MainMenu;
    }
    
    /// <summary>
    /// Timeline: the image grows from 0 s to 0.9 s; the play button slides from 0.5 s, options from
    /// 0.9 s and more games from 1.3 s; all button motion stops at 1.7 s.
    /// </summary>
    private IEnumerator BeginAnimation()
    {
        zoomArmaroller = true;

        yield return new WaitForSeconds(0.5f);
        movePlayButton = true;

        yield return new WaitForSeconds(0.4f);
        zoomArmaroller = false;
        movePlayButton = false;
        moveOptionsButton = true;

        yield return new WaitForSeconds(0.4f);
        moveOptionsButton = false;
        moveMoreAppsButton = true;

        yield return new WaitForSeconds(0.4f);
        moveMoreAppsButton = false;
    }
}

public enum MainScreenSection { Title, MainMenu, Options }
