/*
 * Plays levels through the GameTest helpers and checks enemy behaviour from outside: animator
 * flags, NavMeshAgent speeds and destinations, positions, whether objects are alive or active, GUI
 * marker draws and the MainGameInfo counters. Each test starts a level with Play, fetches enemies
 * by AIType, then alternates shots and waits, or polls a condition with Until, before asserting.
 * MainGameInfo and the engine are static, so each check reads what the earlier steps of the same
 * test left behind.
 */
using System.Linq;
using GlobalInfo;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests : GameTest
{
	class Probe : MonoBehaviour
	{
		public int sightings;
		/// <summary>
		/// Message delivery finds non-public methods too, so this private receiver counts each
		/// EnemyInSight sent to its object.
		/// </summary>
		void EnemyInSight() => sightings++;
	}

	[Fact]
	public void EnemiesWakeOnTheFirstShotAndTheirFireLowersHealth()
	{
		Play(1);
		var stand = Enemy(AIType.TerrorStand);
		var hunter = Enemy(AIType.RoadHunter);
		Do("wait 1");
		// Checked after a wait with no shot, so the flag seen set later comes from the shot, not
		// from time alone.
		Assert.False(stand.GetComponent<Animator>().GetBool("IsStopRU"));
		Shoot();
		Do("wait 2.6");
		Assert.True(stand.GetComponent<Animator>().GetBool("IsStopRU"));
		var stopped = stand.transform.position;
		Do("wait 6");
		// Vector3 equality accepts positions within about 1e-5 of each other, so the enemy must
		// have stayed put after stopping.
		Assert.Equal(stopped, stand.transform.position);
		Assert.True(hunter.shotFlame.activeSelf || hunter.GetComponent<AudioSource>().enabled);
		Assert.InRange(MainGameInfo.health, 0, 95);
	}

	[Fact]
	public void EachTypeRunsItsCycle()
	{
		Play(5);
		var hidden = Enemy(AIType.TerrorHidden);
		var runner = Enemy(AIType.TerrorRunner);
		ShootInTheAir();
		Assert.True(Until(() => hidden.GetComponent<Animator>().GetBool("SitFlag"), 8));
		Assert.Equal(0f, hidden.GetComponent<NavMeshAgent>().speed);
		Assert.True(runner.GetComponent<Animator>().GetBool("IsRun"));
		Assert.True(Until(() => hidden.transform.position.z > 70, 8));

		Play(2);
		var butcher = Enemy(AIType.Butcher).GetComponent<Animator>();
		var guarder = Enemy(AIType.MarineGuarder);
		Assert.True(Until(() => butcher.GetBool("IsHiL") && guarder.shotFlame.activeSelf, 7));
		Assert.True(Until(() => butcher.GetBool("IsLoL") && !butcher.GetBool("IsHiL"), 7));

		Play(4);
		var sniper = Enemy(AIType.Sniper);
		Assert.True(Until(() => !sniper.shotFlame.activeSelf, 7));
		Assert.True(Until(() => sniper.shotFlame.activeSelf, 7));
		var crawler = Enemy(AIType.Crawler);
		Shoot();
		Assert.True(crawler.GetComponent<Animation>().isPlaying);
	}

	[Fact]
	public void AHitOfExactlyTheHealthLeavesTheEnemyAlive()
	{
		Play(4);
		var crawler = Enemy(AIType.Crawler);
		// Health equal to one shot's damage: the first hit must not kill and the second must; the
		// destroyed crawler then tests false through the implicit bool.
		crawler.health = Scenes.sniper.damage;
		Shoot();
		Do("wait 2");
		Assert.True(crawler);
		Assert.Equal(0, MainGameInfo.killedNumber);
		Shoot();
		Assert.Equal(1, MainGameInfo.killedNumber);
		Assert.False(crawler.GetComponent<CharacterController>().enabled);
		Assert.True(crawler.GetComponent<Animator>().GetBool("IsDead"));
		Do("wait 1.6");
		Assert.False(crawler);
	}

	[Fact]
	public void APeasantsDeathIsNotCountedAndBlocksFurtherShots()
	{
		Play(7);
		AimAt(Enemy(AIType.Peasant));
		Shoot();
		Assert.Equal(0, MainGameInfo.killedNumber);
		Assert.True(MainGameInfo.enemyReachedTarget);
		Shoot();
		Assert.Equal(10, MainGameInfo.currentBulletCount);

		Play(2);
		AimAt(Enemy(AIType.MarineGuarder));
		Shoot();
		Assert.Equal(1, MainGameInfo.killedNumber);
		Shoot();
		Assert.Equal(11, MainGameInfo.currentBulletCount);
	}

	[Fact]
	public void TheBombGuardDropsItsBombAndCarriersAndRunnersReachingTheirPointBlockShots()
	{
		Play(1);
		var guard = Enemy(AIType.BombBodyGuarder);
		for (int i = 0; i < 5; i++) Shoot();
		Assert.Equal(5, MainGameInfo.killedNumber);
		Assert.True(guard.finalBomb.activeSelf);
		Assert.Null(guard.finalBomb.transform.parent);
		Assert.False(guard.originBomb.activeSelf);

		Play(7);
		var carrier = Enemy(AIType.BombCarrier);
		ShootInTheAir();
		Assert.False(MainGameInfo.enemyReachedTarget);
		Assert.True(Until(() => MainGameInfo.enemyReachedTarget, 40));
		Assert.True(carrier && carrier.transform.position.z > 390);
	}

	[Fact]
	public void TargetsStandInTurnCountAHitAndLieDownUnhit()
	{
		Play(0);
		var arrows = Scenes.watched.Take(4).ToArray();
		// Timeline: target 0 is still down after wait 2 and rises soon after; the hit counts and
		// lays it down within 0.02; target 1 stands 10.1 later, lies down unhit 10 later as target
		// 2 rises, and target 3 is down again 20.1 later, so the last shot hits nothing.
		Do("wait 2");
		Assert.False(arrows[0].activeSelf);
		Assert.True(Until(() => arrows[0].activeSelf, 1));
		Shoot();
		Assert.Equal(1, MainGameInfo.killedNumber);
		Do("wait 0.02");
		Assert.False(arrows[0].activeSelf);
		Do("wait 10.1");
		Assert.True(arrows[1].activeSelf);
		Do("wait 10");
		Assert.False(arrows[1].activeSelf);
		Assert.True(arrows[2].activeSelf);
		Do("wait 20.1");
		Assert.False(arrows[3].activeSelf);
		Shoot();
		Assert.Equal(1, MainGameInfo.killedNumber);
	}

	[Fact]
	public void TheGuardTakesTheBombAndTheMarineAlertsItsGroup()
	{
		Play(1, skipBriefing: false);
		var bomb = GameObject.Find("Bomb");
		var guard = Enemy(AIType.BombBodyGuarder);
		// The guard takes the scene's Bomb, which turns inactive; its own final bomb shows only
		// after the further 1.02 wait.
		Assert.True(Until(() => !bomb.activeSelf, 10));
		Assert.False(guard.finalBomb.activeSelf);
		Do("wait 1.02");
		Assert.True(guard.finalBomb.activeSelf);

		Play(2);
		// Transform enumerates its children, so the group is the direct children of
		// levelMemebers[2], each given a Probe.
		var group = Scenes.gameManager.levelMemebers[2].transform.Cast<Transform>().ToList();
		var probes = group.Select(t => t.gameObject.AddComponent<Probe>()).ToList();
		var marine = Enemy(AIType.MarinePatrol);
		Assert.True(Until(() => probes[0].sightings > 0, 10));
		Assert.All(probes, p => Assert.Equal(1, p.sightings));
		Do("wait 0.02");
		Assert.Equal(20f, marine.GetComponent<NavMeshAgent>().speed);
	}

	[Fact]
	public void TheTruckDrivesItsWaypointsThenItsTargetAndStopsWhilePaused()
	{
		Play(5, skipBriefing: false);
		var drive = GameObject.Find("Truck").GetComponent<MilitaryVehicleBehaviour>();
		var agent = drive.GetComponent<NavMeshAgent>();
		var start = drive.transform.position;
		Do("wait 1");
		Assert.Equal(start, drive.transform.position);
		Do("click GameManager OnSkip", "wait 0.5");
		Assert.NotEqual(start, drive.transform.position);
		Assert.NotEqual(Vector3.forward, drive.wheels[0].forward);
		Assert.True(Until(() => agent.destination == drive.waypoints[2].position, 5));
		Do("wait 3");
		Assert.Equal(drive.waypoints[2].position, agent.destination);
		Assert.True(Until(() => agent.destination == drive.target.position, 4));
		Do("key Escape");
		Assert.Equal(0f, agent.speed);
	}

	[Fact]
	public void AClearCancelsTheTrucksFinalDrive()
	{
		Play(5);
		var drive = GameObject.Find("Truck").GetComponent<MilitaryVehicleBehaviour>();
		Assert.True(Until(() => Vector3.Distance(drive.transform.position, drive.waypoints[2].position) < 5, 6));
		Do("wait 0.1");
		// Once the kill count is set to 7 the level must be complete, and the truck must keep
		// waypoint 2 as its destination instead of driving on.
		MainGameInfo.killedNumber = 7;
		Do("wait 5");
		Assert.True(MainGameInfo.levelCompleteFlag);
		Assert.Equal(drive.waypoints[2].position, drive.GetComponent<NavMeshAgent>().destination);
	}

	[Fact]
	public void AnimationFlagsFollowActionsAndTimedActionsBlockOthers()
	{
		Play(1, skipBriefing: false);
		var guard = Enemy(AIType.BombBodyGuarder);
		var animator = guard.GetComponent<Animator>();
		Assert.Equal(10f, animator.GetFloat("Speed"));
		Do("wait 9.5", "click GameManager OnSkip");
		Assert.True(Until(() => animator.GetBool("IsPickup"), 1));
		// During the pickup, OnRun is refused while OnReload still sets its trigger; once both
		// clear after 1.6, OnRun takes effect.
		guard.SendMessage("OnRun");
		Assert.False(animator.GetBool("IsRunFromWalk"));
		guard.SendMessage("OnReload");
		Assert.True(animator.GetBool("ReloadTrigger"));
		Do("wait 1.6");
		Assert.False(animator.GetBool("IsPickup") || animator.GetBool("ReloadTrigger"));
		guard.SendMessage("OnRun");
		Assert.True(animator.GetBool("IsRunFromWalk"));
		var cover = Enemy(AIType.TerrorSitCover).GetComponent<Animator>();
		Assert.True(Until(() => cover.GetBool("ReloadTrigger"), 8));
	}

	[Fact]
	public void MarkersAreDrawnAboveLivingEnemiesInViewWhileNotPaused()
	{
		Play(8);
		Assert.Equal(7, GUI.draws.Count);
		// The first marker starts at 636.8 with width 6.4, so it is centred on 640, half the
		// stub's 1280-pixel screen; the floats are compared exactly.
		Assert.Equal((636.8f, 6.4f), (GUI.draws[0].position.x, GUI.draws[0].position.width));
		Shoot();
		Assert.Equal(6, GUI.draws.Count);
		Do("key Escape");
		Assert.Empty(GUI.draws);
		Do("key Escape");
		// After the second Escape resumes play, turning the view 30 degrees leaves no enemy in
		// view, so nothing is drawn a step later.
		Scenes.sniper.transform.rotation = Quaternion.Euler(0, 30, 0);
		Do("wait 0.02");
		Assert.Empty(GUI.draws);
	}
}
