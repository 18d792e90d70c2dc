using System.Linq;
using GlobalInfo;
using UnityEngine;
using Xunit;

public class MissionFlowTests : GameTest
{
	[Fact]
	public void LevelSelectShowsSavedProgressOpensMissionAndGoesBack()
	{
		// A saved value of 3 gives stars on the first three buttons and hides their unlock images;
		// the fourth image stays shown at full red, while the fifth is at half red.
		PlayerPrefs.SetInt("MaxLevels", 3);
		Do("load 1");
		var select = Scenes.levelSelect;
		Assert.Equal(new[] { true, true, true, false }, select.stars.Take(4).Select(s => s.activeSelf));
		Assert.All(select.unlock_Images.Take(3), l => Assert.False(l.activeSelf));
		Assert.True(select.unlock_Images[3].activeSelf);
		Assert.Equal(1f, select.unlock_Images[3].GetComponent<UnityEngine.UI.Image>().color.r);
		Assert.Equal(0.5f, select.unlock_Images[4].GetComponent<UnityEngine.UI.Image>().color.r);
		// Escape goes back to scene 0 with a delay: the scene is still 1 after 0.4 s and has
		// changed by 0.6 s.
		Do("key Escape", "wait 0.4");
		Assert.Equal(1, Application.loadedLevel);
		Do("wait 0.2");
		Assert.Equal(0, Application.loadedLevel);
		// Button numbers are one-based, so button 4 sets currentMission to 3, loads scene 2 and
		// logs a single Level4Started line.
		Do("load 1", "click LevelSelect OnMissionButtonPressed 4");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(3, MainGameInfo.currentMission);
		Assert.Equal(1, Count("group_id=Level4Started"));
	}

	[Fact]
	public void LevelSelectKeepsLockedMissionShutAndClampsSavedIndex()
	{
		PlayerPrefs.SetInt("MaxLevels", 2);
		// With only two missions saved, button 4 leaves the scene at 1, yet the Level4Started line
		// is still logged once.
		Do("load 1", "click LevelSelect OnMissionButtonPressed 4");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(1, Count("group_id=Level4Started"));
		// A saved value of 40 comes out as maxLevelIndex 14, with the first 14 unlock images
		// hidden.
		PlayerPrefs.SetInt("MaxLevels", 40);
		Do("load 1");
		Assert.Equal(14, MainGameInfo.maxLevelIndex);
		Assert.All(Scenes.levelSelect.unlock_Images.Take(14), l => Assert.False(l.activeSelf));
	}

	[Fact]
	public void LoadingRestoresTimeClearsMissionStateAndClampsMission()
	{
		// Every value is made dirty first, with currentMission 20 beyond the last mission, so the
		// reset can be seen: time scale is back to 1 within 0.02 s, and 0.2 s later scene 3 is
		// loaded with mission 14, health 100, no kills and all flags cleared.
		Time.timeScale = 0;
		MainGameInfo.health = 5;
		MainGameInfo.killedNumber = 3;
		MainGameInfo.levelFailFlag = MainGameInfo.enemyReachedTarget = MainGameInfo.isFired = true;
		MainGameInfo.currentMission = 20;
		Do("load 2", "wait 0.02");
		Assert.Equal(1f, Time.timeScale);
		Do("wait 0.2");
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal((14, 100f, 0), (MainGameInfo.currentMission, MainGameInfo.health, MainGameInfo.killedNumber));
		Assert.False(MainGameInfo.levelFailFlag || MainGameInfo.enemyReachedTarget || MainGameInfo.isFired);
	}

	[Fact]
	public void MissionSetUpPausesThroughTheTimedBriefing()
	{
		// Mission index 1 puts the player at (200, 1, 0) with 10 bullets and 90 s, shows the same
		// numbers in the labels, and pauses behind its briefing panel.
		Play(1, skipBriefing: false);
		var gm = Scenes.gameManager;
		Assert.Equal(new Vector3(200, 1, 0), gm.mainPlayer.position);
		Assert.Equal((10, 90f), (MainGameInfo.currentBulletCount, MainGameInfo.gameTime));
		Assert.Equal(("10", "5", "90"), (gm.bulletNumber.text, gm.enemyNumber.text, gm.gameTime.text));
		Assert.True(gm.level2_Env.activeSelf && gm.levelMemebers[1].activeSelf && gm.actionCamera.activeSelf);
		Assert.False(gm.level1_Env.activeSelf);
		Assert.True(MainGameInfo.pauseFlag && gm.missionBriefingPanels[1].activeSelf);
		Assert.False(gm.mainUIPanel.activeSelf);
		// Finishing the brief message only hides its sound; the panel and pause last until the
		// timed briefing ends within 9.9 s.
		Do("click GameManager OnBriefMessageFinished");
		Assert.False(gm.briefSounds[1].gameObject.activeSelf);
		Do("wait 9.9");
		Assert.False(MainGameInfo.pauseFlag || gm.missionBriefingPanels[1].activeSelf || gm.briefingCam.activeSelf);
		Assert.True(gm.mainUIPanel.activeSelf);
	}

	[Fact]
	public void DragTurnsThePlayerAndZoomedTurnsFiner()
	{
		Play(0);
		var player = Scenes.sniper.transform;
		// A full right drag held for 1 s turns the player 45 to 55 degrees; when zoomed, a full
		// downward drag for 1 s tilts forward.y only to between -0.5 and -0.4.
		Do("drag 1 0", "wait 1", "drag 0 0", "wait 0.1");
		float yaw = Vector3.Angle(Vector3.forward, player.forward);
		Assert.InRange(yaw, 45, 55);
		Do("click GameManager OnZoomButtonPressed", "drag 0 -1", "wait 1", "drag 0 0", "wait 0.1");
		Assert.InRange(player.forward.y, -0.5f, -0.4f);
		Do("drag 100 0", "wait 0.02");
		Assert.Equal(0.2f, MainGameInfo.scr_horSpeed);
	}

	[Fact]
	public void ZoomTogglesFovShowsPinchHintAndWaitsForBriefing()
	{
		Play(0, skipBriefing: false);
		// Zoom does nothing during the briefing (field of view stays 60); after skipping, it
		// toggles between 15, with the pinch hint shown, and 60.
		Do("click GameManager OnZoomButtonPressed");
		Assert.Equal(60f, Scenes.sniper.sniperCamera.fieldOfView);
		Do("click GameManager OnSkip", "click GameManager OnZoomButtonPressed");
		Assert.Equal(15f, Scenes.sniper.sniperCamera.fieldOfView);
		Assert.True(UI("PinchLabel").activeSelf);
		Do("click GameManager OnZoomButtonPressed");
		Assert.Equal(60f, Scenes.sniper.sniperCamera.fieldOfView);
	}

	[Fact]
	public void ShotSpendsBulletKillsEnemyInSightAndWakesTheRest()
	{
		// One shot in mission 1 spends a bullet (10 to 9) and counts a kill; by 2.6 s the hit
		// enemy is destroyed, the standing enemy has IsStopRU set, and the next two live enemies
		// show health 1.
		Play(1);
		var first = Enemy(AIType.TerrorSitCover);
		var stand = Enemy(AIType.TerrorStand);
		Shoot();
		Assert.Equal((9, 1, true), (MainGameInfo.currentBulletCount, MainGameInfo.killedNumber, MainGameInfo.isFired));
		Do("wait 2.6");
		Assert.False(first);
		Assert.True(stand.GetComponent<Animator>().GetBool("IsStopRU"));
		Assert.Equal(new[] { 1, 1 }, Scenes.enemies.Where(e => e && e.gameObject.activeInHierarchy).Take(2).Select(e => (int)e.health));
	}

	[Fact]
	public void ShotsAreBlockedWhilePausedAndAfterTheLastBullet()
	{
		// Mission 0 starts with 12 bullets and a shot during the briefing spends none. After the
		// last bullet a further shot sets enemyReachedTarget, and the buy panel opens between 4.9
		// and 5.1 s later, pausing play at time scale 0.
		Play(0, skipBriefing: false);
		Shoot();
		Assert.Equal(12, MainGameInfo.currentBulletCount);
		Do("click GameManager OnSkip");
		MainGameInfo.currentBulletCount = 1;
		Shoot();
		Shoot();
		Assert.True(MainGameInfo.enemyReachedTarget);
		Do("wait 4.9");
		Assert.False(UI("BuyPanel").activeSelf);
		Do("wait 0.2");
		Assert.True(UI("BuyPanel").activeSelf && MainGameInfo.pauseFlag);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void BuyingBulletsWithVideoResumesPlayAndWithoutShowsNoAds()
	{
		Play(0);
		MainGameInfo.currentBulletCount = 1;
		Shoot();
		// Without a loaded video, BuyBullet swaps the buy panel for the no-ads panel; with one, it
		// refills to 10 bullets and resumes.
		Do("wait 5.1", "click GameManager BuyBullet");
		Assert.True(UI("NoAdsPanel").activeSelf);
		Assert.False(UI("BuyPanel").activeSelf);
		PluginInterface.UnityAdsInstance.videoLoaded = true;
		Do("click GameManager BuyBullet", "wait 0.02");
		Assert.Equal((10, 1f), (MainGameInfo.currentBulletCount, Time.timeScale));
		Assert.False(MainGameInfo.pauseFlag || MainGameInfo.enemyReachedTarget || UI("BuyPanel").activeSelf);
	}

	[Fact]
	public void EscapePausesAndResumesOnlyAfterBriefingAndBeforeTheEnd()
	{
		Play(0, skipBriefing: false);
		// Escape is ignored during the briefing. After skipping, it opens the pause panel within
		// 0.6 s and a second press closes it within 1.1 s.
		Do("wait 1", "key Escape");
		Assert.False(UI("PausePanel").activeSelf);
		Do("click GameManager OnSkip", "key Escape", "wait 0.6");
		Assert.True(UI("PausePanel").activeSelf && MainGameInfo.pauseFlag);
		Assert.Equal(0f, Time.timeScale);
		Do("key Escape", "wait 1.1");
		Assert.False(UI("PausePanel").activeSelf || MainGameInfo.pauseFlag);
		Assert.Equal(1f, Time.timeScale);
		// A second press 0.2 s after the first leaves the game running.
		Do("key Escape", "wait 0.2", "key Escape", "wait 0.6");
		Assert.Equal(1f, Time.timeScale);
		Do("key Escape", "wait 0.6");
		Assert.True(UI("PausePanel").activeSelf && Time.timeScale == 0);
		Do("key Escape", "wait 1.1");
		// With the clock at zero the mission is over, and Escape no longer opens the pause panel.
		MainGameInfo.gameTime = 0;
		Do("wait 1", "key Escape");
		Assert.False(UI("PausePanel").activeSelf);
	}

	[Fact]
	public void ClearingTheLastEnemyShowsLabelThenPanelAndFreezesTime()
	{
		// One shot clears mission index 4: the label and levelClear sound come within 0.6 s and
		// currentMission moves to 5; 3 s later the clear panel, one interstitial and one
		// completion line follow, and time stops a second after that.
		Play(4);
		Shoot();
		Do("wait 0.6");
		var gm = Scenes.gameManager;
		Assert.True(MainGameInfo.levelCompleteFlag && UI("LevelClearLabel").activeSelf);
		Assert.Equal("levelClear", gm.sniperAudioSource.lastOneShot.name);
		Assert.Equal(5, MainGameInfo.currentMission);
		Do("wait 3");
		Assert.True(UI("ClearPanel").activeSelf);
		Assert.Equal(1, Count("Admob interstitial"));
		Assert.Equal(1, Count("group_id=Level5Completed"));
		Do("wait 1");
		Assert.Equal(0f, Time.timeScale);

		// The last mission, index 14, clears at 7 kills and shows the coming-soon panel instead,
		// keeping currentMission at 14.
		Play(14);
		MainGameInfo.killedNumber = 7;
		Do("wait 4.2");
		Assert.True(UI("ComingSoonPanel").activeSelf);
		Assert.False(UI("ClearPanel").activeSelf);
		Assert.Equal(14, MainGameInfo.currentMission);
		Assert.Equal(1, Count("group_id=Level15Completed"));
	}

	[Fact]
	public void FailingOnTimeOrHealthShowsItsLabelThenFailPanel()
	{
		Play(2);
		// With both clock and health spent, the time-up label is the one shown.
		MainGameInfo.gameTime = 0.1f;
		MainGameInfo.health = 0;
		Do("wait 1");
		Assert.True(UI("TimeUpLabel").activeSelf && MainGameInfo.levelFailFlag);
		Assert.False(UI("LevelFailLabel").activeSelf);
		Do("wait 3");
		Assert.True(UI("FailPanel").activeSelf);
		Assert.Equal(1, Count("group_id=Level3Failed"));
		Do("wait 1");
		Assert.Equal(0f, Time.timeScale);

		Play(2);
		MainGameInfo.health = 0;
		Do("wait 1");
		Assert.True(UI("LevelFailLabel").activeSelf);
		Assert.False(UI("TimeUpLabel").activeSelf);
	}

	[Fact]
	public void AfterMissionButtonsSaveProgressAndGoOn()
	{
		Play(4);
		// Saved progress is zeroed first, so the 5 read back is written by the clear flow.
		PlayerPrefs.SetInt("MaxLevels", 0);
		Shoot();
		Do("wait 4.1", "click GameManager OnMainMenuButtonPressed");
		Assert.Equal((0, 5), (Application.loadedLevel, PlayerPrefs.GetInt("MaxLevels")));

		Play(4);
		Shoot();
		Do("wait 4.1", "click GameManager OnNextButtonPressed", "wait 0.2");
		Assert.Equal((3, 5), (Application.loadedLevel, MainGameInfo.currentMission));
	}

	[Fact]
	public void ReplayAfterAClearStepsBackOneMissionAndAfterAFailDoesNot()
	{
		// Replay after a clear returns to mission 4 although currentMission had moved to 5; after
		// a fail it stays at 4 as well.
		Play(4);
		Shoot();
		Do("wait 4.1", "click GameManager OnReplayButtonPressed", "wait 0.2");
		Assert.Equal(4, MainGameInfo.currentMission);
		Assert.Equal(1f, Time.timeScale);
		MainGameInfo.gameTime = 0;
		Do("click GameManager OnSkip", "wait 4.1", "click GameManager OnReplayButtonPressed", "wait 0.2");
		Assert.Equal(4, MainGameInfo.currentMission);
	}

	[Fact]
	public void SecondPhasesOpenAfterThreeAndFourKills()
	{
		// Mission index 2 opens its second phase on the third kill; mission index 3 opens its own
		// at four kills, not three.
		Play(2);
		var phase = Scenes.gameManager.level3_SecondPhase;
		Shoot(); Shoot();
		Assert.False(phase.activeSelf);
		Shoot();
		Assert.True(phase.activeSelf);
		Play(3);
		MainGameInfo.killedNumber = 3;
		Do("wait 1");
		Assert.False(Scenes.gameManager.level4_SecondPhase.activeSelf);
		MainGameInfo.killedNumber = 4;
		Do("wait 0.1");
		Assert.True(Scenes.gameManager.level4_SecondPhase.activeSelf);
	}

	[Fact]
	public void MoreGamesOpensTheStoreAddress()
	{
		Play(0);
		// Pressing More logs exactly one OpenURL line carrying the store address.
		Do("click GameManager OnMoreButtonPressed");
		Assert.Equal(1, Count("OpenURL: https://play.google.com/store/apps/developer?id=Example%20Studio"));
	}
}
