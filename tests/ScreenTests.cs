/*
 * Drives the game's screens outside the levels through the test harness. Each test starts a scene
 * with Program.Start, feeds input with Run or Tap, then checks the drawn controls through Control
 * and the logged side effects through Said, along with PlayerPrefs and static fields. The OpenMenu
 * and RatePromptAfter helpers set up shared starting states.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The screens outside the levels: title, menu, options, store, rate prompt, picker, loading.</summary>
public class ScreenTests : GameTest
{
	/// <summary>
	/// Tapping the screen centre on the title and waiting 2 s reaches the menu; the first test
	/// shows that Play is absent before that tap.
	/// </summary>
	void OpenMenu()
	{
		Program.Start("MainScreen");
		Run("tap 400 240", "wait 2");
	}

	[Fact]
	public void TitleTapOpensMenuPlayOpensPickerEscapeQuits()
	{
		Program.Start("MainScreen");
		Assert.Null(Control("Play"));
		Run("tap 400 240", "wait 2");
		Tap("Play");
		Assert.Contains("scene LevelSelection", Said());

		Program.Start("MainScreen");
		Run("key escape");
		Assert.Contains("quit", Said());
	}

	[Fact]
	public void OptionsSaveOnBackAndRestoreDefaults()
	{
		OpenMenu();
		Tap("Options");
		Run("wait 0.1");
		Tap("Low");
		Tap("Off");
		Tap("backButtonTexture");
		// Leaving through the back button saves the settings: Low is stored as 0, and sound Off is
		// stored as 0 and mutes the listener.
		Assert.Equal(0, PlayerPrefs.GetInt("QualitySettings"));
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.Equal(0, AudioListener.volume);
		Run("wait 0.1");
		Assert.NotNull(Control("Play"));

		Tap("Options");
		Run("wait 0.1");
		// "toolbar*" marks the selected toolbar entry, so on reopening, the saved Low choice is
		// still selected.
		Assert.Equal("toolbar*", Control("Low").kind);
		Tap("Restore defaults");
		Run("wait 0.1");
		Assert.Equal("toolbar*", Control("High").kind);
		// Restore defaults changes only the selection; the stored value stays 0 until back is
		// tapped, which then writes 1.
		Assert.Equal(0, PlayerPrefs.GetInt("QualitySettings"));
		Tap("backButtonTexture");
		Assert.Equal(1, PlayerPrefs.GetInt("QualitySettings"));
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void FreeVersionStaysUnpaidWithAdsAndMoreGames()
	{
		OpenMenu();
		Assert.Contains("interstitial Main Screen", Said());
		Tap("Buy");
		Assert.Contains("purchase not completed", Said());
		Assert.False(UniversalInAppPurchaseManager.isFullVersion);
		Assert.NotNull(Control("Buy"));
		Tap("More games");
		Assert.Contains("more apps", Said());

		// The first banner came after 1 s and went after 11 s; the next comes at 31 s.
		Run("wait 9");
		// OpenMenu already waited 2 s, so these waits reach 11 s, 30 s and 31.1 s.
		Assert.Contains("banner removed", Said());
		Run("wait 19");
		Assert.DoesNotContain("banner shown", Said());
		Run("wait 1.1");
		Assert.Contains("banner shown", Said());
	}

	/// <summary>
	/// Backdates FirstUse by the given days, stores uses - 1 as UsesCount and clears
	/// RateApp.initialized before starting the title; 5 days with 20 uses shows the prompt, while 1
	/// day or 5 uses does not.
	/// </summary>
	void RatePromptAfter(int days, int uses)
	{
		PlayerPrefs.SetString("FirstUse", DateTime.Now.AddDays(-days).ToString());
		PlayerPrefs.SetInt("UsesCount", uses - 1);
		RateApp.initialized = false;
		Program.Start("MainScreen");
	}

	[Fact]
	public void RateItNowOpensTheStorePage()
	{
		RatePromptAfter(5, 20);
		Assert.NotNull(Control("Rate the game"));
		Tap("Rate it now");
		Assert.Contains("url market://details?id=com.example.minigolf", Said());
		Assert.Equal(1, PlayerPrefs.GetInt("HasRated"));
		Run("wait 0.1");
		Assert.Null(Control("Rate the game"));
		// The window took the tap from the title's full-screen button under it.
		Assert.Null(Control("Play"));

		// With canRate set back to true, the stored HasRated flag alone keeps the prompt hidden.
		RateApp.canRate = true;
		RatePromptAfter(5, 20);
		Assert.Null(Control("Rate the game"));
	}

	[Fact]
	public void RatePromptWaitsForDaysAndUsesAndHonoursTheAnswer()
	{
		// The first use is stored in one format whatever the language, so a start in another
		// language reads it back.
		CultureInfo.CurrentCulture = new CultureInfo("es-ES");
		Program.Start("MainScreen");
		CultureInfo.CurrentCulture = new CultureInfo("en-US");
		RateApp.initialized = false;
		Program.Start("MainScreen");
		Assert.DoesNotContain("error", Said());
		// A firstUse within the last hour shows that the date written under es-ES was parsed under
		// en-US.
		Assert.InRange((DateTime.Now - RateApp.firstUse).TotalHours, 0, 1);

		RatePromptAfter(1, 20);
		Assert.Null(Control("Rate the game"));
		RatePromptAfter(5, 5);
		Assert.Null(Control("Rate the game"));

		RatePromptAfter(5, 20);
		Tap("Remind me later");
		Assert.Equal(0, PlayerPrefs.GetInt("HasDeclined"));
		// Remind me later stores no decline, yet the next start here still shows no prompt.
		Program.Start("MainScreen");
		Assert.Null(Control("Rate the game"));

		RateApp.canRate = true;
		RatePromptAfter(5, 20);
		Tap("No, thanks");
		Assert.Equal(1, PlayerPrefs.GetInt("HasDeclined"));
		RateApp.canRate = true;
		RatePromptAfter(5, 20);
		Assert.Null(Control("Rate the game"));
	}

	[Fact]
	public void PickerSwipesLocksWorldsAndShowsTheGrid()
	{
		PlayerPrefs.SetInt("W1_L1", 2);
		Program.Start("LevelSelection");
		Run("drag 700 240 200 240", "wait 1");
		// After the drag 500 pixels to the left, the second world sits at x 125.
		Assert.Equal(125, Control("LockedWorld2").rect.x);
		Tap("LockedWorld2");
		Assert.Contains("purchase not completed", Said());
		// The failed purchase leaves the world locked, so no level grid opens.
		Assert.Null(Control("1"));

		Run("drag 200 240 700 240", "wait 1");
		Tap("World1");
		Run("wait 0.1");
		// A stored 2 for W1_L1 draws level 1 with two stars; the next level has an empty label and
		// a lock, and no button "2" exists.
		Assert.Equal("style:twoStarsTexture", Control("1").style);
		Assert.Equal("style:lockTexture", Control("").style);
		Assert.Null(Control("2"));
		Tap("1");
		Assert.Contains("scene Loading", Said());

		// Starting the picker again opens straight on the grid, and back then escape step out to
		// the worlds and the title.
		Program.Start("LevelSelection");
		Assert.NotNull(Control("1"));
		Tap("backButtonTexture");
		Run("wait 0.1");
		Assert.NotNull(Control("World1"));
		Run("key escape");
		Assert.Contains("scene MainScreen", Said());
	}

	[Fact]
	public void LoadingScreenLoadsTheChosenLevel()
	{
		// The loading screen opens the scene named here after a short wait.
		SceneLoader.sceneName = "W2_L5";
		Program.Start("Loading");
		Assert.Equal("Loading", Control("Loading").content);
		Run("wait 0.1");
		Assert.Contains("scene W2_L5", Said());
	}

	[Fact]
	public void ExpansionFileStartWaitsForTheMainObb()
	{
		string storage = Directory.CreateTempSubdirectory().FullName;
		Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", storage);
		Program.Start("DownloadObb");
		Assert.Contains("obb download requested", Said());
		Assert.Equal("Loading", Control("Loading").content);
		Run("wait 1");
		Assert.DoesNotContain("scene MainScreen", Said());
		// The start keeps waiting until the main obb file appears under EXTERNAL_STORAGE.
		File.WriteAllText(Path.Combine(storage, "main.1.com.example.obb"), "data");
		Run("wait 1");
		Assert.Contains("scene MainScreen", Said());

		// Without the storage variable an error shows, and on a non-Android platform the
		// Android-only message shows.
		Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", null);
		Program.Start("DownloadObb");
		Assert.NotNull(Control("External storage is not available!"));
		Application.platform = RuntimePlatform.LinuxPlayer;
		Run("wait 0.1");
		Assert.NotNull(Control("Use GooglePlayDownloader only on Android device!"));
	}
}
