/*
 * Plays level W1_L1 through the example's text commands and checks what the engine reports, the
 * controls on screen and the game's statics. Most tests begin with Play, which ends the intro, and
 * then alternate Run and Said. Each Said returns only the reports since its last call, so an
 * assertion sees just the steps that came before it. Each test relies on the reset that GameTest
 * performs, because statics such as BallController.canMove and StrokeManager.strokesLeft carry
 * over from one scene load to the next.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A level as it is played: intro, shots, hints, the hole, the menus and the level scripts.</summary>
public class LevelTests : GameTest
{
	/// <summary>
	/// The ball is looked up again on every use, so it is always the ball of the scene loaded last,
	/// even after a restart or a reset.
	/// </summary>
	static Rigidbody Ball { get { return Engine.Find("Ball").rigidbody; } }

	[Fact]
	public void IntroKeepsPlayOffUntilATouch()
	{
		// Program.Start is used instead of Play, so the fly-through is still running when the
		// asserts below check that play is held off.
		Program.Start("W1_L1");
		Assert.Contains("animation W1_L1Animation", Said());
		Assert.False(BallController.canMove);
		Assert.False(Get<InGameMenuManager>("InGameGui").enabled);
		Assert.False(Get<TBDragOrbit>("Main Camera").enabled);
		Run("tap 400 240");
		float touched = Time.time;
		Run("wait 0.5");
		Assert.True(BallController.canMove);
		Assert.True(Get<InGameMenuManager>("InGameGui").enabled);
		Assert.True(Get<TBDragOrbit>("Main Camera").enabled);
		// The clock starts about 0.3 s after the touch, inside the 0.5 s wait. For example, a tap
		// at time 10 gives a startTime near 10.3.
		Assert.InRange(StarManager.startTime - touched, 0.29f, 0.32f);
	}

	[Fact]
	public void ShotRollsAwayFromTheDragAndComesBackToTheArmadillo()
	{
		Play("W1_L1");
		Camera camera = Get<Camera>("Main Camera");
		Shoot();
		Assert.Contains("animation ArrowFadeIn", Said());
		Assert.NotNull(Control("foregroundTexture"));
		// The drag runs 100 px straight down the screen, so the ball leaves along +z with no
		// sideways part.
		Assert.True(Ball.velocity.z > 20 && Ball.velocity.x == 0);
		// W1_L1 grants four strokes, so one shot leaves three.
		Assert.Equal(3, StrokeManager.strokesLeft);
		Assert.False(Engine.Find("Armadillo").activeSelf);
		Run("wait 1");
		Assert.True(BallController.isMoving);
		Assert.True(Ball.transform.position.z > 5);
		Vector3 onScreen = camera.WorldToScreenPoint(Ball.transform.position);
		// With the 800×480 screen the test uses, the camera keeps the rolling ball within a pixel
		// of the centre (400, 240).
		Assert.InRange(onScreen.x, 399, 401);
		Assert.InRange(onScreen.y, 239, 241);
		Run("wait 3");
		Assert.False(BallController.isMoving);
		Assert.True(Engine.Find("Armadillo").activeSelf);
		Assert.Contains("animator Unroll=true", Said());
		Assert.Equal(10, Get<TBDragOrbit>("Main Camera").IdealDistance);
		// Back to the pitch of the shot, which ClearSight may raise by one more frame's step.
		Assert.InRange(Get<TBDragOrbit>("Main Camera").IdealPitch, 29.9f, 34.2f);
	}

	[Fact]
	public void ShotForceIsCappedAndTinyDragsCountForNothing()
	{
		Play("W1_L1");
		// A 230 px drag would exceed the cap, so the speed equals maxForce to two decimals.
		Run("drag 400 240 400 470");
		Assert.Equal(BallController.maxForce, Ball.velocity.magnitude, 2);
		Run("wait 5");
		// The five-second wait lets the first shot stop. A 1 px drag then leaves the ball at rest.
		Run("drag 400 240 400 241");
		Assert.Equal(Vector3.zero, Ball.velocity);
	}

	[Fact]
	public void HintForTheStrokesLeftSlidesUpTranslatedAndATapDismissesIt()
	{
		// The culture is set before the level starts, so the hint appears in Spanish. A y between
		// 32 and 36 means the panel has slid fully in.
		System.Globalization.CultureInfo.CurrentUICulture = new System.Globalization.CultureInfo("es");
		Play("W1_L1");
		Run("wait 1");
		Assert.Contains("sound hintUpSound", Said());
		Assert.InRange(Control("Tócame, arrastra el dedo y suéltalo para dispararme.").rect.y, 32, 36);
		// This tap lies away from the ball, at (100, 100), so it dismisses the hint without
		// shooting.
		Run("tap 100 100", "wait 1");
		Assert.Contains("sound hintDownSound", Said());
		Assert.False(Get<HintManager>("HintManager").enabled);
		Shoot();
		Run("wait 4");
		Assert.NotNull(Control("Desliza el dedo alrededor para orientar la cámara."));
		// The last hint is dismissed by a tiny shot that stops while the panel still slides down.
		Shoot();
		Run("wait 5", "drag 400 240 400 242", "wait 5");
		Assert.DoesNotContain("error", Said());
		Assert.Null(Engine.Find("HintManager"));
	}

	[Fact]
	public void ClearingTheLevelSavesStarsUnlocksTheNextAndOffersIt()
	{
		Play("W1_L1");
		// Touching the hole ends the level, and the four-second wait lets the fireworks, the
		// interstitial and the cleared screen appear.
		Run("hit Hole", "wait 4");
		string said = Said();
		Assert.Contains("instantiate fireworks", said);
		Assert.Contains("interstitial Level Completed", said);
		Assert.NotNull(Control("Cleared!"));
		Assert.NotNull(Control("ThreeStars"));
		Assert.Equal(3, PlayerPrefs.GetInt("W1_L1"));
		// A value of 0 marks the next level as unlocked with no stars. The default of -1 separates
		// this from a key that is missing.
		Assert.Equal(0, PlayerPrefs.GetInt("W1_L2", -1));
		Tap("Next level");
		Run("wait 0.1");
		Assert.Contains("scene W1_L2", Said());

		Program.Start("LevelSelection");
		Tap("World1");
		Run("wait 0.1");
		// Back in the picker, level 1 now shows the three-star style. Tapping level 2 goes through
		// the Loading scene.
		Assert.Equal("style:threeStarsTexture", Control("1").style);
		Tap("2");
		Assert.Contains("scene Loading", Said());
	}

	[Fact]
	public void OutOfStrokesIsGameOver()
	{
		Play("W1_L1");
		// With one stroke left, this shot is the last, and the eight-second wait lets the ball
		// stop and the game end.
		StrokeManager.strokesLeft = 1;
		Shoot();
		Run("wait 8");
		string said = Said();
		Assert.Contains("animator GameOver=true", said);
		Assert.Contains("interstitial Game Over", said);
		Assert.NotNull(Control("Try again"));
		Assert.True(Engine.Find("ParticleGameOver").activeSelf);
		Assert.Null(Control("Pause"));
		Assert.False(BallController.canMove);
	}

	[Fact]
	public void PauseResumeRestartAndChangeLevel()
	{
		Play("W1_L1");
		Tap("Pause");
		// Pausing freezes time and blocks shots. Resuming restores both.
		Assert.Equal(0, Time.timeScale);
		Assert.False(BallController.canMove);
		Run("wait 0.1");
		// Resume lies over the ball, which takes no touch while the menu is open.
		Tap("Resume");
		Assert.Equal(1, Time.timeScale);
		Assert.True(BallController.canMove);
		// The count is still four, which shows that the tap on Resume did not shoot the ball.
		Assert.Equal(4, StrokeManager.strokesLeft);
		Run("wait 0.1");
		Tap("Pause");
		Run("wait 0.1");
		Tap("Restart");
		Run("wait 0.1");
		Assert.Equal(1, Time.timeScale);
		// Carriage returns are stripped so the two-line match holds whatever line ending the
		// output uses. A restart goes through Loading before the level reloads.
		Assert.Contains("scene Loading\nscene W1_L1", Said().Replace("\r", ""));
		Run("tap 400 240", "wait 0.5");
		Tap("Pause");
		Run("wait 0.1");
		Tap("Change level");
		Assert.Contains("scene LevelSelection", Said());
		Assert.Equal(1, Time.timeScale);
		Play("W1_L1");
		Tap("Pause");
		// Escape with the pause menu open leaves for the main screen and resets the time scale to
		// 1.
		Run("key escape");
		Assert.Contains("scene MainScreen", Said());
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void DestroyerKillsTheBallWhichComesBackWithTheBridge()
	{
		Play("W1_L1");
		Shoot();
		Run("enter Bridge", "wait 0.2");
		Assert.False(Get<Rigidbody>("Bridge").isKinematic);
		// Hitting the resetter kills the ball. After 1.5 s the ball is back at the origin and the
		// bridge is kinematic again with its floor restored.
		Run("hit Resetter");
		Assert.Contains("animator Dying=true", Said());
		Assert.False(BallController.canMove);
		Run("wait 1.5");
		Assert.Contains("instantiate FadeToWhite", Said());
		Assert.Equal(Vector3.zero, Ball.transform.position);
		Assert.True(Get<Rigidbody>("Bridge").isKinematic);
		Assert.True(Get<BoxCollider>("BridgeFloor").enabled);
		Assert.True(BallController.canMove);
		// Reset within the bridge's delay: the pending fall is cancelled.
		Run("hit Resetter", "wait 1.15", "enter Bridge", "wait 0.5");
		Assert.True(Get<Rigidbody>("Bridge").isKinematic);
	}

	[Fact]
	public void ObstaclesActOnTheBall()
	{
		Play("W1_L1");
		Run("wait 0.1");
		Ball.velocity = new Vector3(3, 0, 4);
		// The angle piece turns (3, 0, 4) into (4, 0, 3) only after the ball has entered it. The
		// second hit changes nothing.
		Run("enter Angle", "hit Angle");
		Assert.Equal(new Vector3(4, 0, 3), Ball.velocity);
		Run("hit Angle");
		Assert.Equal(new Vector3(4, 0, 3), Ball.velocity);

		// Together the two ramp hits scale (4, 0, 3) by 1.4 to (5.6, 0, 4.2). The first loop hit
		// scales it by 1.6 to (8.96, 0, 6.72), and a repeat hit changes nothing.
		Run("hit Ramp", "hit Ramp");
		Assert.Equal(new Vector3(5.6f, 0, 4.2f), Ball.velocity);
		Run("hit Loop");
		Assert.Equal(new Vector3(8.96f, 0, 6.72f), Ball.velocity);
		Run("hit Loop");
		Assert.Equal(new Vector3(8.96f, 0, 6.72f), Ball.velocity);

		Run("enter Spring");
		Assert.Equal(10, Ball.velocity.y);
		Assert.Contains("animation Spring", Said());
		// Water keeps a fifth of the level speed, so 8.96 becomes 1.792 and 6.72 becomes 1.344,
		// and it sets the upward speed of 10 from the spring to 2.
		Run("enter Water");
		Assert.Equal(new Vector3(1.792f, 2, 1.344f), Ball.velocity);
		Assert.Contains("instantiate splashEffect", Said());
	}

	[Fact]
	public void TimedSwitchOpensTheDoorWhileTheClockRuns()
	{
		Play("W1_L1");
		Run("enter Switch");
		string said = Said();
		Assert.Contains("animation DoorOpen", said);
		Assert.Contains("sound switchActivatedSound", said);
		// The switch's timer runs through stages: a sound at 1.5 s, the blocker texture by 3.5 s,
		// and the door closing by 5.5 s, when the switch shows its deactivated texture.
		Run("wait 1.5");
		Assert.Contains("sound Switch", Said());
		Assert.NotNull(Control("rightSideTexture"));
		Run("wait 2");
		Assert.NotNull(Control("blockerTexture"));
		Run("wait 2");
		Assert.Contains("animation DoorClose", Said());
		Assert.Null(Control("backTexture"));
		Assert.Equal("switchDeactivatedTexture", Get<Renderer>("Switch").material.mainTexture.name);
	}

	[Fact]
	public void SoundsAndAnimationEvents()
	{
		Play("W1_L1");
		Assert.DoesNotContain("animation Windmill", Said());
		Ball.velocity = new Vector3(10, 0, 0);
		Run("hit Wall", "hit Wall");
		// Two wall hits in a row give a single sound. The floor below repeats its sound three
		// times in 2.1 s while the ball stays on it, and stops once the ball leaves.
		Assert.Single(Said().Split('\n'), l => l.StartsWith("sound Wall volume 0.5"));
		Run("hit Floor", "wait 2.1");
		string said = Said();
		Assert.Equal(3, said.Split('\n').Count(l => l.StartsWith("sound Floor volume 0.5")));
		Assert.Contains("animation Windmill", said);
		Run("leave Floor", "wait 2");
		Assert.DoesNotContain("sound Floor", Said());
		// These messages stand for animation events, which call the scripts' sound and animation
		// methods.
		Run("send Bird PlaySound", "send Block PlayLongDrag", "send Lever Animate");
		said = Said();
		Assert.Contains("sound Bird", said);
		Assert.Contains("sound longDrag", said);
		Assert.Contains("animation LeverPull", said);
		Assert.Contains("sound Lever", said);

		Program.Start("MainScreen");
		Run("send MainScreen FadeToWhite");
		Assert.Contains("instantiate fadeToWhite", Said());
	}

	[Fact]
	public void SceneryMovesAndClearsTheView()
	{
		Play("W1_L1");
		// Vectors are compared as strings, so the rounded printed values match where exact float
		// equality might not.
		Assert.Equal(new Vector2(0.5f, 0.5f).ToString(), Get<Renderer>("Lava").sharedMaterial.GetTextureScale("_MainTex").ToString());
		Vector2 tile = Get<Renderer>("Lava").sharedMaterial.GetTextureOffset("_MainTex");
		Run("wait 0.1");
		Assert.NotEqual(tile.ToString(), Get<Renderer>("Lava").sharedMaterial.GetTextureOffset("_MainTex").ToString());
		float flow = Get<Renderer>("River").material.GetTextureOffset("_MainTex").x;
		Run("wait 0.5");
		// The river offset advances by 1 per second, so 0.5 s adds 0.5.
		Assert.Equal(flow + 0.5f, Get<Renderer>("River").material.GetTextureOffset("_MainTex").x, 3);
		// The generator is gone and its cube is not in the scene under that name, but it reported
		// one instantiate.
		Assert.Null(Get<MagicCubeGenerator>("MagicCubes"));
		Assert.Null(Engine.Find("magicCube"));
		Assert.Contains("instantiate magicCube", Said());

		Assert.NotNull(Get<AutoTransparent>("Tree"));
		Assert.True(Get<Renderer>("Tree").material.color.a < 0.9f);
		Quaternion circle = Engine.Find("Circle").transform.rotation;
		Shoot();
		Run("wait 0.5");
		Assert.Equal(circle.ToString(), Engine.Find("Circle").transform.rotation.ToString());
		// The shadow sits 0.05 above the ball.
		Assert.Equal(Ball.transform.position + new Vector3(0, 0.05f, 0), Engine.Find("Shadow").transform.position);
		Assert.True(Get<TBDragOrbit>("Main Camera").IdealPitch > 31);
		Run("wait 2");
		Assert.Null(Get<AutoTransparent>("Tree"));
		Assert.Equal(1, Get<Renderer>("Tree").material.color.a);
		// The camera's own trigger inside the tree fades it until it leaves.
		Run("enter Main Camera by Tree", "wait 0.5");
		Assert.True(Get<Renderer>("Tree").material.color.a < 1);
		Run("exit Main Camera by Tree", "wait 3");
		Assert.Null(Get<AutoTransparent>("Tree"));
	}

	[Fact]
	public void SettingsApplyInTheLevel()
	{
		PlayerPrefs.SetInt("QualitySettings", 0);
		PlayerPrefs.SetInt("Sound", 0);
		PlayerPrefs.SetFloat("CameraSpeed", 3);
		PlayerPrefs.SetFloat("ZoomSensitivity", 0.05f);
		Program.Start("W1_L1");
		// The reported quality is the stored setting plus one: 0 gives "quality 1", and 1 later
		// gives "quality 2".
		Assert.Contains("quality 1", Said());
		Assert.Equal(0, AudioListener.volume);
		Run("tap 400 240", "wait 1");
		Assert.Contains("sound hintUpSound volume 0 ", Said());
		Assert.Equal(3, Get<TBDragOrbit>("Main Camera").smoothOrbitSpeed);
		Assert.Equal(0.05f, Get<TBDragOrbit>("Main Camera").pinchZoomSensitivity);
		Assert.True(Get<Renderer>("WaterLow").enabled);
		Assert.False(Get<AudioSource>("WaterHigh").enabled);
		Assert.False(Get<MobileBloom>("Main Camera").enabled);

		PlayerPrefs.SetInt("QualitySettings", 1);
		// The platform is changed before the settings reload, which is when bloom and the
		// high-quality water collider switch on.
		Application.platform = RuntimePlatform.LinuxPlayer;
		Get<ConfigSettingsLoader>("Main Camera").LoadCurrentSettings();
		Assert.Contains("quality 2", Said());
		Assert.True(Get<MobileBloom>("Main Camera").enabled);
		Assert.False(Get<Collider>("WaterLow").enabled);
		Assert.True(Get<Collider>("WaterHigh").enabled);
	}
}
