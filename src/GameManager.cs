/*
 * Runs one mission from setup to result through the shared MainGameInfo state. Awake places the
 * player and loads the mission's enemy count, time limit and bullets. Start then shows a
 * ten-second briefing, which OnSkip can cut short, and the briefing's end clears pauseFlag so play
 * runs. Each unpaused frame turns touch drag into aim speed, counts time down, refreshes the HUD
 * and checks for a clear or a failure. Clear, failure, pause and running out of bullets each close
 * the zoom, hide the controls, show a panel and then freeze time; the end-panel buttons save the
 * unlock index, restore timeScale and load a scene.
 */
using UnityEngine;
using System.Collections;
using GlobalInfo;

public class GameManager : MonoBehaviour
{
    public GameObject adObject;
    /// <summary>
    /// Spawn points indexed by currentMission; Awake copies both position and rotation from the
    /// current mission's entry.
    /// </summary>
    public Transform[] initPos;
    /// <summary>
    /// Multiplies the touch axis into aim speed in Update; the result is clamped afterwards, so
    /// large values only push the speed against the clamp.
    /// </summary>
    public float touchInterpolation;
    /// <summary>
    /// One object per mission, indexed by currentMission; Awake activates only the current one, and
    /// DisplayTargets walks its children in mission 0.
    /// </summary>
    public GameObject[] levelMemebers;
    public GameObject actionCamera;
    public TouchController myTouchController;
    public Transform mainPlayer;
    bool adsPressed;
    public AudioSource sniperAudioSource;
    public GameObject mainUIPanel;
    public GameObject failPanel;
    public GameObject clearPanel;
    public GameObject pausePanel;
    public GameObject backgroundPanel;
    public GameObject blackPanel;
    public GameObject buyPanel;
    public GameObject noAds;
    public GameObject briefingCam;
    /// <summary>
    /// Both arrays are indexed by currentMission; the current entry stays shown for the briefing
    /// and is hidden when it ends or is skipped.
    /// </summary>
    public GameObject[] missionBriefingPanels;
    public GameObject[] cameraBezier;
    public AudioClip levelFail;
    public AudioClip levelClear;
    public UISprite fillAmount;
    public UILabel bulletNumber;
    public UILabel enemyNumber;
    public UILabel gameTime;
    public UISlider healthSlider;
    public GameObject levelClearLabel;
    public GameObject levelFailLabel;
    public GameObject TimeUpLabel;
    public GameObject outOfAmmoLabel;
    public GameObject comingSoonPanel;
    public GameObject level3_SecondPhase;
    public GameObject level4_SecondPhase;
    public AudioSource[] briefSounds;
    public GameObject level1_Env;
    public GameObject level2_Env;
    public GameObject level5_Env;
    public GameObject pinchLabel;
    /// <summary>
    /// Set on the first zoom in mission 0, so the pinch hint is shown only once per scene load.
    /// </summary>
    bool pinchFlag;
    /// <summary>
    /// Its field of view scales aim speed while zoomed.
    /// </summary>
    public Camera main;

    /// <summary>
    /// Unity runs Awake before Start, so the mission values are in place before the briefing and
    /// before any Update.
    /// </summary>
    void Awake()
    {
        brief_finished_flag = false;
        briefing_flag = false;
        // initPos needs an entry for the current mission; an index outside it throws before the
        // mission is set up.
        mainPlayer.transform.position = initPos[MainGameInfo.currentMission].position;
        mainPlayer.transform.rotation = initPos[MainGameInfo.currentMission].rotation;
        switch (MainGameInfo.currentMission)
        {
            case 0: // Level 1 initialization
                // Only the first mission schedules target activations; every case also activates
                // its own member group.
                StartCoroutine(DisplayTargets());
                level_Enemy_Count = 4;
                MainGameInfo.gameTime = 120f;
                MainGameInfo.currentBulletCount = 12;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 1: // Level 2 Initialization
                // Missions 1 and 9 to 14 swap the first environment for the second, mission 4
                // turns on its own environment, and the other cases leave the environments as they
                // are.
                level1_Env.SetActive(false);
                level2_Env.SetActive(true);
                level_Enemy_Count = 5;
                actionCamera.SetActive(true);
                MainGameInfo.gameTime = 90f;
                MainGameInfo.currentBulletCount = 10;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 2: // Level 3 Initialization
                level_Enemy_Count = 8;
                actionCamera.SetActive(true);
                MainGameInfo.gameTime = 210f;
                MainGameInfo.currentBulletCount = 12;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 3://Level 4 Initialization
                level_Enemy_Count = 8;
                actionCamera.SetActive(true);
                MainGameInfo.gameTime = 210f;
                MainGameInfo.currentBulletCount = 14;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 4://Level 5 Initialization
                level5_Env.SetActive(true);
                level_Enemy_Count = 1;
                actionCamera.SetActive(true);
                MainGameInfo.gameTime = 90f;
                MainGameInfo.currentBulletCount = 7;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 5: // Level 6 Initialization
                level_Enemy_Count = 7;
                actionCamera.SetActive(true);
                MainGameInfo.gameTime = 120f;
                MainGameInfo.currentBulletCount = 13;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 6://Level 7 Initialization
                level_Enemy_Count = 6;
                actionCamera.SetActive(true);
                MainGameInfo.gameTime = 140f;
                MainGameInfo.currentBulletCount = 14;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 7:// Level 8 Initialization
                level_Enemy_Count = 6;
                actionCamera.SetActive(true);
                MainGameInfo.gameTime = 150f;
                MainGameInfo.currentBulletCount = 11;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 8://Level 09 Initialization
                level_Enemy_Count = 7;
                actionCamera.SetActive(true);
                MainGameInfo.gameTime = 140f;
                MainGameInfo.currentBulletCount = 14;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 9://Level 10 Initialization
                level1_Env.SetActive(false);
                level2_Env.SetActive(true);
                level_Enemy_Count = 5;
                actionCamera.SetActive(true);
                MainGameInfo.gameTime = 100f;
                MainGameInfo.currentBulletCount = 16;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 10: // Level 11 Initialization
                level1_Env.SetActive(false);
                level2_Env.SetActive(true);
                level_Enemy_Count = 7;
                actionCamera.SetActive(true);
                MainGameInfo.gameTime = 210f;
                MainGameInfo.currentBulletCount = 19;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 11:// Level 12 Initialization
                level1_Env.SetActive(false);
                level2_Env.SetActive(true);
                level_Enemy_Count = 6;
                actionCamera.SetActive(true);
                MainGameInfo.gameTime = 180f;
                MainGameInfo.currentBulletCount = 14;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 12://Level 13 Initialization
                level1_Env.SetActive(false);
                level2_Env.SetActive(true);
                level_Enemy_Count = 7;
                actionCamera.SetActive(true);
                MainGameInfo.gameTime = 140f;
                MainGameInfo.currentBulletCount = 14;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 13: //Level 14 Initialization
                level1_Env.SetActive(false);
                level2_Env.SetActive(true);
                level_Enemy_Count = 8;
                actionCamera.SetActive(true);
                MainGameInfo.gameTime = 140f;
                MainGameInfo.currentBulletCount = 16;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 14: //Level 15 Initialization
                level1_Env.SetActive(false);
                level2_Env.SetActive(true);
                level_Enemy_Count = 7;
                actionCamera.SetActive(true);
                MainGameInfo.gameTime = 120f;
                MainGameInfo.currentBulletCount = 20;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
        }
        
        // Kept unchanged for the fill bar, since gameTime itself counts down.
        level_Time = MainGameInfo.gameTime;
        bulletNumber.text = MainGameInfo.currentBulletCount.ToString();
        // Remaining enemies, e.g. 5 required with 2 killed shows 3.
        enemyNumber.text = (level_Enemy_Count - MainGameInfo.killedNumber).ToString();
        // Floors the time for display; once gameTime dips below zero, e.g. -0.3 floors to -1, the
        // lower bound of 0 wins and 0 is shown.
        gameTime.text = Mathf.Clamp(Mathf.FloorToInt(MainGameInfo.gameTime), 0, Mathf.FloorToInt(MainGameInfo.gameTime)).ToString();
        // Holds play until the briefing ends or is skipped, since Update's gameplay branch and the
        // shot and zoom buttons all check this flag.
        MainGameInfo.pauseFlag = true;
    }

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine; the briefing begins at the end of the frame
    /// in which this mission's camera path is activated.
    /// </summary>
    IEnumerator Start()
    {
        Debug.Log("Current Level = "+MainGameInfo.currentMission);
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        cameraBezier[MainGameInfo.currentMission].SetActive(true);
        yield return new WaitForEndOfFrame();
        StartCoroutine(MissionBriefing());
    }

    /// <summary>
    /// brief_finished_flag gates Escape handling in Update; briefing_flag is set only by OnSkip.
    /// </summary>
    bool brief_finished_flag;
    bool briefing_flag;

    IEnumerator MissionBriefing()
    {
        missionBriefingPanels[MainGameInfo.currentMission].SetActive(true);
        mainUIPanel.SetActive(false);
        myTouchController.gameObject.SetActive(false);
        // Controls stay hidden for the whole wait, and after it Escape handling is enabled.
        yield return new WaitForSeconds(10f);
        brief_finished_flag = true;
        // OnSkip sets briefing_flag after doing this same teardown, so it is not repeated here.
        if (!briefing_flag)
        {
            cameraBezier[MainGameInfo.currentMission].SetActive(false);
            missionBriefingPanels[MainGameInfo.currentMission].SetActive(false);
            MainGameInfo.pauseFlag = false;
            mainUIPanel.SetActive(true);
            myTouchController.gameObject.SetActive(true);
            briefingCam.SetActive(false);
        }
    }
    public void BuyBullet()
    {
        // adsPressed blocks repeated taps while a video is pending; OnAdsSuccess clears it, and so
        // does a tap that finds no video, so a later tap can show one.
        if (adsPressed)
        {
            return;
        }
        else
        {
            adsPressed = true;
            if (PluginInterface.UnityAdsInstance.VideoAvailable("rewardedVideo"))
            {
                PluginInterface.UnityAdsInstance.ShowVideo("rewardedVideo");
            }
            else
            {
                buyPanel.SetActive(false);
                noAds.SetActive(true);
                adsPressed = false;
            }
        }
    }
    IEnumerator AdsLoad()
    {
        yield return new WaitForEndOfFrame();
    }
    /// <summary>
    /// Grants ten bullets and undoes BulletAction by restoring time, controls and the shot gate.
    /// </summary>
    public void OnAdsSuccess()
    {
        MainGameInfo.currentBulletCount += 10;
        Time.timeScale = 1;
        mainUIPanel.SetActive(true);
        myTouchController.gameObject.SetActive(true);
        MainGameInfo.pauseFlag = false;
        MainGameInfo.enemyReachedTarget = false;
        backgroundPanel.SetActive(false);
        buyPanel.SetActive(false);
        adsPressed = false;
        // Resetting the plugin flag stops Update from granting the reward again on the next frame.
        PluginInterface.UnityAdsInstance.videoFinished = false;
    }

    /// <summary>
    /// zoomFlag follows the zoom toggles made through OnZoomButtonPressed; level_Enemy_Count and
    /// level_Time are set by Awake.
    /// </summary>
    bool zoomFlag;
    float levelFailCheckTimer;
    bool missionSuccess;
    int level_Enemy_Count;
    float level_Time;
    void Update()
    {
        // Polled ahead of the pause check because Update keeps running while timeScale is 0, so a
        // reward that finishes on the frozen buy panel is still applied.
        if (PluginInterface.UnityAdsInstance.videoFinished)
        {
            OnAdsSuccess();
        }
        // On a frame where Escape is handled, the gameplay branch below is skipped.
        if (Input.GetKeyDown(KeyCode.Escape) && brief_finished_flag)
        {
            // Escape is ignored once a result is decided, so the end panels cannot be paused over.
            if (MainGameInfo.levelCompleteFlag == true || MainGameInfo.levelFailFlag == true)
            {
                return;
            }
            if (MainGameInfo.pauseFlag == true)//if the game is paused
            {
                OnResumeButtonPressed();
            }
            else
            {
                OnPauseButtonPressed();
            }
        }
        else if(MainGameInfo.pauseFlag == false){
            if (zoomFlag == false)
            {
                MainGameInfo.scr_horSpeed = myTouchController.GetAxis("Mouse X") * Time.deltaTime * touchInterpolation;
                MainGameInfo.scr_horSpeed = Mathf.Clamp(MainGameInfo.scr_horSpeed, -1.0f, 1.0f);
                MainGameInfo.scr_verSpeed = myTouchController.GetAxis("Mouse Y") * Time.deltaTime * touchInterpolation;
                MainGameInfo.scr_verSpeed = Mathf.Clamp(MainGameInfo.scr_verSpeed, -1.0f, 1.0f);
            }
            else
            {
                // Zoomed aim scales with the field of view over 30: at 15 degrees a drag moves
                // half as fast, and the clamp drops from 1 to 0.2.
                MainGameInfo.scr_horSpeed = myTouchController.GetAxis("Mouse X") * Time.deltaTime * touchInterpolation * main.fieldOfView / 30;
                MainGameInfo.scr_horSpeed = Mathf.Clamp(MainGameInfo.scr_horSpeed, -0.2f, 0.2f);
                MainGameInfo.scr_verSpeed = myTouchController.GetAxis("Mouse Y") * Time.deltaTime * touchInterpolation * main.fieldOfView / 30;
                MainGameInfo.scr_verSpeed = Mathf.Clamp(MainGameInfo.scr_verSpeed, -0.2f, 0.2f);
            }

            #region Mission Failed/Clear
            // The timer is never reset, so after the first half second of unpaused play both
            // checks run every frame.
            levelFailCheckTimer += Time.deltaTime;
            if (levelFailCheckTimer > 0.5f)
            {
                // Objectives go first: a last kill on the frame the time runs out sets
                // levelCompleteFlag, and CheckLevelFailure then returns early.
                CheckLevelObjectives();
                CheckLevelFailure();
            }
            #endregion

            #region
            MainGameInfo.gameTime -= Time.deltaTime;
            bulletNumber.text = MainGameInfo.currentBulletCount.ToString();
            enemyNumber.text = (level_Enemy_Count - MainGameInfo.killedNumber).ToString();
            gameTime.text = Mathf.Clamp(Mathf.FloorToInt(MainGameInfo.gameTime), 0, Mathf.FloorToInt(MainGameInfo.gameTime)).ToString();
            // health / 100 maps 0 to 100 onto the slider's 0 to 1, e.g. 75 gives 0.75.
            healthSlider.value = MainGameInfo.health / 100;
            // The bar drains by each frame's share of the mission's full time.
            fillAmount.fillAmount -= (Time.deltaTime / level_Time);

            #endregion

            #region Level 03 And 04 Action
            if (MainGameInfo.currentMission == 2)
            {
                // Checked every frame, so once the kill count is reached the second phase object
                // is set active again on each frame.
                if (MainGameInfo.killedNumber >= 3)
                {
                    level3_SecondPhase.SetActive(true);
                }
            }
            if (MainGameInfo.currentMission == 3)
            {
                if (MainGameInfo.killedNumber >= 4)
                {
                    level4_SecondPhase.SetActive(true);
                }
            }
            #endregion
        } //end of else
    } // end of update

    void OnTriggerEnter(Collider col)
    {

    }

    public void OnMoreButtonPressed()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Studio");
    }

    /// <summary>
    /// Once either flag is set the method returns at once, so the clear sequence starts only one
    /// time.
    /// </summary>
    void CheckLevelObjectives()
    {
        if (MainGameInfo.levelFailFlag == true || MainGameInfo.levelCompleteFlag == true)
        {
            return;
        }
        // Equality, not >=, so the kill count must land exactly on the mission's enemy total.
        if (MainGameInfo.killedNumber == level_Enemy_Count)
        {
            missionSuccess = true;
            MainGameInfo.levelCompleteFlag = true;
        }
        if (MainGameInfo.levelCompleteFlag == true)
        {
            // Toggles zoom while the call is still accepted, before pauseFlag is set below.
            if (zoomFlag == true)
            {
                OnZoomButtonPressed();
            }
            mainUIPanel.SetActive(false);
            myTouchController.gameObject.SetActive(false);
            MainGameInfo.pauseFlag = true;
            levelClearLabel.SetActive(true);
            // Advanced here so Next loads the following mission and the saved unlock index points
            // past the cleared one; Replay steps it back.
            MainGameInfo.currentMission += 1;
            StartCoroutine(LevelClearAction());
        }
    }
    IEnumerator LevelClearAction()
    {
        sniperAudioSource.PlayOneShot(levelClear);
        yield return new WaitForSeconds(3f);
        backgroundPanel.SetActive(true);
        backgroundPanel.GetComponent<TweenAlpha>().PlayForward();

        // currentMission was already advanced by CheckLevelObjectives, so it is the 1-based
        // number of the level just cleared.
        Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventJoinGroup,
                                     Firebase.Analytics.FirebaseAnalytics.ParameterGroupId,
                                     "Level"+ MainGameInfo.currentMission +"Completed");

        PluginInterface.AdmobInstance.ShowIntersitial();
        // Clearing index 14, the last case in Awake, gives 15: the coming-soon panel shows, the
        // index returns to 14, and missionSuccess is cleared so Replay will not step it back to
        // 13.
        if (MainGameInfo.currentMission == 15)
        {
            comingSoonPanel.SetActive(true);
            comingSoonPanel.GetComponent<TweenAlpha>().PlayForward();
            MainGameInfo.currentMission = 14;
            missionSuccess = false;
        }
        else
        {
            clearPanel.SetActive(true);
            clearPanel.GetComponent<TweenAlpha>().PlayForward();
        }

        // The fade tweens get one second before time freezes; every end-panel button sets
        // timeScale back to 1 before loading a scene.
        yield return new WaitForSeconds(1f);
        Time.timeScale = 0;
    }
    void CheckLevelFailure()
    {
        if (MainGameInfo.levelFailFlag == true || MainGameInfo.levelCompleteFlag == true)
        {
            return;
        }
        // Time is checked before health, so when both fail on the same frame the time-up label is
        // the one shown.
        if (MainGameInfo.gameTime < 0)
        {
            print("Time");
            MainGameInfo.levelFailFlag = true;
            mainUIPanel.SetActive(false);
            myTouchController.gameObject.SetActive(false);
            TimeUpLabel.SetActive(true);
            StartCoroutine(LevelFailAction());
        }
        else if (MainGameInfo.health <= 0)
        {
            print("Helath");
            MainGameInfo.levelFailFlag = true;
            mainUIPanel.SetActive(false);
            myTouchController.gameObject.SetActive(false);
            levelFailLabel.SetActive(true);
            StartCoroutine(LevelFailAction());
        }
    }
    IEnumerator LevelFailAction()
    {
        // This part runs as StartCoroutine is called, before pauseFlag is set, so the zoom toggle
        // is still accepted.
        if (zoomFlag)
        {
            OnZoomButtonPressed();
        }
        MainGameInfo.pauseFlag = true;
        sniperAudioSource.PlayOneShot(levelFail);
        yield return new WaitForSeconds(3f);

        // Failure leaves currentMission unadvanced, so 1 is added to log the 1-based level number.
        Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventJoinGroup,
                                     Firebase.Analytics.FirebaseAnalytics.ParameterGroupId,
                                     "Level"+ (MainGameInfo.currentMission+1) +"Failed");
        PluginInterface.AdmobInstance.ShowIntersitial();
        backgroundPanel.SetActive(true);
        backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
        failPanel.SetActive(true);
        failPanel.GetComponent<TweenAlpha>().PlayForward();

        yield return new WaitForSeconds(1f);
        Time.timeScale = 0;
    }

    /// <summary>
    /// Sends OnTargetAction to each direct child of the mission's member group, the first three
    /// seconds in and then one every ten seconds; WaitForSeconds uses scaled time, so the sequence
    /// stalls while time is frozen.
    /// </summary>
    IEnumerator DisplayTargets()
    {
        yield return new WaitForSeconds(3);
        foreach (Transform tf in levelMemebers[MainGameInfo.currentMission].transform)
        {
            tf.gameObject.SendMessage("OnTargetAction", SendMessageOptions.DontRequireReceiver);
            yield return new WaitForSeconds(10f);
        }
    }

    //=======================================================
    // The pending delays of the last pause and resume: each press stops the other's, so a quick
    // resume does not freeze time and a quick pause does not hide its panels.
    IEnumerator pauseDelay;
    IEnumerator resumeDelay;
    public void OnPauseButtonPressed()
    {
        if (resumeDelay != null)
        {
            StopCoroutine(resumeDelay);
        }
        if (zoomFlag == true)
        {
            OnZoomButtonPressed();
        }
        mainUIPanel.SetActive(false);
        myTouchController.gameObject.SetActive(false);
        MainGameInfo.pauseFlag = true;
        backgroundPanel.SetActive(true);
        backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
        pausePanel.SetActive(true);
        pausePanel.GetComponent<TweenAlpha>().PlayForward();
        // Time freezes half a second later so the fade-in tweens can play; until then the game
        // runs on with pauseFlag set.
        pauseDelay = ActionDelay(0.5f);
        StartCoroutine(pauseDelay);
    }
    IEnumerator ActionDelay(float val)
    {
        yield return new WaitForSeconds(val);
        Time.timeScale = 0;
    }

    public void OnResumeButtonPressed()
    {
        // timeScale is restored before the hide delay starts, since a scaled WaitForSeconds would
        // never end at timeScale 0.
        Time.timeScale = 1;
        if (pauseDelay != null)
        {
            StopCoroutine(pauseDelay);
        }
        mainUIPanel.SetActive(true);
        myTouchController.gameObject.SetActive(true);
        MainGameInfo.pauseFlag = false;
        backgroundPanel.GetComponent<TweenAlpha>().PlayReverse();
        pausePanel.GetComponent<TweenAlpha>().PlayReverse();
        resumeDelay = ReverseActionDelay(1f);
        StartCoroutine(resumeDelay);
    }
    IEnumerator ReverseActionDelay(float val)
    {
        yield return new WaitForSeconds(val);
        backgroundPanel.SetActive(false);
        pausePanel.SetActive(false);
    }

    public void OnMainMenuButtonPressed()
    {
        // GetInt returns 0 when the key is unset, so any mission index above 0 is saved on the
        // first visit.
        int levelIndex = PlayerPrefs.GetInt("MaxLevels");

        if (MainGameInfo.currentMission > levelIndex)  //**Save current unlocked Level
        {
            PlayerPrefs.SetInt("MaxLevels", MainGameInfo.currentMission);
        }

        // The end panels leave timeScale at 0, and it carries across scene loads, so it is
        // restored before loading.
        Time.timeScale = 1;
        Application.LoadLevel(0);
    }
    public void OnNextButtonPressed()
    {
        int levelIndex = PlayerPrefs.GetInt("MaxLevels");

        if (MainGameInfo.currentMission > levelIndex)  //**Save current unlocked Level
        {
            PlayerPrefs.SetInt("MaxLevels", MainGameInfo.currentMission);
        }

        Time.timeScale = 1;
        Application.LoadLevel(2);
    }
    public void OnReplayButtonPressed()
    {
        int levelIndex = PlayerPrefs.GetInt("MaxLevels");

        if (MainGameInfo.currentMission > levelIndex)  //**Save current unlocked Level
        {
            PlayerPrefs.SetInt("MaxLevels", MainGameInfo.currentMission);
        }

        // After a clear, currentMission already points to the next mission, so it is stepped back
        // to replay the one just finished.
        if (missionSuccess == true)
        {
            MainGameInfo.currentMission -= 1;
            Time.timeScale = 1;
            Application.LoadLevel(2);
        }
        else
        {
            Time.timeScale = 1;
            Application.LoadLevel(2);
        }
    }
    public void OnZoomButtonPressed()
    {
        // Ignored while paused, so every caller that closes the zoom does so before setting
        // pauseFlag.
        if (MainGameInfo.pauseFlag == true)
        {
            return;
        }

        if (pinchFlag == false && MainGameInfo.currentMission == 0)
        {
            pinchFlag = true;
            pinchLabel.SetActive(true);
        }

        // OnZoom is sent without requiring a receiver, and zoomFlag flips either way.
        zoomFlag = !zoomFlag;
        mainPlayer.SendMessage("OnZoom", SendMessageOptions.DontRequireReceiver);
    }
    public void OnShotButtonPressed()
    {
        // enemyReachedTarget is also set by BulletAction, so shots stay blocked during the
        // out-of-ammo wait.
        if (MainGameInfo.pauseFlag == true || MainGameInfo.enemyReachedTarget == true)
        {
            return;
        }
        mainPlayer.SendMessage("OnShoot", SendMessageOptions.DontRequireReceiver);
        // Checked after OnShoot is sent, so the buy sequence starts on the press that finds the
        // count at 0.
        if (MainGameInfo.currentBulletCount == 0)
        {
            StartCoroutine(BulletAction());
        }
    }
    /// <summary>
    /// Blocks shooting at once, then after five seconds closes zoom, hides the controls, shows the
    /// buy panel and freezes time until OnAdsSuccess undoes it.
    /// </summary>
    IEnumerator BulletAction()
    {
        MainGameInfo.enemyReachedTarget = true;
        yield return new WaitForSeconds(5f);
        if (zoomFlag)
        {
            OnZoomButtonPressed();
        }
        mainUIPanel.SetActive(false);
        myTouchController.gameObject.SetActive(false);
        MainGameInfo.pauseFlag = true;
        backgroundPanel.SetActive(true);
        buyPanel.SetActive(true);
        Time.timeScale = 0;
    }

	public void OnSkip(){
        // Ends the briefing at once with the same steps MissionBriefing runs after its wait.
        brief_finished_flag = true;
        StopCoroutine(MissionBriefing());
        briefing_flag = true;
        cameraBezier[MainGameInfo.currentMission].SetActive(false);
        missionBriefingPanels[MainGameInfo.currentMission].SetActive(false);
        MainGameInfo.pauseFlag = false;
        mainUIPanel.SetActive(true);
        myTouchController.gameObject.SetActive(true);
        briefingCam.SetActive(false);
	}

    public void OnBriefMessageFinished()
    {
        // Indexed by currentMission, like the other per-mission arrays.
        briefSounds[MainGameInfo.currentMission].gameObject.SetActive(false);
    }
}
