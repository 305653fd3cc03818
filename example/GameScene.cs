/*
 * The scene, built in code as the editor would hold it: every script of the game on its object,
 * wired as its fields and buttons need. Built inactive, then activated, so that every Awake runs
 * with the scene complete; the prefabs sit under an inactive "Prefabs" object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
	/// <summary>
	/// SetParent with false keeps local values, so the position is relative to the parent. Under
	/// the scene root, which sits at the origin, it equals the world position.
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = position;
		return go;
	}

	/// <summary>
	/// Adds a new child at its parent's origin that carries the single component T.
	/// </summary>
	static T Add<T>(string name, Transform parent) where T : Component => Make(name, parent, Vector3.zero).AddComponent<T>();

	/// <summary>
	/// Builds a flat square grid in the xz plane, centred on the object, with cells + 1 vertices
	/// per side.
	/// </summary>
	static Mesh Grid(int cells, float size)
	{
		List<Vector3> v = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> t = new List<int>();
		for(int z = 0; z <= cells; z++)
			for(int x = 0; x <= cells; x++)
			{
				// Vertices run along x, then row by row along z, from -size/2 to +size/2. Grid(21,
				// 10f) gives 22 by 22 = 484 vertices about 0.476 apart.
				v.Add(new Vector3(x * size / cells - size / 2f, 0f, z * size / cells - size / 2f));
				// u and v are 1 on the minimum x and z corner and 0 on the maximum, as the water
				// scripts count a touch's cell from the far end of the uv.
				uv.Add(new Vector2(1f - (float)x / cells, 1f - (float)z / cells));
			}
		for(int z = 0; z < cells; z++)
			for(int x = 0; x < cells; x++)
			{
				// i is the cell's corner with the lower x and z. i + cells + 1 is the vertex one
				// row further in z, and i + 1 is the next along x. With cells = 2, cell (0, 0)
				// gives triangles 0, 3, 1 and 1, 3, 4, wound clockwise seen from above, so the
				// faces point up.
				int i = z * (cells + 1) + x;
				t.AddRange(new int[] { i, i + cells + 1, i + 1, i + 1, i + cells + 1, i + cells + 2 });
			}
		// Each cell has two triangles of three indices, so Grid(21, 10f) holds 21 * 21 * 6 = 2646
		// indices.
		return new Mesh { vertices = v.ToArray(), uv = uv.ToArray(), triangles = t.ToArray() };
	}

	public static void Build()
	{
		FrameLoop.Reset();
		GameObject scene = new GameObject("Scene");
		scene.SetActive(false);
		Transform root = scene.transform;
		Transform prefabs = Make("Prefabs", root, Vector3.zero).transform;
		// This object stays inactive after the scene is activated, so the prefab objects beneath
		// it never run Awake or Start. ExampleHost can still find them by name.
		prefabs.gameObject.SetActive(false);

		// Managers, in the script order the game runs them: input first.
		GameObject managers = Make("Managers", root, Vector3.zero);
		managers.AddComponent<InputManager>();
		managers.AddComponent<EventManager>();
		managers.AddComponent<GameManager>();
		managers.AddComponent<LocalizationManager>();
		managers.AddComponent<Colosseum>();
		managers.AddComponent<PhotographyManager>().m_Reticle = Add<Image>("Reticle", root);
		AchievementManager achievements = Add<AchievementManager>("AchievementManager", root);
		// Only PhotoAlbum gets an entry: a maximum count of 20, with progress mirrored to the stat
		// "PHOTOS". Every other achievement reads a maximum of 0 and no stat name.
		achievements.m_AchievementPercentageList.m_Entries.Add(new AchievementManager.AchievementPercentage
			{ m_Achievement = AchievementManager.Achievement.PhotoAlbum, m_MaxCount = 20, m_StatName = "PHOTOS" });
		GameUI gameUI = Add<GameUI>("GameUI", root);
		// GameUIAudio requires an AudioSource, so adding it also adds one to GameUI's object.
		gameUI.m_GameUIAudio = gameUI.gameObject.AddComponent<GameUIAudio>();
		// The array is indexed by GameUIAudioType, so this single clip at index 0 is the
		// PHOTO_OPPORTUNITY sound.
		gameUI.m_GameUIAudio.m_Clips = new AudioClip[] { new AudioClip { name = "PhotoOpportunity" } };

		// The player camera with its audio filters.
		GameObject cam = Make("PlayerCamera", root, new Vector3(0f, 5f, -10f));
		// The camera sits 5 units up and 10 back, pitched 20 degrees down about x toward the
		// ground ahead.
		cam.transform.rotation = Quaternion.Euler(20f, 0f, 0f);
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioLowPassFilter>();
		cam.AddComponent<AudioReverbFilter>();
		cam.AddComponent<PlayerCamera>();

		// The camera-focus prefab.
		GameObject focus = Make("CameraFocus", prefabs, Vector3.zero);
		focus.AddComponent<ParentCameraController>();
		focus.AddComponent<PhotographySounds>();
		Animation sway = Make("PhotographySway", focus.transform, Vector3.zero).AddComponent<Animation>();
		sway.AddClip(new AnimationClip(), "SwayAnim");
		Make("SwayNode", sway.transform, Vector3.zero);

		// The rock prefab and the player.
		Rock rock = Add<Rock>("Rock", prefabs);
		GameObject playerObject = Make("Player", root, Vector3.zero);
		playerObject.AddComponent<Animator>().layerCount = 2;
		playerObject.AddComponent<CharacterController>();
		Player player = playerObject.AddComponent<Player>();
		player.m_CameraFocusPrefab = focus;
		// Both the camera-focus and rock prefabs sit under the inactive Prefabs object.
		player.m_RockPrefab = rock;
		player.m_HandTransform = Make("Hand", playerObject.transform, new Vector3(0.3f, 1.5f, 0f)).transform;
		// This names the "RockCancelled" act added with the other acts below. That act holds no
		// actions, so Colosseum.PlayAct with this name runs nothing.
		player.m_OnRockThrowingCancelledAct = "RockCancelled";
		Make("mesh", playerObject.transform, Vector3.zero);

		// Targets for the rock.
		foreach(string side in new string[] { "TargetLeft", "TargetRight" })
		{
			DestructibleObject target = Add<DestructibleObject>(side, root);
			// The position is set in world space: (-4, 0, 8) for the left target and (4, 0, 8) for
			// the right. Each target registers with the player only when EventManager's Start
			// raises OnSceneStart.
			target.transform.position = new Vector3(side == "TargetLeft" ? -4f : 4f, 0f, 8f);
			target.gameObject.AddComponent<BoxCollider>();
		}

		// The HUD and the screens.
		GameObject hudObject = Make("HUD", root, Vector3.zero);
		hudObject.AddComponent<CanvasGroup>();
		HUD hud = hudObject.AddComponent<HUD>();
		hud.m_PhotographyModeButton = Add<Button>("PhotographyButton", hudObject.transform);
		hud.m_PhotographyModeButton.onClick.AddListener(player.ExecutePhotography);
		// The button starts disabled, so "press PhotographyButton" reports it not interactable
		// until something enables it.
		hud.m_PhotographyModeButton.interactable = false;
		hud.m_PauseButton = Add<Button>("PauseButton", Make("PauseButtons", hudObject.transform, Vector3.zero).transform);
		hud.m_PauseButton.onClick.AddListener(hud.OnPauseButton);
		hud.m_ShowPhotographyHUD = true;
		hud.m_RockThrowingHUD = Make("RockThrowingHUD", hudObject.transform, Vector3.zero);

		WhiteScreenFlash flash = Add<WhiteScreenFlash>("WhiteScreenFlash", root);
		flash.m_Image = Add<Image>("FlashImage", flash.transform);
		flash.m_Image.enabled = false;

		PauseScreen pause = Add<PauseScreen>("PauseScreen", root);
		// The pause screen's buttons hang under this inactive canvas, so they can be pressed only
		// after the screen opens.
		pause.m_CanvasGroup = Screen_(pause.transform);
		pause.m_WhiteScreenFlash = flash;
		Add<Button>("SettingsButton", pause.m_CanvasGroup.transform).onClick.AddListener(pause.OnSettingsPressed);
		Add<Button>("ResumeButton", pause.m_CanvasGroup.transform).onClick.AddListener(pause.OnResumePressed);
		hud.m_PauseScreen = pause;

		GameObject settingsObject = Make("SettingsPanel", root, Vector3.zero);
		settingsObject.AddComponent<AudioSource>();
		Settings settings = settingsObject.AddComponent<Settings>();
		// All settings controls below hang under the screen's inactive canvas child.
		Transform panel = (settings.m_CanvasGroup = Screen_(settingsObject.transform)).transform;
		settings.m_AudioSourceFlash = settingsObject.GetComponent<AudioSource>();
		settings.m_AudioClipFlash = new AudioClip { name = "Flash" };
		settings.m_WhiteScreenFlash = flash;
		(settings.m_MasterSlider = Add<Slider>("MasterSlider", panel)).onValueChanged.AddListener(settings.AdjustMasterVolume);
		(settings.m_MusicSlider = Add<Slider>("MusicSlider", panel)).onValueChanged.AddListener(settings.AdjustMusicVolume);
		(settings.m_SoundSlider = Add<Slider>("SoundSlider", panel)).onValueChanged.AddListener(settings.AdjustSoundVolume);
		(settings.m_DialogSlider = Add<Slider>("DialogSlider", panel)).onValueChanged.AddListener(settings.AdjustDialogVolume);
		(settings.m_SubtitleToggle = Add<Toggle>("SubtitleToggle", panel)).isOn = true;
		// The toggle was switched on before this listener was added, so building the scene does
		// not call ToggleSubtitlesShowing. The listener ignores the new value.
		settings.m_SubtitleToggle.onValueChanged.AddListener(on => settings.ToggleSubtitlesShowing());
		settings.m_LanguageDropdown = Add<Dropdown>("LanguageDropdown", panel);
		// There is one option per GameLanguage name, in the order of their values. "set
		// LanguageDropdown 1" therefore selects the second language and calls ChangeLanguage with
		// 1.
		foreach(string language in System.Enum.GetNames(typeof(LocalizationManager.GameLanguage)))
			settings.m_LanguageDropdown.options.Add(new Dropdown.OptionData(language));
		settings.m_LanguageDropdown.onValueChanged.AddListener(settings.ChangeLanguage);
		Add<Button>("BackButton", panel).onClick.AddListener(settings.OnBackPressed);
		Add<Button>("GraphicsButton", panel).onClick.AddListener(settings.GoToGraphics);

		GraphicsSettings graphics = Add<GraphicsSettings>("GraphicsSettings", root);
		graphics.m_CanvasGroup = Screen_(graphics.transform);
		Add<Button>("GraphicsBackButton", graphics.m_CanvasGroup.transform).onClick.AddListener(graphics.OnBackPressed);

		PhotographyOverlay overlay = Add<PhotographyOverlay>("PhotographyOverlay", root);
		overlay.m_Overlay = Make("Overlay", overlay.transform, Vector3.zero);
		overlay.m_Overlay.SetActive(false);
		Add<Button>("TakePhotoButton", overlay.m_Overlay.transform).onClick.AddListener(overlay.OnTakePhotoPressed);

		// A trigger volume with a photography node, and the acts that scripts play.
		PhotographyNode node = Add<PhotographyNode>("PhotographyNode", root);
		node.transform.position = new Vector3(0f, 1.6f, 10f);
		GameObject volume = Make("PhotoVolume", root, new Vector3(0f, 0f, 10f));
		volume.layer = 2;
		BoxCollider box = volume.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// The trigger box is centred at (0, 0, 10) and 4 units on each side, so it spans x -2 to
		// 2, y -2 to 2 and z 8 to 12. The node at (0, 1.6, 10) lies inside it.
		box.size = new Vector3(4f, 4f, 4f);
		VolumeTrigger trigger = volume.AddComponent<VolumeTrigger>();
		// The flags are combined, so the volume reacts both on entering and on leaving; it has no
		// actions of its own.
		trigger.m_WhenToTrigger = TriggerTime.OnEnter | TriggerTime.OnExit;
		trigger.m_OnlyCallOnPlayer = true;
		trigger.m_PhotographyNode = node;
		trigger.m_ActionsToExecute = new Action_Base[0];
		// The Colosseum's Awake has not run yet, but its m_Acts list already exists from the field
		// initializer.
		Colosseum colosseum = managers.GetComponent<Colosseum>();
		// Each act is named after its state, for example "Escort". PlayAct("Escort") runs one
		// action that sets Player.PlayerState to Escort.
		foreach(NPCState state in new NPCState[] { NPCState.InCinematic, NPCState.Escort, NPCState.Prompt, NPCState.Free })
		{
			Action_SetPlayerState action = Add<Action_SetPlayerState>("Act" + state, root);
			action.m_State = state;
			colosseum.m_Acts.Add(new Colosseum.Act { m_Name = state.ToString(), m_Actions = new Action_Base[] { action } });
		}
		colosseum.m_Acts.Add(new Colosseum.Act { m_Name = "RockCancelled", m_Actions = new Action_Base[0] });

		// The companion.
		GameObject companion = Make("Companion", root, new Vector3(2f, 0f, 0f));
		Walktogether walk = companion.AddComponent<Walktogether>();
		walk.m_BeginWaitDistance = 6f;
		walk.m_EndWaitDistance = 3f;
		walk.m_ComfyDistance = 2f;
		walk.m_ClipCooldownMinMax = new Vector2(5f, 10f);
		walk.m_WalkingWith = playerObject;
		// Each holder gets two clips named after it, for example CatchUpClips1 and CatchUpClips2.
		walk.m_CatchUpClips = Clips(companion.transform, "CatchUpClips");
		walk.m_ComfyClips = Clips(companion.transform, "ComfyClips");
		walk.OnWait += () => Debug.Log("Companion waits");
		walk.OnGo += () => Debug.Log("Companion goes on");

		// The water: a 21 by 21 cell mesh, and a 20 by 20 cell plane on the Loading layer.
		GameObject water = Make("Water", root, new Vector3(0f, 0f, 20f));
		// The collider shares this one mesh instance with the filter.
		Mesh waterMesh = Grid(21, 10f);
		water.AddComponent<MeshFilter>().mesh = waterMesh;
		water.AddComponent<MeshCollider>().sharedMesh = waterMesh;
		water.AddComponent<WaterEffects>();
		GameObject plane = Make("WaterPlane", root, new Vector3(0f, 0f, 40f));
		plane.layer = LayerMask.NameToLayer("Loading");
		// Grid(20, 10f) gives 21 by 21 = 441 vertices half a unit apart.
		Mesh planeMesh = Grid(20, 10f);
		plane.AddComponent<MeshFilter>().mesh = planeMesh;
		plane.AddComponent<MeshCollider>().sharedMesh = planeMesh;
		plane.AddComponent<MeshRenderer>();
		WaterPlaneEffects planeEffects = plane.AddComponent<WaterPlaneEffects>();
		planeEffects.m_WaterForce = 1000;
		planeEffects.m_MaxWaveHeight = 100;
		planeEffects.m_Damp = 0.9f;
		Add<PhotoDevelop>("PhotoDevelop", root);

		// The splash: concept images behind a canvas group that fades in and out at start.
		SplashImage splashImage = Add<SplashImage>("SplashImage", root);
		splashImage.m_ImageName = new string[] { "Lake", "Forest", "Cliffs" };
		splashImage.m_ImageScale = new Vector2[] { new Vector2(2f, 1f), new Vector2(1.5f, 1f), new Vector2(1f, 1f) };
		splashImage.m_Renderer = new Renderer[] { Add<MeshRenderer>("SplashImage0", splashImage.transform), Add<MeshRenderer>("SplashImage1", splashImage.transform) };
		SplashScreen splash = Add<SplashScreen>("SplashScreen", root);
		// GameManager opens this splash when the scene starts and destroys it once it reports
		// finished.
		splash.m_CanvasGroup = Add<CanvasGroup>("SplashCanvas", splash.transform);

		// Polygons, the sprite depot and the scene helpers.
		ScreenFillingPolygon fill = Add<ScreenFillingPolygon>("ScreenFillingPolygon", root);
		// The polygon renders through the player camera created above.
		fill.m_RenderCamera = cam.GetComponent<Camera>();
		SpritesheetPolygon sheet = Add<SpritesheetPolygon>("SpritesheetPolygon", root);
		sheet.m_TotalRows = sheet.m_TotalCols = 4;
		sheet.m_Column = 1;
		sheet.m_DisabledColumn = sheet.m_DisabledRow = 3;
		sheet.m_IsEnabled = true;
		SpriteDepot depot = Add<SpriteDepot>("SpriteDepot", root);
		depot.m_HotspotSprites = new Dictionary<HotspotType, Sprite>();
		foreach(HotspotType type in System.Enum.GetValues(typeof(HotspotType)))
			depot.m_HotspotSprites[type] = new Sprite { name = type + "Hotspot", texture = (Texture2D)Resources.Load("Hotspots/" + type, typeof(Texture2D)) };
		SetAnimSpeed animSpeed = Add<SetAnimSpeed>("Reeds", root);
		animSpeed.m_AnimationSpeedMin = 0.5f;
		animSpeed.m_AnimationSpeedMax = 1.5f;
		// The Animation sits on the same object as SetAnimSpeed and holds two clips, Sway and
		// Bend.
		Animation reeds = animSpeed.gameObject.AddComponent<Animation>();
		reeds.AddClip(new AnimationClip(), "Sway");
		reeds.AddClip(new AnimationClip(), "Bend");
		Canvas worldCanvas = Add<Canvas>("WorldCanvas", root);
		worldCanvas.renderMode = RenderMode.ScreenSpaceCamera;
		worldCanvas.gameObject.AddComponent<SetCanvasCamera>();
		Add<MeshRenderer>("Glow", root).gameObject.AddComponent<SetRenderQueue>();
		SimpleTint tint = Add<MeshRenderer>("Tinted", root).gameObject.AddComponent<SimpleTint>();
		tint.m_TintColor = new Color(0.4f, 0.6f, 1f, 1f);
		// The debug text is a sibling at the scene root rather than a child of ScreenDebugText.
		Add<ScreenDebugText>("ScreenDebugText", root).m_TextObject = Add<Text>("DebugText", root);
		Add<ShowRotationGizmo>("RotationGizmo", root);
		Add<ShowColliderAlways>("ColliderAlways", root);

		// The intro movie, after the HUD whose escape input it clears until the movie ends.
		StreamMovieAsset movie = Add<StreamMovieAsset>("IntroMovie", root);
		movie.m_FileName = "Intro.mp4";
		movie.OnMovieEnded += () => hud.m_GetEscapeInput = true;
		// Activation runs the Awake of every active object in the scene now. Start methods, and
		// with them OnSceneStart, wait for the first frame.
		scene.SetActive(true);
		// Because this comes after activation, it runs after every Awake but before any Start.
		Player.SetTargetDistances(2f, 25f);
	}

	static CanvasGroup Screen_(Transform parent)
	{
		CanvasGroup group = Add<CanvasGroup>("Canvas", parent);
		// The canvas starts inactive; BaseUI's open path activates and shows it, and its close
		// path hides and deactivates it again.
		group.gameObject.SetActive(false);
		return group;
	}

	static AudioClipHolder Clips(Transform parent, string name)
	{
		AudioClipHolder holder = Add<AudioClipHolder>(name, parent);
		// GetRandomAudioClip picks index 0 or 1 from these two clips.
		holder.m_Clips = new AudioClip[] { new AudioClip { name = name + "1" }, new AudioClip { name = name + "2" } };
		return holder;
	}
}
