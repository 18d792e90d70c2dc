// The example: loads scene 0, then reads commands from standard input, one a line, and does what
// the engine and the player would: loads scenes, runs frames, presses buttons and keys, drags.
using System;
using System.Globalization;
using System.Linq;
using GlobalInfo;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Registers the scene builders, applies any MaxLevels=N arguments to saved progress, makes one
	/// rewarded video ready, then loads scene 0 and calls EngineHost.Frame once so that scene's
	/// objects run before the first command is read.
	/// </summary>
	public static void Main(string[] args)
	{
		// The builders have to be registered before LoadScene(0) asks for scene 0.
		Scenes.Register();
		// Saved progress on the device, as PlayerPrefs would hold it: MaxLevels=N unlocks N + 1 missions.
		foreach (var arg in args.Where(a => a.StartsWith("MaxLevels=")))
			PlayerPrefs.SetInt("MaxLevels", int.Parse(arg.Substring(10)));
		// The ad network has one rewarded video loaded; once shown, there is none.
		PluginInterface.UnityAdsInstance.videoLoaded = true;
		EngineHost.LoadScene(0);
		EngineHost.Frame();
		string line;
		// The loop ends only at end of input, when ReadLine returns null; each line is handed to
		// Commands.Execute in turn.
		while ((line = Console.ReadLine()) != null)
		{
			// With input from a file or pipe, each non-blank command is echoed as "> command", so
			// the transcript shows commands next to their output; typed input is already on
			// screen.
			if (Console.IsInputRedirected && line.Trim().Length > 0) Console.WriteLine("> " + line);
			Commands.Execute(line);
		}
	}
}

public static class Commands
{
	static void Say(string text) => EngineHost.output.WriteLine(text);
	/// <summary>
	/// Invariant culture makes "0.5" parse the same on any locale.
	/// </summary>
	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	/// <summary>
	/// Everything from '#' on is dropped and the rest is split on spaces with empty entries
	/// removed, so "wait  0.5 # settle" gives the words wait and 0.5; a blank or comment-only line
	/// does nothing.
	/// </summary>
	public static void Execute(string line)
	{
		int hash = line.IndexOf('#');
		var words = (hash >= 0 ? line.Substring(0, hash) : line).Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		// A missing argument (words[1] past the end), an unparsable number or an out-of-range int
		// yields one "Bad arguments" line and the loop goes on; any other exception is not caught
		// here.
		try
		{
			switch (words[0])
			{
				case "load":
					// The scene index goes to Application.LoadLevel, and a frame follows so the
					// new scene's objects run once.
					Application.LoadLevel(int.Parse(words[1]));
					EngineHost.Frame();
					break;
				case "wait":
					EngineHost.Run(Number(words[1]));
					break;
				case "click":
					var target = GameObject.Find(words[1]);
					if (!target) { Say("No active object named " + words[1]); break; }
					// The optional fourth word is the message's string argument, else null;
					// RequireReceiver makes Unity report an error when no component handles the
					// message.
					target.SendMessage(words[2], words.Length > 3 ? words[3] : null, SendMessageOptions.RequireReceiver);
					EngineHost.Frame();
					break;
				case "key":
					// TryParse also accepts numbers, so "999" parses to an undefined KeyCode;
					// IsDefined turns that into "Unknown key 999".
					if (!Enum.TryParse<KeyCode>(words[1], out var key) || !Enum.IsDefined(key)) { Say("Unknown key " + words[1]); break; }
					Input.PressKey(key);
					EngineHost.Frame();
					break;
				case "drag":
					// drag only sets the two axes and runs no frame; a later wait, click or key
					// runs the frames that read them.
					Input.SetAxis("Mouse X", Number(words[1]));
					Input.SetAxis("Mouse Y", Number(words[2]));
					break;
				case "show":
					Show();
					break;
				default:
					Say("Unknown command " + words[0]);
					break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
		{
			Say("Bad arguments: " + line.Trim());
		}
	}

	/// <summary>
	/// Animator bool names printed for each enemy; only those that are true appear, and an unset
	/// name reads false.
	/// </summary>
	static readonly string[] flags = { "IsAim", "IsFire", "IsHiL", "IsLoL", "IsStand", "IsRun", "IsRunFromWalk", "IsForwardRun", "SitFlag", "IsPickup", "IsTriggered", "IsDead", "ReloadTrigger" };

	static void Show()
	{
		Say("Scene " + Application.loadedLevel + ", frame " + EngineHost.frameCount + ", timeScale " + Time.timeScale + ", saved MaxLevels " + PlayerPrefs.GetInt("MaxLevels"));
		// Lists every public static field of MainGameInfo by reflection, name=value.
		Say("MainGameInfo: " + string.Join(", ", typeof(MainGameInfo).GetFields().Select(f => f.Name + "=" + f.GetValue(null))));
		if (Application.loadedLevel == 1 && Scenes.levelSelect)
		{
			var s = Scenes.levelSelect;
			Say("Stars: " + string.Join(" ", s.stars.Select((o, i) => o.activeSelf ? (i + 1).ToString() : "-")));
			// A hidden lock image means "open"; a visible one whose red channel is below 1 is
			// "grey"; any other is "lock".
			Say("Locks: " + string.Join(" ", s.unlock_Images.Select((o, i) => !o.activeSelf ? "open"
				: o.GetComponent<UnityEngine.UI.Image>().color.r < 1 ? "grey" : "lock")));
		}
		// The HUD, player, enemy and object lines apply only to scene 3 with a live GameManager.
		if (Application.loadedLevel != 3 || !Scenes.gameManager) return;
		var gm = Scenes.gameManager;
		Say("HUD: bullets " + gm.bulletNumber.text + ", enemies " + gm.enemyNumber.text + ", time " + gm.gameTime.text
			+ ", health " + gm.healthSlider.value.ToString("F2") + ", time fill " + gm.fillAmount.fillAmount.ToString("F2"));
		// Only active direct children of the UI root are listed; a panel with a TweenAlpha also
		// shows its current alpha.
		Say("Active UI: " + string.Join(", ", Scenes.ui.Cast<Transform>().Where(t => t.gameObject.activeSelf)
			.Select(t => t.name + (t.GetComponent<TweenAlpha>() is TweenAlpha a ? " (alpha " + a.value.ToString("F2") + ")" : ""))));
		var player = Scenes.sniper.transform;
		var f = player.forward;
		// Yaw is atan2(x, z) of the forward vector, so (0,0,1) gives 0 and (1,0,0) gives 90; pitch
		// is -asin(y), so forward (0, -0.5, 0.866) gives 30.0, looking down.
		Say("Player at " + player.position + ", yaw " + (Math.Atan2(f.x, f.z) * Mathf.Rad2Deg).ToString("F1") + ", pitch "
			+ (-Math.Asin(f.y) * Mathf.Rad2Deg).ToString("F1") + ", fov " + Scenes.sniper.sniperCamera.fieldOfView);
		// The list can hold destroyed enemies; Unity's bool test on e drops them, along with
		// inactive ones.
		var left = Scenes.enemies.Where(e => e && e.gameObject.activeInHierarchy).ToList();
		Say("Enemies left: " + left.Count);
		foreach (var e in left)
		{
			var animator = e.GetComponent<Animator>();
			Say("  " + e.name + " " + e.currentAIType + " at " + e.transform.position + " health " + e.health
				+ (e.shotFlame.activeSelf ? ", flash" : "") + ", " + string.Join(" ", flags.Where(animator.GetBool)));
		}
		// A watched object is listed when it is itself a root or its root is active; inactive ones
		// read "hidden".
		Say("Objects: " + string.Join(", ", Scenes.watched.Where(o => o && (o.transform.root == o.transform || o.transform.root.gameObject.activeSelf)).Select(o => o.name + (o.activeInHierarchy ? " at " + o.transform.position : " hidden"))));
		// Counts the draws GUI.draws holds and gives the first one's rectangle.
		Say("GUI draws: " + GUI.draws.Count + (GUI.draws.Count > 0 ? ", first at " + GUI.draws[0].position : ""));
	}
}
