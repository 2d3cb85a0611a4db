// The host's part of the scenes, which Unity would load from assets: one builder a scene, making
// the objects in code with blank placeholders for art, sounds and prefabs.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds each scene's objects in code when the engine loads a scene by name; every builder starts
/// from an empty scene and adds only what that scene's scripts look up.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Scenes with a single script object get an inline builder; the name given to Make becomes
		// the object's name.
		Engine.Register("DownloadObb", () => Make("Loader", typeof(DownloadObbExample)));
		Engine.Register("MainScreen", MainScreen);
		Engine.Register("LevelSelection", LevelSelection);
		Engine.Register("Loading", () => Make("Loading", typeof(SceneLoader)));
		// Every level of every world maps to the same Level builder, so levels differ only in
		// their LevelInfo data and not in layout.
		foreach (Level level in LevelInfo.Worlds.SelectMany(w => w.Levels))
			Engine.Register(level.SceneName, Level);
	}

	static void MainScreen()
	{
		// The RateApp fields are set after Make, so these values replace any placeholders that
		// Fill put in.
		var rate = Make("MainScreen", typeof(MainScreen), typeof(OptionsScreen), typeof(RateApp), typeof(MainScreenFader)).GetComponent<RateApp>();
		rate.daysUntilPrompt = 3;
		rate.usesUntilPrompt = 10;
		rate.appName = "the game";
		rate.packageName = "com.example.minigolf";
		// The ad and store objects are built per scene, so a scene that needs them must create its
		// own copy, as LevelSelection does for the store.
		Make("AdMob", typeof(UniversalAdMobManager), typeof(AdMobInvoker)).tag = "UniversalAdMobManager";
		Make("Store", typeof(UniversalInAppPurchaseManager)).tag = "UniversalInAppPurchaseManager";
	}

	static void LevelSelection()
	{
		var picker = Make("LevelSelection", typeof(LevelSelectionGui)).GetComponent<LevelSelectionGui>();
		// There are three world images but only two locked textures, one each for worlds 2 and 3.
		picker.worldImageTextures = Textures("World1", "World2", "World3");
		picker.lockedWorldTextures = Textures("LockedWorld2", "LockedWorld3");
		Make("Store", typeof(UniversalInAppPurchaseManager)).tag = "UniversalInAppPurchaseManager";
	}

	/// <summary>One layout for every level: the ball, the camera, the GUI and each level script once.</summary>
	static void Level()
	{
		// The sphere is the ball's only solid collider, because the box just below is made a
		// trigger; Program's ToBall picks the first non-trigger collider, so hit and leave
		// commands act through the sphere.
		GameObject ball = Make("Ball", typeof(MeshRenderer), typeof(TrailRenderer), typeof(AudioSource), typeof(SphereCollider), typeof(BoxCollider), typeof(Rigidbody), typeof(BallController));
		ball.tag = "Player";
		ball.GetComponent<BoxCollider>().isTrigger = true;
		// Rigidbody.Step multiplies velocity by 1 - drag * deltaTime; with a step of 1/60 s, each
		// frame keeps 1 - 2/60, about 96.7%.
		ball.rigidbody.drag = 2;
		At(Make("Arrow", typeof(MeshRenderer), typeof(Animation), typeof(Arrow)), ball, 0, 0, 0);
		At(Make("Circle", typeof(Animation), typeof(Circle)), ball, 0, 0, 0);
		// ParticleGameOver starts inactive under the armadillo, half a unit above it.
		GameObject armadillo = At(Make("Armadillo", typeof(Animator)), ball, 0, 0, 0);
		At(Make("ParticleGameOver"), armadillo, 0, 0.5f, 0).SetActive(false);
		At(Make("Shadow", typeof(Shadow)), ball, 0, 0, 0);

		// At (0, 5, -8.66) with a 30° pitch, the camera is 10 units from the ball at the origin:
		// 10·sin 30° = 5 and 10·cos 30° ≈ 8.66.
		GameObject camera = At(Make("Main Camera", typeof(Camera), typeof(Animation), typeof(TBDragOrbit), typeof(ClearSight), typeof(FlyThrough), typeof(MobileBloom), typeof(ConfigSettingsLoader), typeof(SphereCollider)), null, 0, 5, -8.66f);
		camera.tag = "MainCamera";
		camera.transform.rotation = Quaternion.Euler(30, 0, 0);
		camera.GetComponent<SphereCollider>().isTrigger = true;
		// The orbit limits are set after Make, so they replace the TBDragOrbit field defaults.
		var orbit = camera.GetComponent<TBDragOrbit>();
		orbit.target = ball.transform;
		orbit.minDistance = 4;
		orbit.maxDistance = 20;
		orbit.minPitch = 10;
		orbit.maxPitch = 80;

		GameObject inGameGui = Make("InGameGui", typeof(BarGui), typeof(ForceMeterGui), typeof(StrokeManager), typeof(InGameMenuManager));
		inGameGui.tag = "InGameGui";
		inGameGui.GetComponent<BarGui>().resourceArea = new Rect(20, 410, 300, 50);
		inGameGui.GetComponent<BarGui>().foregroundArea = new Rect(10, 10, 280, 30);
		// InGameMenuManager indexes starsTextures by the stars earned, so four entries cover 0 to
		// 3.
		inGameGui.GetComponent<InGameMenuManager>().starsTextures = Textures("ZeroStars", "OneStar", "TwoStars", "ThreeStars");

		GameObject hintManager = Make("HintManager", typeof(HintManager));
		hintManager.tag = "HintManager";
		hintManager.GetComponent<HintManager>().hints = new[] {
			new Hint { stroke = 4, description = "Touch me, drag your finger and release it to shoot." },
			new Hint { stroke = 3, description = "Swipe your finger around the screen to aim the camera." },
			new Hint { stroke = 2, description = "Pinch to zoom in-out." },
		};

		// The ball, bridge, hole and water pads sit 30 units apart along separate axes.
		At(Make("Hole", typeof(AudioSource), typeof(HoleTrigger)), null, 0, 0, 30);
		Make("Resetter", typeof(BallDestroyer)).tag = "Resetter";
		GameObject bridge = At(Make("Bridge", typeof(Rigidbody), typeof(BoxCollider), typeof(FallingBridge)), null, 30, 0, 0);
		// Rigidbody.Step returns early for kinematic bodies, so the bridge stays put until
		// something clears isKinematic.
		bridge.rigidbody.isKinematic = true;
		bridge.rigidbody.useGravity = false;
		bridge.GetComponent<BoxCollider>().isTrigger = true;
		At(Make("BridgeFloor", typeof(BoxCollider)), bridge, 30, -0.5f, 0);
		Make("Angle", typeof(Angle));
		Make("Ramp", typeof(RampClimber));
		Make("Loop", typeof(ReverseLoop));
		Make("Spring", typeof(Animation), typeof(Spring));
		Make("Water", typeof(AudioSource), typeof(Splash));
		foreach (string water in new[] { "WaterLow", "WaterHigh" })
			At(Make(water, typeof(MeshRenderer), typeof(AudioSource), typeof(BoxCollider)), null, -30, 0, 0).tag = water;
		GameObject door = Make("Door", typeof(BeginEndAnimation));
		door.GetComponent<BeginEndAnimation>().beginAnimationName = "DoorOpen";
		door.GetComponent<BeginEndAnimation>().endAnimationName = "DoorClose";
		GameObject clockSwitch = Make("Switch", typeof(MeshRenderer), typeof(ClockGui), typeof(ClocktimerSwitch));
		clockSwitch.GetComponent<ClockGui>().resourceArea = new Rect(680, 70, 100, 100);
		clockSwitch.GetComponent<ClocktimerSwitch>().target = door.GetComponent<BeginEndAnimation>();
		Make("Wall", typeof(CollisionSound));
		Make("Floor", typeof(CollisionStaySound));
		// magicCube is a GameObject field that Fill filled from Resources under Prefabs/magicCube,
		// and the renderer and script are added to that loaded object.
		GameObject magicCube = Make("MagicCubes", typeof(MagicCubeGenerator)).GetComponent<MagicCubeGenerator>().magicCube;
		magicCube.AddComponent<MeshRenderer>();
		magicCube.AddComponent<MagicCube>();
		Make("Lava", typeof(MeshRenderer), typeof(AnimateTiledTexture));
		Make("River", typeof(MeshRenderer), typeof(AnimatedUVs));
		Make("Windmill", typeof(Animation), typeof(DelayAnimation)).GetComponent<DelayAnimation>().delayTime = 2;
		Make("Lever", typeof(SingleAnimation)).GetComponent<SingleAnimation>().animationName = "LeverPull";
		Make("Block", typeof(PushBlockSoundPlayer));
		Make("Bird", typeof(OnAnimationSoundPlayer));
		// Both on the camera's line of sight to the ball, on the layer that ClearSight looks for.
		At(Make("Tree", typeof(MeshRenderer), typeof(BoxCollider)), null, 0, 2.5f, -4.33f).layer = 9;
		GameObject rock = At(Make("Rock", typeof(BoxCollider)), null, 0, 3.75f, -6.5f);
		rock.layer = 9;
		rock.tag = "Terrain";
	}

	/// <summary>An object with components, whose empty art, sound and prefab fields get blank placeholders.</summary>
	static GameObject Make(string name, params Type[] components)
	{
		var g = new GameObject(name);
		// Components are added in the order given, then every component on the object is filled,
		// Transform included.
		foreach (Type type in components) g.AddComponent(type);
		foreach (Component component in g.GetComponents<Component>()) Fill(component);
		return g;
	}

	static void Fill(Component component)
	{
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			// Only public instance fields that are still null get a placeholder, so a component's
			// own defaults stay.
			if (field.GetValue(component) != null) continue;
			Type type = field.FieldType;
			if (type == typeof(Texture2D) || type == typeof(Texture)) field.SetValue(component, new Texture2D(1, 1) { name = field.Name });
			else if (type == typeof(AudioClip)) field.SetValue(component, new AudioClip { name = field.Name == "clip" ? component.name : field.Name });
			else if (type == typeof(GameObject)) field.SetValue(component, Resources.Load("Prefabs/" + field.Name, typeof(GameObject)));
			else if (type == typeof(GUIStyle)) field.SetValue(component, new GUIStyle { name = field.Name });
			else if (type == typeof(AudioSource)) {
				// An AudioSource added here comes after Make's GetComponents pass, so it is filled
				// here to give it a clip; an existing source already holding a clip is left as it
				// is.
				AudioSource source = component.GetComponent<AudioSource>() ?? component.gameObject.AddComponent<AudioSource>();
				Fill(source);
				field.SetValue(component, source);
			}
		}
	}

	/// <summary>Places an object, under a parent when one is given.</summary>
	static GameObject At(GameObject g, GameObject parent, float x, float y, float z)
	{
		// The parent is set before the position, so the coordinates given are the object's world
		// position.
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	static Texture2D[] Textures(params string[] names)
	{
		// These are 1×1 textures whose names make reports show which image was used.
		return names.Select(n => new Texture2D(1, 1) { name = n }).ToArray();
	}
}
