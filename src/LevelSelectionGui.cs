/*
 * Shows a level-selection screen in two modes, chosen by the static selectedWorld. When it is
 * null, the screen is a horizontal strip of world pages, each one screen wide, that the player
 * swipes through. Otherwise it is a 3 by 4 grid of the chosen world's levels. Start lays out every
 * area from the screen size and builds the star styles; Update turns touch drags into the strip
 * offset xPosition and eases it to a page-aligned goal; OnGUI draws the parallax background and
 * then one of the two menus. Because selectedWorld, xPosition and xGoalPosition are static, they
 * outlive a scene reload, so coming back reopens the same page or level grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvbetroStudios.GuiTools;
using UnityEngine;

public class LevelSelectionGui : MonoBehaviour
{
    /// <summary>
    /// Null means the world strip is shown; BuildWorldLevelsMenu sets it and the back button in
    /// LoadWorldLevelsMenu clears it.
    /// </summary>
    public static World selectedWorld;

	public GUIStyle style;
    public Texture2D zeroStarsTexture;
    public Texture2D oneStarTexture;
    public Texture2D twoStarsTexture;
    public Texture2D threeStarsTexture;
    public Texture2D lockTexture;

    private GUIStyle zeroStarsStyle, oneStarStyle, twoStarsStyle, threeStarsStyle, lockStyle;
    private float buttonSize;
	
    private List<World> worlds;
    /// <summary>
    /// Current horizontal offset of the world strip in pixels: 0 shows the first world, and more
    /// negative values show later ones.
    /// </summary>
    private static float xPosition;
    /// <summary>
    /// Offset that xPosition eases toward while no finger is down; it is clamped into xLimit..0
    /// each time a touch ends.
    /// </summary>
    private static float xGoalPosition;
    private float previousXPosition;
    /// <summary>
    /// A release within this many seconds of the touch starting counts as a quick flick.
    /// </summary>
    private float swipeTimeLimit = 0.25f;
    /// <summary>
    /// Offset of the last world page, for example -1600 for three worlds on an 800-pixel-wide
    /// screen.
    /// </summary>
    private int xLimit;

	public Texture2D backButtonTexture;
	private Rect backButtonArea;
    
	private Rect levelSelectionArea;
    /// <summary>
    /// Indexed as rows by columns; BuildWorldLevelsMenu fills it and LoadWorldLevelsMenu reads it.
    /// </summary>
    private Level[,] levelRows = new Level[3, 4];

	public Texture2D[] worldImageTextures;
	/// <summary>
	/// Read at i - 1, so index 0 belongs to the second world; the first world is never drawn
	/// locked.
	/// </summary>
	public Texture2D[] lockedWorldTextures;

	private Rect worldButtonArea;

    /// <summary>
    /// Signed horizontal distance the current touch has dragged since it began.
    /// </summary>
    private float displacement;
    private float dragDistance;
	
	public Texture2D leftArrowTexture;
	private Rect leftArrowArea;

	public Texture2D rightArrowTexture;
	private Rect rightArrowArea;

    private string chooseAWorldText, swipeText, unlockText;
    private Rect chooseAWorldTextArea, swipeTextArea, unlockTextArea;

    public Texture2D backgroundTexture;
    private Rect backgroundArea;

    /// <summary>
    /// Pixels the background moves per pixel of strip movement.
    /// </summary>
    private float backgroundPercent;
    private float backgroundXPosition, backgroundWidth, backgroundHeight;
	
	public Texture2D headerTexture;
	private Rect headerArea;
	
	private Rect bottomArea;

	public GUISkin skin;
	
	private float swipeTime;
	private float swipeDistance;

	
	private int chooseAWorldFontSize;
	private int swipeFontSize;
	private int unlockFontSize;
	
	public void Start()
    {
		worlds = LevelInfo.Worlds;
		levelSelectionArea = new Rect(0, 0, Screen.width, Screen.height);
		xLimit = -((worlds.Count() - 1) * Screen.width);
		// A drag longer than half the screen always changes page, while a flick within
		// swipeTimeLimit needs only a tenth of the width. On a 1000-pixel screen that is 500
		// pixels at any speed, or 100 pixels if quick.
		dragDistance = Screen.width * 0.5f;
        swipeDistance = Screen.width * 0.1f;

        swipeText = I18n.T("Swipe left / right");
		chooseAWorldText = I18n.T("Choose a world");

        backgroundWidth = GuiHelper.GetScaledWidth(1280);
        backgroundHeight = GuiHelper.GetScaledHeight(480);
        // Chosen so the background's right edge meets the screen's right edge at the last page.
        // With a 1600-pixel background, an 800-pixel screen and three worlds, the ratio is 800 /
        // 1600 = 0.5, and xLimit -1600 maps to -800.
        backgroundPercent = (backgroundWidth - Screen.width) / ((worlds.Count() - 1) * Screen.width);

		float sizeInCM;
		
		// 4:3 and 3:2 screens get smaller level buttons and a smaller back button than other
		// aspect ratios.
		if (AspectRatio.Current == AspectRatioType.fourThree || AspectRatio.Current == AspectRatioType.threeTwo)
		{
			sizeInCM = 70;
            buttonSize = GuiHelper.GetScaledWidth(118);
		}
		else
		{
			sizeInCM = 80;
			buttonSize = GuiHelper.GetScaledWidth(128);
		}

        backButtonArea = GuiHelper.GetAlignedArea(sizeInCM, sizeInCM, ScreenAlignment.BottomLeft, 10, 10);
        worldButtonArea = GuiHelper.GetArea(0.50f, 0.54f, 550, 300);

		unlockTextArea = GuiHelper.GetArea(0.5f, 0.8f, 550, 100, worldButtonArea);
		unlockText = I18n.T("Unlock all levels");

		bottomArea = GuiHelper.GetAlignedArea(Screen.width, GuiHelper.GetScaledHeight(100), ScreenAlignment.BottomCenter, false);
		leftArrowArea = GuiHelper.GetAlignedArea(56, 26, ScreenAlignment.MiddleLeft, bottomArea, 20, 0);
		rightArrowArea = GuiHelper.GetAlignedArea(56, 26, ScreenAlignment.MiddleRight, bottomArea, -20, 0);
		swipeTextArea = GuiHelper.GetAlignedArea(500, 90, ScreenAlignment.MiddleCenter, bottomArea);

		// The header is laid out at 800 by 84 first so the title text centres inside that box, and
		// only then is it stretched to the full screen width for its texture; swapping these steps
		// would move the text.
		headerArea = GuiHelper.GetArea(0.50f, 0.0875f, 800, 84);
		chooseAWorldTextArea = GuiHelper.GetArea(0.5f, 0.5f, 500, 100, headerArea);
		headerArea.width = Screen.width;
		headerArea.x = 0;
		
		// Returning to the scene with a world already chosen rebuilds its level grid and lines the
		// background up with the stored strip offset.
		if (selectedWorld != null)
		{
			BuildWorldLevelsMenu(selectedWorld);
            backgroundXPosition = xPosition * backgroundPercent;
		}

		// Multiplying before dividing keeps the integer ratio from truncating to zero; on a screen
		// half the native width, 60 becomes 30.
		chooseAWorldFontSize = Screen.width*60/(int)GuiHelper.nativeScreenWidth;
		swipeFontSize = Screen.width*44/(int)GuiHelper.nativeScreenWidth;
		unlockFontSize = Screen.width*30/(int)GuiHelper.nativeScreenWidth;
		
		style.fontSize = Screen.width*55/(int)GuiHelper.nativeScreenWidth;
		
		// Each star state copies the shared style, so the level buttons share font and layout and
		// differ only in background texture.
		zeroStarsStyle = new GUIStyle(style);
		zeroStarsStyle.normal.background = zeroStarsTexture;

		oneStarStyle = new GUIStyle(style);
		oneStarStyle.normal.background = oneStarTexture;
		
		twoStarsStyle = new GUIStyle(style);
		twoStarsStyle.normal.background = twoStarsTexture;
		
		threeStarsStyle = new GUIStyle(style);
		threeStarsStyle.normal.background = threeStarsTexture;
		
		lockStyle = new GUIStyle(style);
		lockStyle.normal.background = lockTexture;
    }
	
    public void Update()
    {
		// Swipe input is read only while the world strip is shown.
		if (selectedWorld == null)
		{
	        if (Input.touchCount > 0)
	        {
	            Touch touch = Input.GetTouch(0);
	
	            if (touch.phase == TouchPhase.Began)
	            {
					swipeTime = Time.time;
					// Cleared when a touch begins, not when it ends, so OnGUI still sees the swipe
					// in the frame where it ends and does not take it for a tap on a world.
					displacement = 0f;
	            }
	            else if (touch.phase == TouchPhase.Moved)
	            {
					Vector2 deltaPosition = Input.GetTouch(0).deltaPosition;
		           	displacement += deltaPosition.x;
		           	// The strip follows the finger directly, while the background is clamped so it
		           	// never scrolls past its ends when the drag overshoots the first or last page.
		           	xPosition += deltaPosition.x;

                    backgroundXPosition = Mathf.Clamp(xPosition * backgroundPercent, xLimit * backgroundPercent, 0);
	            }
	            else if (touch.phase == TouchPhase.Ended)
	            {
		            if ((Mathf.Abs(displacement) > dragDistance) 
					|| (Time.time - swipeTime <= swipeTimeLimit && Mathf.Abs(displacement) >= swipeDistance))
		            {
			            if (displacement < 0)
			            {
				            // xPosition already includes the drag, so subtracting displacement
				            // recovers the start offset before moving one page. Starting at 0 and
				            // dragging -300 on an 800-pixel screen gives -300 - 800 + 300 = -800,
				            // the next page. A release that is neither long nor quick leaves the
				            // goal unchanged, so the strip eases back to its previous page.
				            xGoalPosition = xPosition - Screen.width - displacement;
			            }
			            else if (displacement > 0)
			            {
				            xGoalPosition = xPosition + Screen.width - displacement;
			            }
					}

                    // Keeps the goal between the first page (0) and the last (xLimit).
                    xGoalPosition = Mathf.Clamp(xGoalPosition, xLimit, 0);
	            }
	        }
	        else
	        {
		        // Easing runs only in frames with no touch.
		        if (xPosition != xGoalPosition)
		        {
			        // Each frame closes 15 * deltaTime of the remaining gap, so motion slows as it
			        // nears the goal.
			        xPosition = Mathf.Lerp(xPosition, xGoalPosition, 15 * Time.deltaTime);

                    // The background follows only while the strip is within its page range.
                    if (xPosition <= 0 && xPosition >= xLimit)
		            {
                        backgroundXPosition = Mathf.Lerp(xPosition * backgroundPercent, xGoalPosition * backgroundPercent, 15 * Time.deltaTime);
		            }
			
			        // Once a frame's Lerp no longer changes the value, the offset snaps exactly
			        // onto the goal so this easing stops.
			        if (previousXPosition == xPosition)
			        {
				        xPosition = xGoalPosition;
			        }

			        previousXPosition = xPosition;
		        }
	        }
		}
		
		// Escape leaves for the main screen from either mode.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("MainScreen");
		}
    }

    public void OnGUI()
    {
		GUI.skin = skin;
		// The skin's styles get the scaled font sizes on every GUI pass.
		GUI.skin.GetStyle("ChooseAWorld").fontSize = chooseAWorldFontSize;
		GUI.skin.GetStyle("Swipe").fontSize = swipeFontSize;
		GUI.skin.GetStyle("UnlockText").fontSize = unlockFontSize;
		
		// The background is drawn first so both menus paint over it.
		GUI.DrawTexture(new Rect(backgroundXPosition, 0, backgroundWidth, backgroundHeight), backgroundTexture);

        if (selectedWorld == null)
        {
            LoadWorldsMenu();
        }
        else
        {
            LoadWorldLevelsMenu();
        }
    }
	
	public void LoadWorldsMenu()
	{
		GUI.DrawTexture(headerArea, headerTexture);
		GUI.Label(chooseAWorldTextArea, chooseAWorldText, "ChooseAWorld");
		
		GUI.Label(swipeTextArea, swipeText, "Swipe");
		
		// A 10-pixel margin hides an arrow once the strip is within 10 pixels of that end.
		if (xPosition < -10)
		{
			GUI.DrawTexture(leftArrowArea, leftArrowTexture);
		}
		
		if (xPosition > xLimit + 10)
		{
			GUI.DrawTexture(rightArrowArea, rightArrowTexture);
		}
		
		int posX = 0;
		
		for (var i = 0; i < worlds.Count; i++) 
		{
	        // Each world is drawn in its own screen-sized group shifted by posX plus the strip
	        // offset, so world i sits i screen widths right of the first.
	        GUI.BeginGroup(new Rect(posX + xPosition, 0f, Screen.width, Screen.height));
	
            // The first world is always open; the others need the full version.
            if (UniversalInAppPurchaseManager.isFullVersion || i == 0)
            {
		        Texture2D worldImageTexture = worldImageTextures[i];
				
		        if (GUI.Button(worldButtonArea, worldImageTexture, "FixedImageButton"))
		        {
			        if (Mathf.Abs(displacement) < 5) // I don't want to select a world when using swipe left or right!
			        {
				        BuildWorldLevelsMenu(worlds[i]);
			        }
		        }
            }
			else // It's not a fullversion and the render world is not the first! It's a locked world!
			{
				if (GUI.Button(worldButtonArea, lockedWorldTextures[i - 1], "FixedImageButton"))
				{
					if (Mathf.Abs(displacement) < 5) // I don't want to select a world when using swipe left or right!
					{
						// Tapping a locked world starts a purchase through the manager object
						// found by its tag.
						GameObject.FindWithTag("UniversalInAppPurchaseManager").GetComponent<UniversalInAppPurchaseManager>().Purchase();
					}
				}

				GUI.Label(unlockTextArea, unlockText, "UnlockText");
			}
	
	        GUI.EndGroup();
	        posX += Screen.width;
	    }
	}
	
	public void LoadWorldLevelsMenu()
    {
	    // Flexible spaces above, below and on both sides of each row centre the grid on screen.
	    GUILayout.BeginArea(levelSelectionArea);
	    GUILayout.BeginVertical();
	    GUILayout.FlexibleSpace();
	
		// Incremented only for playable buttons, so the numbering skips locked levels.
		var col = 0;
		
	    for (int i = 0; i < 3; ++i)
	    {
	        GUILayout.BeginHorizontal();
	        GUILayout.FlexibleSpace();
	
	        for (int j = 0; j < 4; ++j)
	        {
		        GUIStyle levelButtonStyle = null;
		        Level level = levelRows[i, j];
		        // The star count is stored in PlayerPrefs under the level's scene name; the -1
		        // default means no result has been saved.
		        var starCount = PlayerPrefs.GetInt(level.SceneName, -1);
		
		        if (starCount != -1)
		        {
			        switch (starCount)
			        {
					case 0:
						levelButtonStyle = zeroStarsStyle;
						break;
						
					case 1:
						levelButtonStyle = oneStarStyle;
			        	break;
			        	
					case 2:
						levelButtonStyle = twoStarsStyle;
			        	break;
			        	
					case 3:
						levelButtonStyle = threeStarsStyle;
			        	break;
			        }
		        }
				else
				{
					// The world's first level is playable even without a saved result and is shown
					// with the zero-star style.
					if (level.SceneName == selectedWorld.Levels.First().SceneName)
					{
						levelButtonStyle = zeroStarsStyle;
					}
					else
					{
						levelButtonStyle = lockStyle;
					}
				}
		        if (levelButtonStyle != lockStyle)
		        {
			        if (GUILayout.Button ((++col).ToString(), levelButtonStyle, GUILayout.Width(buttonSize), GUILayout.Height(buttonSize)))
			        {
				        SceneLoader.LoadScene(level.SceneName);
			        }
		        }
				else
				{
					// Locked levels still take a button-sized slot to keep the grid aligned, but a
					// click does nothing.
					GUILayout.Button (string.Empty, levelButtonStyle, GUILayout.Width(buttonSize), GUILayout.Height(buttonSize));
				}
	        }
	
	        GUILayout.FlexibleSpace();
	        GUILayout.EndHorizontal();
	    }
	
	    GUILayout.FlexibleSpace();
	    GUILayout.EndVertical();
	    GUILayout.EndArea();
	
	    // Clearing selectedWorld returns to the world strip on the next GUI pass, on the same
	    // page, since the static offset is untouched.
	    if (GUI.Button(backButtonArea, backButtonTexture, "label"))
	    {
		    selectedWorld = null;
		}
	}
	
    /// <summary>
    /// Expects world.Levels to hold at least 12 levels, which fill the 3 by 4 grid row by row;
    /// Levels[5], for example, lands at row 1, column 1, and levels past the twelfth are not shown.
    /// </summary>
    public void BuildWorldLevelsMenu(World world)
    {
        selectedWorld = world;

        var levels = world.Levels;
        var levelsIndex = 0;

        for (int i = 0; i < levelRows.GetLength(0); ++i)
        {
            for (int j = 0; j < levelRows.GetLength(1); ++j)
            {
                levelRows[i, j] = levels[levelsIndex++];
            }
        }
    }
}
