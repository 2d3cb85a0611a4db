/*
 * Checks the rules the game relies on, one at a time, mostly by calling the game's static helpers
 * directly under a scene chosen with Program.Start. Open loads a scene at a given screen size, so
 * that layout can be compared in design coordinates of 800×480. Star scoring is driven by writing
 * the start time, end time and strokes left straight into the managers' statics before SaveStars.
 */
using System.Globalization;
using EvbetroStudios.GuiTools;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: placement, screens, stars, the catalogue, settings, swipes, texts.</summary>
public class RuleTests : GameTest
{
	static void Open(string scene, int width, int height)
	{
		// Another scene is started first, then the screen size is changed and the real scene is
		// loaded and run for one frame. This way the controls are laid out at the new size.
		Program.Start("DownloadObb");
		Screen.width = width;
		Screen.height = height;
		Engine.Load(scene);
		Engine.Frame();
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	public void ControlsLieWhereTheirDesignNumbersSayAtAnyScale(int scale)
	{
		Open("LevelSelection", 800 * scale, 480 * scale);
		// Scaled divides by the scale, so the same design rectangle must hold at 800×480 and at
		// 1600×960.
		Assert.Equal(new Rect(125, 109, 550, 300).ToString(), Scaled(Control("World1").rect, scale));
		Assert.Equal(new Rect(724, 417, 56, 26).ToString(), Scaled(Control("rightArrowTexture").rect, scale));
		Open("MainScreen", 800 * scale, 480 * scale);
		Run("tap 400 240", "wait 2");
		Assert.Equal(new Rect(640, 420, 150, 50).ToString(), Scaled(Control("Buy").rect, scale));
		Assert.Equal(new Rect(300, 431, 200, 40).ToString(), Scaled(Control("Evbetro Studios 2013").rect, scale));
	}

	static string Scaled(Rect r, int scale) { return new Rect(r.x / scale, r.y / scale, r.width / scale, r.height / scale).ToString(); }

	[Fact]
	public void AspectRatioAndTabletFollowTheScreen()
	{
		Screen.width = 800;
		Screen.height = 600;
		// 800×600 is 4:3. 800×1280 in portrait is 1.6, which is 16:10. 800×480 is 5:3.
		Assert.Equal(AspectRatioType.fourThree, AspectRatio.Current);
		Screen.width = 800;
		Screen.height = 1280;
		Assert.Equal(AspectRatioType.sixteenTen, AspectRatio.Current);
		Screen.height = 480;
		Assert.Equal(AspectRatioType.fiveThree, AspectRatio.Current);

		Screen.dpi = 240;
		// 800×480 at 240 dpi is about 3.3×2 inches and is no tablet, while 1280×800 at 160 dpi is
		// 8×5 inches. A dpi of 0 never counts as a tablet.
		Assert.False(EvbetroSystemInfo.IsTablet());
		Screen.width = 1280;
		Screen.height = 800;
		Screen.dpi = 160;
		Assert.True(EvbetroSystemInfo.IsTablet());
		Screen.dpi = 0;
		Assert.False(EvbetroSystemInfo.IsTablet());
	}

	static int Stars(float seconds, int strokesUsed)
	{
		StarManager.startTime = 100;
		StarManager.endTime = 100 + seconds;
		StrokeManager.strokesLeft = LevelInfo.CurrentLevel.Strokes - strokesUsed;
		return StarManager.SaveStars();
	}

	[Fact]
	public void StarsForTimeAndStrokesKeepTheBestAndUnlockTheNextLevel()
	{
		Program.Start("W1_L5");
		// In W1_L5, 20.1 s gives one star and 20 s gives two. The saved value keeps the best
		// result, 3, even after a later two-star clear.
		Assert.Equal(1, Stars(20.1f, 3));
		Assert.Equal(1, PlayerPrefs.GetInt("W1_L5"));
		Assert.Equal(0, PlayerPrefs.GetInt("W1_L6", -1));
		Assert.Equal(2, Stars(20, 3));
		Assert.Equal(3, Stars(1, 2));
		Assert.Equal(2, Stars(30, 1));
		Assert.Equal(3, PlayerPrefs.GetInt("W1_L5"));

		PlayerPrefs.SetInt("W1_L7", 2);
		Program.Start("W1_L6");
		// Clearing W1_L6 leaves the two stars already saved for W1_L7 in place instead of
		// resetting them to 0.
		Stars(100, 6);
		Assert.Equal(2, PlayerPrefs.GetInt("W1_L7"));

		// W1_L12 is the last level of its world, so there is no next level and no key is written
		// for W2_L1.
		Program.Start("W1_L12");
		Assert.Null(StarManager.NextLevel);
		Stars(1, 1);
		Assert.False(PlayerPrefs.HasKey("W2_L1"));
	}

	[Fact]
	public void CatalogueLookupsFollowTheLoadedScene()
	{
		Program.Start("W2_L3");
		// The indices are zero-based, so W2_L3 is world 1, level 2.
		Assert.Equal(1, LevelInfo.CurrentWorldIndex);
		Assert.Equal(2, LevelInfo.CurrentLevelIndex);
		Assert.Equal("World 2", LevelInfo.CurrentWorld.Name);
		Assert.Equal(5, LevelInfo.CurrentLevel.Strokes);
		Assert.Equal("W2_L4", StarManager.NextLevel.SceneName);

		Program.Start("MainScreen");
		Assert.Equal(-1, LevelInfo.CurrentWorldIndex);
		Assert.Equal(-1, LevelInfo.CurrentLevelIndex);
		Assert.Null(LevelInfo.CurrentWorld);
		Assert.Null(LevelInfo.CurrentLevel);
	}

	[Fact]
	public void SettingsFallBackToTheirDefaults()
	{
		Assert.Equal(1, ConfigSettingsContext.qualitySettings);
		Assert.Equal(0.02f, ConfigSettingsContext.zoomSensitivity);
		Assert.Equal(8f, ConfigSettingsContext.cameraSpeed);
		Assert.True(ConfigSettingsContext.isSoundEnabled);
		ConfigSettingsContext.soundValue = 2;
		// A stored value of 2 reads as sound off. Setting sound on stores 1.
		Assert.False(ConfigSettingsContext.isSoundEnabled);
		ConfigSettingsContext.isSoundEnabled = true;
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
	}

	[Fact]
	public void PickerTurnsOnLongDragsOrQuickFlicksAndStopsAtTheLastWorld()
	{
		Program.Start("LevelSelection");
		// A 50 px drag leaves World1 in place at x 125. A 100 px drag moves on by one world, and
		// after the last world the right arrow is gone.
		Run("drag 450 240 400 240", "wait 1");
		Assert.Equal(125, Control("World1").rect.x);
		Run("drag 500 240 400 240", "wait 1");
		Assert.Equal(125, Control("LockedWorld2").rect.x);
		Run("drag 500 240 400 240", "wait 1", "drag 500 240 400 240", "wait 1");
		Assert.Equal(125, Control("LockedWorld3").rect.x);
		Assert.Null(Control("rightArrowTexture"));
		Assert.NotNull(Control("leftArrowTexture"));
	}

	[Fact]
	public void TextsAreSpanishCatalanOrEnglish()
	{
		CultureInfo.CurrentUICulture = new CultureInfo("es");
		Assert.Equal("Jugar", I18n.T("Play"));
		Assert.Equal("Atrás", I18n.T("Back"));
		// A text with no Spanish entry, or a culture with no texts such as French, falls back to
		// the English key.
		Assert.Equal("Zoom sensitivity", I18n.T("Zoom sensitivity"));
		CultureInfo.CurrentUICulture = new CultureInfo("ca");
		Assert.Equal("Enrere", I18n.T("Back"));
		Assert.Equal("Sensibilitat del zoom", I18n.T("Zoom sensitivity"));
		Assert.Equal("Rate", I18n.T("Rate"));
		CultureInfo.CurrentUICulture = new CultureInfo("fr");
		Assert.Equal("Back", I18n.T("Back"));
	}
}
