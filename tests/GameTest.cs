using System;
using System.IO;
using System.Linq;
using GlobalInfo;
using UnityEngine;
using Xunit;

/// <summary>Each test starts the example as the program does: a fresh engine at scene 0.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter log = new StringWriter();

	protected GameTest()
	{
		EngineHost.Reset();
		EngineHost.output = log;
		foreach (var f in typeof(MainGameInfo).GetFields()) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		typeof(MainGameInfo).TypeInitializer.Invoke(null, null);
		PluginInterface.UnityAdsInstance.videoLoaded = PluginInterface.UnityAdsInstance.videoFinished = false;
		Scenes.Register();
		EngineHost.LoadScene(0);
		EngineHost.Frame();
	}

	// A script's exception is logged as an error by the engine stand-in; none may happen.
	public void Dispose() => Assert.Empty(EngineHost.errors);

	protected static void Do(params string[] commands) { foreach (var c in commands) Commands.Execute(c); }

	/// <summary>Opens a mission (0-based) from level select, with every mission unlocked.</summary>
	protected static void Play(int mission, bool skipBriefing = true)
	{
		PlayerPrefs.SetInt("MaxLevels", 14);
		Do("load 1", "click LevelSelect OnMissionButtonPressed " + (mission + 1), "wait 0.5");
		if (skipBriefing) Do("click GameManager OnSkip");
	}

	protected static void Shoot() => Do("click GameManager OnShotButtonPressed");

	/// <summary>A shot straight up: it hits nothing, and wakes the enemies.</summary>
	protected static void ShootInTheAir()
	{
		Scenes.sniper.transform.rotation = Quaternion.Euler(-90, 0, 0);
		Shoot();
	}
	protected static GameObject UI(string name) => Scenes.ui.Cast<Transform>().Single(t => t.name == name).gameObject;
	protected static AIBehaviour Enemy(AIType type) => Scenes.enemies.First(e => e && e.gameObject.activeInHierarchy && e.currentAIType == type);

	protected static void AimAt(Component target)
	{
		var player = Scenes.sniper.transform;
		player.rotation = Quaternion.LookRotation(target.transform.position - player.position);
	}

	/// <summary>Runs frames until the condition holds, for at most that long.</summary>
	protected static bool Until(Func<bool> condition, float seconds)
	{
		for (int i = (int)(seconds / EngineHost.step); i > 0 && !condition(); i--) EngineHost.Frame();
		return condition();
	}

	protected int Count(string text) => log.ToString().Split('\n').Count(l => l.Contains(text));
}
