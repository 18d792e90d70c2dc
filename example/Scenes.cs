// The engine's part of the game: scenes 0-3 built in code, with blank placeholders for art, and
// every public field the scripts read wired as the editor would have done it.
using System.Collections.Generic;
using System.Linq;
using GlobalInfo;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Builds scenes 0 to 3 from code, keyed by index, and keeps references to the objects that show
/// reads.
/// </summary>
public static class Scenes
{
	// What the current scene holds that `show` and the tests look at.
	public static GameManager gameManager;
	public static SniperBehaviour sniper;
	public static LevelSelectController levelSelect;
	/// <summary>
	/// Filled by Enemy and cleared only when BuildGame starts, so after another scene loads it
	/// still holds the last game's enemies.
	/// </summary>
	public static readonly List<AIBehaviour> enemies = new List<AIBehaviour>();
	public static readonly List<GameObject> watched = new List<GameObject>();
	public static Transform ui;

	/// <summary>
	/// One 64x64 texture is shared as every enemy's remarkTextures.
	/// </summary>
	static readonly Texture2D marker = new Texture2D(64, 64);
	static readonly AudioClip shot = new AudioClip { name = "shot" };

	public static void Register()
	{
		EngineHost.RegisterScene(0, BuildMainMenu);
		EngineHost.RegisterScene(1, BuildLevelSelect);
		EngineHost.RegisterScene(2, () => Obj("Loading").AddComponent<LoadinBehaviour>());
		EngineHost.RegisterScene(3, BuildGame);
	}

	/// <summary>
	/// Parent, then world position, then active state; by default the object is an active root at
	/// the origin.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, bool active = true, Vector3 position = default)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = position;
		go.SetActive(active);
		return go;
	}

	static void BuildMainMenu()
	{
		Obj("Ad").AddComponent<Ad>();
		Obj("MobilecoreExample").AddComponent<MobilecoreExample>();
	}

	static void BuildLevelSelect()
	{
		var go = Obj("LevelSelect");
		// Fifteen stars start hidden and fifteen locks visible, each with a white Image, so show
		// reports every lock as "lock" until a script changes it.
		levelSelect = go.AddComponent<LevelSelectController>();
		levelSelect.buttonAudioSource = go.AddComponent<AudioSource>();
		levelSelect.buttonClip = new AudioClip { name = "button" };
		levelSelect.stars = new GameObject[15];
		levelSelect.unlock_Images = new GameObject[15];
		for (int i = 0; i < 15; i++)
		{
			levelSelect.stars[i] = Obj("Star" + (i + 1), go.transform, false);
			levelSelect.unlock_Images[i] = Obj("Lock" + (i + 1), go.transform);
			levelSelect.unlock_Images[i].AddComponent<Image>();
		}
	}

	/// <summary>
	/// Mission areas sit 200 units apart along x at height 1; the index is zero-based, so Base(2)
	/// is (400, 1, 0).
	/// </summary>
	static Vector3 Base(int mission) => new Vector3(mission * 200, 1, 0);

	static void BuildGame()
	{
		// The lists are static and outlive a scene load, so they are emptied before the new game
		// fills them.
		enemies.Clear();
		watched.Clear();
		var player = Obj("Player");
		// Camera.main looks for an enabled camera tagged MainCamera, so this tag makes the
		// player's camera the main one.
		player.tag = "MainCamera";
		var camera = player.AddComponent<Camera>();
		sniper = player.AddComponent<SniperBehaviour>();
		sniper.sniperCamera = camera;

		var go = Obj("GameManager");
		var gm = gameManager = go.AddComponent<GameManager>();
		gm.sniperAudioSource = go.AddComponent<AudioSource>();
		gm.mainPlayer = player.transform;
		gm.main = camera;
		gm.touchInterpolation = 5;
		gm.adObject = Obj("AdObject");
		gm.actionCamera = Obj("ActionCamera", null, false);
		gm.briefingCam = Obj("BriefingCamera");
		gm.myTouchController = Obj("TouchController").AddComponent<TouchController>();
		gm.levelFail = new AudioClip { name = "levelFail" };
		gm.levelClear = new AudioClip { name = "levelClear" };
		gm.level1_Env = Obj("Level1Env");
		gm.level2_Env = Obj("Level2Env", null, false);
		gm.level5_Env = Obj("Level5Env", null, false);

		ui = Obj("UI").transform;
		var hud = gm.mainUIPanel = Obj("MainUIPanel", ui);
		gm.bulletNumber = Obj("BulletNumber", hud.transform).AddComponent<UILabel>();
		gm.enemyNumber = Obj("EnemyNumber", hud.transform).AddComponent<UILabel>();
		gm.gameTime = Obj("GameTime", hud.transform).AddComponent<UILabel>();
		gm.healthSlider = Obj("HealthSlider", hud.transform).AddComponent<UISlider>();
		gm.fillAmount = Obj("TimeFill", hud.transform).AddComponent<UISprite>();
		gm.backgroundPanel = Panel("BackgroundPanel");
		gm.pausePanel = Panel("PausePanel");
		gm.clearPanel = Panel("ClearPanel");
		gm.failPanel = Panel("FailPanel");
		gm.comingSoonPanel = Panel("ComingSoonPanel");
		gm.blackPanel = Obj("BlackPanel", ui, false);
		gm.buyPanel = Obj("BuyPanel", ui, false);
		gm.noAds = Obj("NoAdsPanel", ui, false);
		gm.levelClearLabel = Obj("LevelClearLabel", ui, false);
		gm.levelFailLabel = Obj("LevelFailLabel", ui, false);
		gm.TimeUpLabel = Obj("TimeUpLabel", ui, false);
		gm.outOfAmmoLabel = Obj("OutOfAmmoLabel", ui, false);
		gm.pinchLabel = Obj("PinchLabel", ui, false);

		// Each array has one slot per mission: index i belongs to mission i + 1.
		gm.initPos = new Transform[15];
		gm.cameraBezier = new GameObject[15];
		gm.missionBriefingPanels = new GameObject[15];
		gm.briefSounds = new AudioSource[15];
		gm.levelMemebers = new GameObject[15];
		for (int i = 0; i < 15; i++)
		{
			// Start points are active roots at each mission's base, e.g. StartPoint3 at (400, 1,
			// 0).
			gm.initPos[i] = Obj("StartPoint" + (i + 1), null, true, Base(i)).transform;
			gm.cameraBezier[i] = Obj("BezierCamera" + (i + 1), null, false);
			gm.missionBriefingPanels[i] = Obj("BriefingPanel" + (i + 1), ui, false);
			gm.briefSounds[i] = Obj("BriefVoice" + (i + 1)).AddComponent<AudioSource>();
		}
		gm.levelMemebers[0] = Targets();
		// Mission groups carry 1-based mission numbers while their enemies use zero-based bases:
		// levelMemebers[1] is Mission2 with currentMission 2, placed around (200, 1, 0).
		for (int i = 1; i < 15; i++) gm.levelMemebers[i] = Group("Mission" + (i + 1), i + 1);
		// Both second-phase groups are watched so show reports whether they were switched on.
		gm.level3_SecondPhase = Group("Mission3Phase2", 3);
		gm.level4_SecondPhase = Group("Mission4Phase2", 4);
		watched.Add(gm.level3_SecondPhase);
		watched.Add(gm.level4_SecondPhase);
		Missions(gm);
	}

	static GameObject Panel(string name)
	{
		// Panels start hidden, and their TweenAlpha value starts at 0.
		var panel = Obj(name, ui, false);
		panel.AddComponent<TweenAlpha>();
		return panel;
	}

	static GameObject Group(string name, int aiMission)
	{
		// Every group starts inactive, its AIManager holding the given mission number.
		var group = Obj(name, null, false);
		group.AddComponent<AIManager>().currentMission = aiMission;
		return group;
	}

	/// <summary>Mission 1's four targets in a row ahead of the start, each lying down.</summary>
	static GameObject Targets()
	{
		var group = Obj("Mission1", null, false);
		for (int n = 0; n < 4; n++)
		{
			// The four targets stand at z 20, 30, 40 and 50 from mission 1's start.
			var position = Base(0) + new Vector3(0, 0, 20 + 10 * n);
			var target = Obj("Target" + (n + 1), group.transform, true, position).AddComponent<TargetBehaviour>();
			var board = Obj("Board" + (n + 1), target.transform, true, position);
			var box = board.AddComponent<BoxCollider>();
			box.size = new Vector3(2, 3, 0.5f);
			// A disabled box is skipped by Physics.Raycast, so shots pass through a board until
			// something enables its collider.
			box.enabled = false;
			target.target = board.transform;
			target.arrow = Obj("Arrow" + (n + 1), target.transform, false, position).transform;
			watched.Add(target.arrow.gameObject);
		}
		return group;
	}

	/// <summary>
	/// Types not listed keep the shot_Range that AIBehaviour itself gives them.
	/// </summary>
	static readonly Dictionary<AIType, float> shotRanges = new Dictionary<AIType, float>
	{
		{ AIType.TerrorSitCover, 8 }, { AIType.TerrorStandCover, 8 }, { AIType.TerrorStand, 6 },
		{ AIType.Sniper, 6 }, { AIType.MarineGuarder, 7 }, { AIType.Butcher, 6 },
	};

	/// <summary>An enemy at (x, z) from the mission's start; with points it gets a nav agent.</summary>
	static AIBehaviour Enemy(GameObject group, int mission, AIType type, float x, float z, params Vector3[] points)
	{
		// The number counts every enemy built so far in the scene, so names are unique: a Butcher
		// built after two others is "Butcher_3".
		var go = Obj(type + "_" + (enemies.Count + 1), group.transform, true, Base(mission) + new Vector3(x, 0, z));
		var ai = go.AddComponent<AIBehaviour>();
		go.AddComponent<Animator>();
		go.AddComponent<AudioSource>();
		go.AddComponent<CharacterController>();
		go.AddComponent<AnimationBehaviour>();
		if (type == AIType.Crawler) go.AddComponent<Animation>();
		// Only an enemy given route points gets a NavMeshAgent.
		if (points.Length > 0) go.AddComponent<NavMeshAgent>();
		ai.currentAIType = type;
		// sniper must already exist, which holds because BuildGame creates the player before
		// Missions runs.
		ai.mainPlayer = sniper.transform;
		ai.shotFlame = Obj("ShotFlame", go.transform, false, go.transform.position);
		ai.remarkTextures = marker;
		ai.shotClip = shot;
		ai.guiFlag = true;
		if (shotRanges.TryGetValue(type, out var range)) ai.shot_Range = range;
		ai.targetPoint = new Transform[points.Length];
		for (int i = 0; i < points.Length; i++)
			ai.targetPoint[i] = Obj(go.name + "_Point" + (i + 1), group.transform, true, Base(mission) + points[i]).transform;
		enemies.Add(ai);
		return ai;
	}

	static Vector3 P(float x, float z) => new Vector3(x, 0, z);

	/// <summary>Enemies standing one behind the other on the line of fire, from 20 units on.</summary>
	static void Row(GameObject group, int mission, params AIType[] types)
	{
		// Enemies stand at x 0 and z 20, 26, 32 and so on, 6 units apart.
		for (int n = 0; n < types.Length; n++) Enemy(group, mission, types[n], 0, 20 + 6 * n);
	}

	static GameObject Trigger(string name, GameObject group, int mission, float x, float z)
	{
		// A 3x3x3 trigger box; Physics.CheckTriggers sends OnTriggerEnter when another live
		// collider starts to overlap it.
		var trigger = Obj(name, group.transform, true, Base(mission) + P(x, z));
		var box = trigger.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(3, 3, 3);
		trigger.AddComponent<CheckBombTrigger>();
		watched.Add(trigger);
		return trigger;
	}

	static void Missions(GameManager gm)
	{
		var m = gm.levelMemebers;
		// Mission 2: a bomb guard walks over the bomb, picks it up further on and runs away.
		Row(m[1], 1, AIType.TerrorSitCover, AIType.RoadHunter, AIType.TerrorFighter);
		var walker = Enemy(m[1], 1, AIType.TerrorStand, 0, 38);
		var walk = walker.gameObject.AddComponent<hoMove>();
		// The walker goes from z 38 to WalkEnd at z 44 and back, round and round.
		walk.waypoints = new[] { Obj("WalkEnd", m[1].transform, true, Base(1) + P(0, 44)).transform, Obj("WalkStart", m[1].transform, true, Base(1) + P(0, 38)).transform };
		// The guard's route from z 50 toward z 90 passes the bomb trigger at z 80.
		var guard = Enemy(m[1], 1, AIType.BombBodyGuarder, 0, 50, P(0, 90), P(0, 600));
		guard.tag = "AIPlayer";
		guard.originBomb = Trigger("Bomb", m[1], 1, 0, 80);
		guard.finalBomb = Obj("CarriedBomb", guard.transform, false, guard.transform.position);
		watched.Add(guard.finalBomb);

		// Mission 3: a marine walks into the marine point; a guard marine watches; a second phase.
		Row(m[2], 2, AIType.TerrorStandCover, AIType.TerrorSitCover, AIType.Butcher);
		// The patrol's first leg, from (15, 40) to (15, 80), crosses the MarinePoint trigger at
		// (15, 60).
		Enemy(m[2], 2, AIType.MarinePatrol, 15, 40, P(15, 80), P(15, 300), P(40, 400)).tag = "AIPlayer";
		Enemy(m[2], 2, AIType.MarineGuarder, -15, 40);
		Trigger("MarinePoint", m[2], 2, 15, 60);
		Row(gm.level3_SecondPhase, 2, AIType.RoadHunter, AIType.TerrorStand, AIType.TerrorFighter, AIType.TerrorSitCover, AIType.Crawler);

		Row(m[3], 3, AIType.TerrorSitCover, AIType.RoadHunter, AIType.TerrorStand, AIType.TerrorStandCover);
		Row(gm.level4_SecondPhase, 3, AIType.Butcher, AIType.TerrorFighter, AIType.Crawler, AIType.TerrorSitCover);

		Row(m[4], 4, AIType.Crawler);
		Enemy(m[4], 4, AIType.Sniper, -20, 60);

		// Mission 6: one that hides and moves on, a runner, and the truck.
		Enemy(m[5], 5, AIType.TerrorHidden, 0, 14, P(0, 60), P(0, 120));
		Row(m[5], 5, AIType.TerrorFighter, AIType.TerrorSitCover, AIType.RoadHunter, AIType.TerrorStand, AIType.TerrorStandCover);
		Enemy(m[5], 5, AIType.TerrorRunner, 0, 55, P(0, 500));
		Truck(m[5], 5);

		Row(m[6], 6, AIType.TerrorStand, AIType.TerrorStand, AIType.RoadHunter, AIType.TerrorSitCover, AIType.TerrorFighter, AIType.Butcher);

		Row(m[7], 7, AIType.TerrorFighter, AIType.TerrorSitCover, AIType.RoadHunter, AIType.Crawler, AIType.TerrorStandCover);
		Enemy(m[7], 7, AIType.BombCarrier, 0, 50, P(0, 400));
		Enemy(m[7], 7, AIType.Peasant, -12, 30);

		var kinds = new[] { AIType.TerrorFighter, AIType.TerrorSitCover, AIType.RoadHunter, AIType.TerrorStand, AIType.TerrorStandCover, AIType.Butcher, AIType.Crawler };
		int[] rows = { 7, 5, 7, 6, 7, 7, 7 };
		// Missions 9 to 15 take the first rows[i - 8] kinds in order; i = 9 gives 5, TerrorFighter
		// through TerrorStandCover.
		for (int i = 8; i < 15; i++) Row(m[i], i, kinds[..rows[i - 8]]);
		// Mission 14 also gets one more fighter at z 70.
		Enemy(m[13], 13, AIType.TerrorFighter, 0, 70);
	}

	static void Truck(GameObject group, int mission)
	{
		var truck = Obj("Truck", group.transform, true, Base(mission) + P(30, 10));
		truck.AddComponent<NavMeshAgent>();
		truck.AddComponent<AudioSource>();
		var drive = truck.AddComponent<MilitaryVehicleBehaviour>();
		drive.rotSpd = 5;
		drive.wheels = new Transform[4];
		// The four wheels start at the truck's own position as its children.
		for (int i = 0; i < 4; i++) drive.wheels[i] = Obj("Wheel" + (i + 1), truck.transform, true, truck.transform.position).transform;
		// The three route points and the target are placed from the mission's base, as siblings of
		// the truck in its group.
		drive.waypoints = new[] { P(30, 40), P(60, 60), P(60, 100) }.Select((p, i) => Obj("TruckPoint" + (i + 1), group.transform, true, Base(mission) + p).transform).ToArray();
		drive.target = Obj("TruckTarget", group.transform, true, Base(mission) + P(100, 160)).transform;
		watched.Add(truck);
	}
}
