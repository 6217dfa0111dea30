/*
 * Runs the whole front end and play session of a motorcycle game from one MonoBehaviour singleton,
 * switching screens by activating and deactivating panel GameObjects. The flow goes main menu,
 * menu select, car garage (Next/previous/Carplay), world choice (mode1 to mode4), then LoadLevel,
 * which spawns a level prefab from Resources plus the chosen bike and runs a 3-2-1-GO countdown.
 * Crashed and Finished end a run, and Restart, RestartCourse, LoadNextLevel or LoadLevelSelect
 * lead out of it. Update drives the run timer, distance label and keyboard controls, and polls
 * static flags on SendCollisionToParent and Motorcycle_Controller for points. Progress,
 * checkpoints, best times and the "highscore" total, which car unlocks also spend, are kept in
 * PlayerPrefs.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; LoadLevelCoroutine reads _LevelNumber back through this reference, and other
    /// components can reach the manager the same way.
    /// </summary>
    public static MenuManager Instance;

    public enum GameType { Moto, ATV }

    public GameObject _LevelButtonPrefab;
    public GameObject _LevelButtonsContainer;
    public GameObject _LevelButtonsContainer2;
    public GameObject _LevelButtonsContainer3;
    public GameObject _LevelButtonsContainer4;

    /// <summary>
    /// Upper bound used by PopulateLevelButtons4 and by LoadNextLevel to decide whether another
    /// level exists; the inspector value replaces this default.
    /// </summary>
    public int _NumberLevels = 3;
    public GameObject _MainMenu;
    public GameObject _MenuSelect;
    public GameObject _ExitSelect;
    public GameObject _ModeSelect;
    public GameObject _CarSelect;
    public GameObject _LevelSelect1;
    public GameObject _LevelSelect2;
    public GameObject _LevelSelect3;
    public GameObject _LevelSelect4;
    public GameObject _LoadScreen;
    public GameObject _PausedScreen;
    public GameObject _WinScreen;
    public GameObject _CrashedScreen;
    public GameObject _GameScreen1;
    public GameObject _GameScreen2;
    public GameObject _CrashedSubScreen;
    public GameObject _SkipLevel;
    public GameObject _LoadingImage;

    /// <summary>
    /// Current level; also the suffix of the per-level PlayerPrefs keys "CheckPoint",
    /// "CheckPointTime" and "best", so changing it before DeleteCheckpoint makes the wrong keys get
    /// cleared.
    /// </summary>
    public int _LevelNumber;
    public int _LevelMax;
    public GameObject _MotorCyclePrefab;
    public GameObject _MotoPrefab;
    public GameObject _MotoGhostPrefab;
    public GameObject _MotoPrefab1;
    public GameObject _MotoPrefab2;
    public GameObject _MotoPrefab3;
    public GameObject _ATVPrefab;
    public GameObject _ATVGhostPrefab;
    public bool _IsOnGround = true;
    public bool _Crashed;
    public float _LevelTimer;

    public Text _TimeLabel;
    public Text _DistanceLabel;
    public Text _LevelLabel;
    public Text _WinLabel;
    public Text _CrashedLabel;
    public Text _PauseInfoLabel;
    public Image _Overlay;
    public Text _LoadingLabel;

    public ScrollRect _ScrollRect;
    public CameraShake _CameraShake;

    public AudioSource _SFXSource;
    public AudioSource _MusicAudioSource;

    public AudioClip _CountDownClip;
    public AudioClip _CrashedClip;
    public AudioClip _WinClip;
    public AudioClip _ButtonClip;
    public AudioClip _BoostClip;

    public PlayButton _PlayButton;

    [Tooltip("This needs to be set to run AdMob ads on Android")]
    public string _AdMobIdAndroid;

    [Tooltip("This needs to be set to run AdMob ads on iOS")]
    public string _AdMobIdIOS;

    /// <summary>
    /// Hold-to-restart timer: -1 means idle, 0 or more means the restart button is held and Update
    /// is counting seconds.
    /// </summary>
    float _RestartTimer = -1f;

    // We use this for finish distance label
    private Transform _FinishTransform;
    private Transform _PlayerTransform;
    public GameObject forest, city, desert, water;

    public GameType _GameType;
    /// <summary>
    /// Crash counter that wraps back to 0 on reaching _DeathCountMax (5) in CrashedCoroutine and is
    /// also reset by DeleteCheckpoint.
    /// </summary>
    int _DeathCount = 0;
    int _DeathCountMax = 5;
    public GameObject car1, car2, car3, car4, nextbtn, prebtn, selectbtn, cl1, cl2, cl3, CU1, CU2, CU3, soundon, soundoff, minimap, cargarage, c1, c2, c3, c4, bg, cashfailpanel, playercamera;
    /// <summary>
    /// s mirrors the saved "highscore" total, which Update, Finished and the carunlock methods
    /// change; score is the bonus that Finished adds to that total.
    /// </summary>
    public static float score, s;
    public Text highscoretext, highscoretextcar, highscoretextgameplay;
    public GameObject fliptext;
    /// <summary>
    /// Counts crashes so that ADManager.Instance.GamePlay runs on every second one.
    /// </summary>
    int failcount = 0;
    /// <summary>
    /// Points shown during the current run only; reset to 0 on crash and on finish.
    /// </summary>
    int dispayscore = 0;
    /// <summary>
    /// When true, LoadLevelCoroutine skips the interstitial. Crash, finish, pause and the restart
    /// hold set it; only LoadLevelSelectCoroutine clears it.
    /// </summary>
    bool restartbtn = false;
    /// <summary>
    /// Exactly one is true after mode1 to mode4; it picks which "levelMax" key Finished and
    /// LoadNextLevel advance.
    /// </summary>
    public static bool lvlp1, lvlp2, lvlp3, lvlp4;

    private void Awake()
    {
        // Any later Awake on another instance replaces this reference.
        Instance = this;
    }

    private void Start()
    {
        // s is loaded here so that carunlock and flip points start from the saved total.
        highscoretextcar.text = ("" + PlayerPrefs.GetFloat("highscore"));
        s = PlayerPrefs.GetFloat("highscore");

        // Seeds each group's progress key with its first level number (1, 11, 21, 31), matching
        // the numbers PopulateLevelButtons to PopulateLevelButtons4 give their buttons; existing
        // keys are left alone.
        if (!PlayerPrefs.HasKey("levelMax"))
        {
            PlayerPrefs.SetInt("levelMax", 1);
            PlayerPrefs.Save();
        }

        if (!PlayerPrefs.HasKey("levelMax1"))
        {
            PlayerPrefs.SetInt("levelMax1", 11);
            PlayerPrefs.Save();
        }

        if (!PlayerPrefs.HasKey("levelMax2"))
        {
            PlayerPrefs.SetInt("levelMax2", 21);
            PlayerPrefs.Save();
        }

        if (!PlayerPrefs.HasKey("levelMax3"))
        {
            PlayerPrefs.SetInt("levelMax3", 31);
            PlayerPrefs.Save();
        }

        StartCoroutine(FadeMusic(fadeIn: true));

        // Replaces any PlayButton assigned in the inspector with the one on this same GameObject.
        _PlayButton = GetComponent<PlayButton>();
    }

    /// <summary>
    /// Rebuilds the level 1 to 10 buttons each time mode1 runs, so the buttons reflect current
    /// progress.
    /// </summary>
    IEnumerator PopulateLevelButtons()
    {
        foreach (Transform _item in _LevelButtonsContainer.transform)
        {
            Destroy(_item.gameObject);
        }

        // Destroy only takes effect at the end of the frame; waiting lets the old buttons go
        // before the new ones are parented.
        yield return new WaitForSeconds(0.1f);

        // Loop index i gives level i + 1, so this container holds levels 1 to 10; the other three
        // coroutines differ only in range and container.
        for (int i = 0; i < 10; i++)
        {
            GameObject _tmpButton = Instantiate(_LevelButtonPrefab);
            _tmpButton.transform.SetParent(_LevelButtonsContainer.transform, false);
            _tmpButton.GetComponent<LevelButtonScript>().SetLevelNumber(i + 1);
        }
    }

    IEnumerator PopulateLevelButtons2()
    {
        foreach (Transform _item in _LevelButtonsContainer2.transform)
        {
            Destroy(_item.gameObject);
        }

        yield return new WaitForSeconds(0.1f);

        for (int i = 10; i < 20; i++)
        {
            GameObject _tmpButton = Instantiate(_LevelButtonPrefab);
            _tmpButton.transform.SetParent(_LevelButtonsContainer2.transform, false);
            _tmpButton.GetComponent<LevelButtonScript>().SetLevelNumber(i + 1);
        }
    }

    IEnumerator PopulateLevelButtons3()
    {
        foreach (Transform _item in _LevelButtonsContainer3.transform)
        {
            Destroy(_item.gameObject);
        }

        yield return new WaitForSeconds(0.1f);

        for (int i = 20; i < 30; i++)
        {
            GameObject _tmpButton = Instantiate(_LevelButtonPrefab);
            _tmpButton.transform.SetParent(_LevelButtonsContainer3.transform, false);
            _tmpButton.GetComponent<LevelButtonScript>().SetLevelNumber(i + 1);
        }
    }
    IEnumerator PopulateLevelButtons4()
    {
        foreach (Transform _item in _LevelButtonsContainer4.transform)
        {
            Destroy(_item.gameObject);
        }

        yield return new WaitForSeconds(0.1f);

        // Numbers levels 31 up to _NumberLevels; with _NumberLevels at 30 or below the loop body
        // never runs and the container stays empty.
        for (int i = 30; i < _NumberLevels; i++)
        {
            GameObject _tmpButton = Instantiate(_LevelButtonPrefab);
            _tmpButton.transform.SetParent(_LevelButtonsContainer4.transform, false);
            _tmpButton.GetComponent<LevelButtonScript>().SetLevelNumber(i + 1);
        }
    }

    void Update()
    {
        // While the main menu is shown, any click opens the menu select screen, and the return
        // skips the restart timer and point checks below.
        if (_MainMenu.activeSelf)
        {
            // A click on the Main Menu opens the menu select screen
            if (Input.GetMouseButtonDown(0))
            {
                LoadLevelSelect();
            }
            return;
        }
        else
        {
            // The paused screen hides the game screens, so Escape reaches this branch and
            // unpauses; during play it falls to the later Escape check instead.
            if (_PausedScreen.activeSelf && (Input.GetKeyDown(KeyCode.Escape)))
            {
                PausePressed();
            }

            else if (!_LoadScreen.activeSelf && _GameScreen2.activeSelf)
            {
                // Runs only when the loading screen is gone and the second game screen is active,
                // which LoadLevelCoroutine turns on at "GO"; uses scaled time, so slow motion and
                // pause slow or stop it.
                _LevelTimer += Time.deltaTime;

                if (_TimeLabel)
                {
                    // Format is minutes:seconds:hundredths, for example 75.43 s gives "01:15:43".
                    // TimeSpan.Minutes drops whole hours, so 3725 s shows "02:05:00".
                    TimeSpan t = TimeSpan.FromSeconds(_LevelTimer);

                    _TimeLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}",
                    t.Minutes, t.Seconds, t.Milliseconds / 10) ?? "";
                }

                // Keep track of how far we are from the Finish Line, however
                // we only care about X and Z, because Y is relatively pointless
                // to us when it comes to location of the player
                if (_FinishTransform && _PlayerTransform)
                {
                    Vector3 _finishPos = _FinishTransform.position;
                    _finishPos.y = 0f;

                    Vector3 _playerPos = _PlayerTransform.position;
                    _playerPos.y = 0f;

                    // Heights are flattened to 0 so only horizontal distance counts; a finish at
                    // (100, 5, 0) and player at (40, 20, 0) gives "60m".
                    _DistanceLabel.text = Mathf.RoundToInt(Vector3.Distance(_finishPos, _playerPos)) + "m";
                }

                // Check to see if we have any keyboard presses
                // These are the same pressed we use from touch controls

                // Accelerate
                if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.W))
                {
                    // Release is tested before hold, so on the frame a key comes up only the Stop
                    // call runs; while it is held the Start call repeats every frame. The same
                    // pattern is used for brake, left and right.
                    AccelerateStop();
                }
                else if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
                {
                    AccelerateStart();
                }

                // Brake
                if (Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.S))
                {
                    BrakeStop();
                }
                else if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
                {
                    BrakeStart();
                }

                // Left
                if ((Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.A)))
                {
                    LeftStop();
                }
                else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
                {
                    LeftStart();
                }

                // Right
                if ((Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.D)))
                {
                    RightStop();
                }
                else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
                {
                    RightStart();
                }

                // R does a plain Restart, which keeps any saved checkpoint.
                if (Input.GetKeyDown(KeyCode.R))
                {
                    Restart();
                }

                if ((Input.GetKeyDown(KeyCode.Escape)))
                {
                    PausePressed();
                }
            }
        }

        // Advanced here after RestartButtonStart; once held past 1 s it resets to -1 and restarts
        // the course from the start, so the later RestartButtonEnd does nothing more.
        if (_RestartTimer >= 0.0f)
        {
            _RestartTimer += Time.deltaTime;

            if (_RestartTimer > 1f)
            {
                _RestartTimer = -1f;
                RestartCourse();
            }
        }

        // Point System
        if (SendCollisionToParent.countbool == true)
        {
            // count 1 and count 2 each award 200 points; clearing countbool afterwards makes each
            // report count once.
            if (SendCollisionToParent.count == 1)
            {
                dispayscore += 200;
                highscoretextgameplay.text = "" + dispayscore;
            }
            else if (SendCollisionToParent.count == 2)
            {
                dispayscore += 200;
                highscoretextgameplay.text = "" + dispayscore;
            }
            SendCollisionToParent.countbool = false;
        }
        // A flip adds 100 to both the saved total and the run display and shows fliptext, which
        // fliptextcall hides 0.5 s later; the flag is cleared so one flip scores once.
        if (Motorcycle_Controller.flipbool == true)
        {
            fliptext.SetActive(true);
            StartCoroutine("fliptextcall");
            s += 100;
            PlayerPrefs.SetFloat("highscore", s);
            dispayscore += 100;
            highscoretextgameplay.text = "" + dispayscore;
            Motorcycle_Controller.flipbool = false;
        }

    }

    public void LoadMainMenu()
    {
        // Stops the ghost recording before the player object is destroyed.
        _PlayButton.StopRecording();

        _MainMenu.SetActive(true);
        _PausedScreen.SetActive(false);

        // Fade the Menu "In"
        _Overlay.gameObject.SetActive(true);
        // Setting alpha then cross-fading to 1 over 0 seconds makes the overlay opaque at once.
        _Overlay.canvasRenderer.SetAlpha(0.01f);

        _Overlay.CrossFadeAlpha(1f, 0f, false);

        // When we reload the MainMenu during game, we fetch all _Players
        // within the game and destroy it all. When this completes, the player
        // is dead, then we reloading the mainmenu later.
        GameObject _player = GameObject.FindGameObjectWithTag("Player");

        if (_player)
        {
            Destroy(_player);
        }
        // Restores normal speed, since pause sets timeScale to 0 and FadeMusic would otherwise
        // make no progress.
        Time.timeScale = 1f;

        StartCoroutine(FadeMusic(fadeIn: true));
    }

    public void LoadLevelSelect()
    {
        // Also hides the minimap and all four world backgrounds, so no world scenery shows behind
        // the menu.
        StartCoroutine(LoadLevelSelectCoroutine());

        minimap.SetActive(false);
        bg.SetActive(true);
        forest.SetActive(false);
        desert.SetActive(false);
        city.SetActive(false);
        water.SetActive(false);
    }

    /// <summary>
    /// Clears the running game and shows the menu select screen.
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadLevelSelectCoroutine()
    {
        // Timescale is reset first, because this can be reached from the crash slow-motion or the
        // paused state.
        Time.timeScale = 1f;

        StartCoroutine(FadeMusic(fadeIn: true));

        GameObject _player = GameObject.FindGameObjectWithTag("Player");
        if (_player)
        {
            Destroy(_player);
        }
        _WinScreen.SetActive(false);
        _PausedScreen.SetActive(false);
        _GameScreen1.SetActive(false);
        _GameScreen2.SetActive(false);
        _MainMenu.SetActive(false);
        _MenuSelect.SetActive(true);

        if (ADManager.Instance)
        {
            ADManager.Instance.HideBannerTopRight();
            ADManager.Instance.HideBannerBottomRightLarge();
            ADManager.Instance.ShowBannerTopRightLarge();
            ADManager.Instance.ShowBannerTopLeft();
        }
        // Clearing the flag lets the next level load from this menu show the interstitial again.
        restartbtn = false;

        yield return null;
    }

    public void Restart()
    {
        // Reloads the same level; because the level number is unchanged, LoadLevelCoroutine keeps
        // the checkpoint and the player respawns there.
        LoadLevel(_LevelNumber);
        minimap.SetActive(false);

        if (ADManager.Instance)
        {
            ADManager.Instance.HideBannerTopRight();
            ADManager.Instance.HideBannerBottomRightLarge();
        }
    }

    /// <summary>
    /// Start of a press-and-hold; see the timer logic in Update and RestartButtonEnd.
    /// </summary>
    public void RestartButtonStart()
    {
        restartbtn = true;
        _RestartTimer = 0f;
    }

    public void RestartButtonEnd()
    {
        // A release after 1 s or more restarts the whole course; a shorter release does a
        // checkpoint Restart; -1 (already handled in Update) does nothing.
        if (_RestartTimer >= 1f)
        {
            RestartCourse();
        }
        else if (_RestartTimer >= 0f)
        {
            Restart();
        }

        _RestartTimer = -1f;
    }

    public void RestartCourse()
    {
        // Clearing the checkpoint first makes LoadLevelCoroutine spawn at "Start" with the timer
        // at 0.
        DeleteCheckpoint();

        LoadLevel(_LevelNumber);
        minimap.SetActive(false);

        if (ADManager.Instance)
        {
            ADManager.Instance.HideBannerTopRight();
            ADManager.Instance.HideBannerBottomRightLarge();
        }
    }

    public void PlayAgain()
    {
        LoadLevel(_LevelNumber);
    }

    public void SkipLevel()
    {
        // Goes through the same progress save as LoadNextLevel, so skipping also unlocks the next
        // level.
        LoadNextLevel(false);
    }

    public void LoadLevel(int levelNumber)
    {
        // The banner changes happen right away while the coroutine runs across several seconds.
        StartCoroutine(LoadLevelCoroutine(levelNumber));

        if (ADManager.Instance)
        {
            ADManager.Instance.HideBannerTopRight();
            ADManager.Instance.ShowBannerTopRightLarge();
            ADManager.Instance.HideBannerBottomRight();
        }
    }

    IEnumerator LoadLevelCoroutine(int levelNumber)
    {
        // Works because CrashedCoroutine was started by name; it stops a crash countdown that
        // would otherwise call Restart again mid-load.
        StopCoroutine("CrashedCoroutine");
        yield return new WaitForEndOfFrame();

        Time.timeScale = 1f;

        // Fade the Menu "In"
        _Overlay.gameObject.SetActive(true);
        _Overlay.canvasRenderer.SetAlpha(0.01f);

        _Overlay.CrossFadeAlpha(1f, 0f, false);
        _LoadingImage.SetActive(true);
        // The interstitial only shows on a load that follows LoadLevelSelect, not after crash,
        // finish, pause or restart-hold.
        if (!restartbtn && ADManager.Instance)
        {
            ADManager.Instance.ShowInterstitial();
        }
        _LoadingLabel.text = "LOADING";
        _LoadScreen.SetActive(true);
        _PausedScreen.SetActive(false);
        _LevelSelect1.SetActive(false);
        _LevelSelect2.SetActive(false);
        _LevelSelect3.SetActive(false);
        _LevelSelect4.SetActive(false);
        _CrashedScreen.SetActive(false);
        _WinScreen.SetActive(false);
        _GameScreen1.SetActive(false);
        _GameScreen2.SetActive(false);

        // Must run before _LevelNumber is reassigned, so the old level's checkpoint keys are the
        // ones removed; reloading the same level keeps them.
        if (levelNumber != _LevelNumber)
        {
            DeleteCheckpoint();
        }

        _LevelNumber = levelNumber;

        // Supposedly Unity cache stuff, so as you destroy things, it'll
        // remove the cached items.
        GameObject _player = GameObject.FindGameObjectWithTag("Player");

        if (_player)
        {
            // Delayed by 0.1 s; the 1 s wait below leaves it gone well before the new bike spawns.
            Destroy(_player, 0.1f);
        }

        // Pause the art so it doesn't continue for long period of time
        yield return new WaitForSeconds(1f);

        // Find all level parents which are labeled with tag "Level" and destory
        GameObject[] _levels = GameObject.FindGameObjectsWithTag("Level");
        // Every object tagged "Level" is removed, so old and new levels never overlap.
        foreach (GameObject _level in _levels)
        {
            Destroy(_level, 0.1f);
        }



        // The prefab path is "Level" plus the number, for example level 12 loads "Level12" from a
        // Resources folder.
        GameObject level = Resources.Load("Level" + levelNumber) as GameObject;

        // Pause the art so it doesn't continue for long period of time
        yield return new WaitForSeconds(3f);

        //removing loading page ads
        if (ADManager.Instance)
        {
            ADManager.Instance.HideBannerTopLeft();
            ADManager.Instance.HideBannerBottomRight();
            ADManager.Instance.HideBannerTopRightLarge();
        }

        // Spawn a new level
        Instantiate(level, Vector3.zero, Quaternion.identity);

        // We find the start position of the level
        GameObject _start = GameObject.Find("Start");

        // Check to see if we already have any _PlayerPSave keys
        if (PlayerPrefs.HasKey("CheckPoint" + _LevelNumber))
        {
            // The checkpoint key stores a GameObject name, looked up in the freshly spawned level;
            // the bike appears 2 units above it.
            GameObject _temp = GameObject.Find(PlayerPrefs.GetString("CheckPoint" + _LevelNumber));
            // Its collider is disabled before the bike spawns on it.
            _temp.GetComponent<Collider>().enabled = false;

            // Create the _Player
            Instantiate(_MotorCyclePrefab, (_temp.transform.position + new Vector3(0.0f, 2.0f, 0.0f)), Quaternion.identity);

            // Set the save time
            _LevelTimer = PlayerPrefs.GetFloat("CheckPointTime" + Instance._LevelNumber);

            // Copies the level's checkpoint name into "CurrentCheckpoint"; the else branch deletes
            // that key.
            PlayerPrefs.SetString("CurrentCheckpoint", PlayerPrefs.GetString("CheckPoint" + _LevelNumber));
            PlayerPrefs.Save();
        }
        else
        {
            // Create the _Player
            Instantiate(_MotorCyclePrefab, _start.transform.position, Quaternion.identity);

            // Set the save time
            _LevelTimer = 0f;

            PlayerPrefs.DeleteKey("CurrentCheckpoint");
        }

        // Keep track of how far they are from finish line
        _FinishTransform = GameObject.FindGameObjectWithTag("Finish").transform;
        // Reads the body through Motorcycle_Controller.Instance right after spawning the bike.
        _PlayerTransform = Motorcycle_Controller.Instance.body.transform;

        if (_FinishTransform && _PlayerTransform)
        {
            Vector3 _finishPos = _FinishTransform.position;
            _finishPos.y = 0f;

            Vector3 _playerPos = _PlayerTransform.position;
            _playerPos.y = 0f;

            // This first label includes a "Distance To Finish:" prefix that Update replaces with
            // just the number on the next frame it runs.
            _DistanceLabel.text = "Distance To Finish: " + Mathf.RoundToInt(Vector3.Distance(_finishPos, _playerPos)) + "m";
        }

        // Update level label
        _LevelLabel.text = "Level " + _LevelNumber;

        TimeSpan t2 = TimeSpan.FromSeconds(_LevelTimer);

        // Shows the restored checkpoint time, or 00:00:00 for a fresh start, before the timer
        // starts running.
        _TimeLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}",
                        t2.Minutes, t2.Seconds, t2.Milliseconds / 10) ?? "";

        // Not crashed
        _Crashed = false;

        // Fades the overlay out over 3 s while the countdown plays.
        _Overlay.CrossFadeAlpha(0.01f, 3f, false);

        CanvasGroup cG = _GameScreen1.GetComponent<CanvasGroup>();
        cG.alpha = 1f;

        StartCoroutine(FadeMusic(fadeIn: false));

        _LoadingImage.SetActive(false);
        yield return new WaitForEndOfFrame();
        // Countdown steps are one second apart; the first game screen appears at "1" and controls
        // unlock at "GO".
        _LoadingLabel.text = "3";
        yield return new WaitForEndOfFrame();
        _SFXSource.PlayOneShot(_ButtonClip);
        yield return new WaitForSeconds(1f);
        _LoadingLabel.text = "2";
        _SFXSource.PlayOneShot(_ButtonClip);
        yield return new WaitForSeconds(1f);
        _LoadingLabel.text = "1";
        _SFXSource.PlayOneShot(_ButtonClip);
        _GameScreen1.SetActive(true);
        yield return new WaitForSeconds(1f);
        _SFXSource.PlayOneShot(_CountDownClip);
        _LoadingLabel.text = "GO";
        _Overlay.gameObject.SetActive(false);
        
        if (Motorcycle_Controller.Instance != null)
        {
            Motorcycle_Controller.Instance.UnFreezeWheels();
        }
        // Activating this screen starts the timer and keyboard handling in Update; the loading
        // screen is turned off in the next step.
        _GameScreen2.SetActive(true);
        _LoadScreen.SetActive(false);

        // Recording starts only at "GO", so the countdown is not part of the ghost run.
        _PlayButton.StartRecording();
        _PlayButton.StartPlay();

        // alpha drops from 5 toward 4 by deltaTime each frame, so this loop lasts about one
        // second.
        float alpha = 5f;
        while (alpha > 4f)
        {
            cG.alpha = alpha;
            alpha = alpha - Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    public void Crashed()
    {
        // Crashes are ignored while paused, and _Crashed stops repeat calls until the next level
        // load clears it.
        if (_PausedScreen.activeSelf)
        {
            return;
        }

        // Clears the run's score and marks restartbtn, so the coming reload shows no interstitial.
        if (!_Crashed)
        {
            _Crashed = true;
            SendCollisionToParent.count = 0;
            restartbtn = true;
            dispayscore = 0;
            StartCoroutine("CrashedCoroutine");
        }
    }

    IEnumerator CrashedCoroutine()
    {
        // Counts this crash; the counter wraps at _DeathCountMax below.
        _DeathCount++;
        _CrashedSubScreen.SetActive(false);
        _SkipLevel.SetActive(false);
        _CameraShake.DoShake(0.1f);
        _CrashedLabel.gameObject.SetActive(false);
        _GameScreen1.SetActive(false);
        _GameScreen2.SetActive(false);

        _SFXSource.PlayOneShot(_CrashedClip);

        // SLow the game down
        Time.timeScale = 0.8f;

        // deltaTime is already scaled, so each step shrinks with timeScale: it decays like
        // 0.8·e^(−0.5t) and reaches 0.3 after about 2 s of real time.
        while (Time.timeScale > 0.3f)
        {
            Time.timeScale -= (Time.deltaTime * 0.5f);
            yield return new WaitForEndOfFrame();
        }

        // Moment of silence...

        _CrashedScreen.SetActive(true);

        // On every second crash GamePlay is called on ADManager and the counter starts again.
        failcount += 1;
        if (failcount == 2)
        {
            if (ADManager.Instance)
            {
                ADManager.Instance.GamePlay();
            }
            failcount = 0;
        }
        
        if (ADManager.Instance)
        {  
            ADManager.Instance.ShowBannerTopRight();
            ADManager.Instance.ShowBannerTopLeft();
            ADManager.Instance.ShowBannerBottomRightLarge();
        }

        minimap.SetActive(false);
        _PlayButton.StopRecording();
        _CrashedLabel.gameObject.SetActive(true);

        _CrashedLabel.text = "Restarting from last checkpoint in 3 seconds\n";
        _CrashedLabel.text += "Tap For More";

        // Wraps the counter back to 0 once it reaches 5.
        if (_DeathCount >= _DeathCountMax)
        {
            _DeathCount = 0;
        }

        // Counted with unscaled time because timeScale is now about 0.3.
        float t = 3f;

        while (t > 0f)
        {
            // Any key or an active _SkipLevel panel stops the auto restart and shows the sub
            // screen, leaving the choice to that screen's buttons.
            if (_SkipLevel.activeSelf || Input.anyKey)
            {
                t = 0f;
                _CrashedSubScreen.SetActive(true);
                _CrashedLabel.gameObject.SetActive(false);
            }
            else
            {
                _CrashedLabel.text = "Restarting from last checkpoint in " + Mathf.RoundToInt(t) + " seconds\n";
                _CrashedLabel.text += "Tap For More";

                // The label uses banker's rounding, so 2.5 shows "2", and 3 s shows "3".
                t -= Time.unscaledDeltaTime;

                // The restart fires at 0.5 s left, about 2.5 s after the label appears.
                if (t <= 0.5f)
                {
                    Restart();
                    yield break;
                }

                yield return new WaitForEndOfFrame();
            }
        }

        yield return null;
    }

    public void Finished()
    {
        // Marks restartbtn so the next load from the win screen skips the interstitial.
        restartbtn = true;
        dispayscore = 0;
        // A run that ends with count at 2 is worth 400; otherwise whatever score already holds is
        // added.
        if (SendCollisionToParent.count == 2)
        {
            print(score);
            score = 400;
        }

        // Example: a saved 1200 plus a score of 400 stores 1600, and score is then cleared for the
        // next run.
        float prev = PlayerPrefs.GetFloat("highscore");
        s = score + prev;
        PlayerPrefs.SetFloat("highscore", s);
        score = 0;
        SendCollisionToParent.count = 0;
        highscoretextcar.text = ("" + PlayerPrefs.GetFloat("highscore"));
        s = PlayerPrefs.GetFloat("highscore");

        // Unlocks the next level in the active group, for example finishing level 12 with lvlp2
        // and levelMax1 at 11 stores 13. It never lowers a saved value.
        if (lvlp1 == true)
        {
            int _p = PlayerPrefs.GetInt("levelMax");
            if (this._LevelNumber >= _p)
            {
                PlayerPrefs.SetInt("levelMax", (this._LevelNumber + 1));
                PlayerPrefs.Save();
            }
        }
        if (lvlp2 == true)
        {
            int _p1 = PlayerPrefs.GetInt("levelMax1");
            if (this._LevelNumber >= _p1)
            {
                PlayerPrefs.SetInt("levelMax1", (this._LevelNumber + 1));
                PlayerPrefs.Save();
            }
        }

        if (lvlp3 == true)
        {
            int _p2 = PlayerPrefs.GetInt("levelMax2");
            if (this._LevelNumber >= _p2)
            {
                PlayerPrefs.SetInt("levelMax2", (this._LevelNumber + 1));
                PlayerPrefs.Save();
            }
        }
        if (lvlp4 == true)
        {
            int _p3 = PlayerPrefs.GetInt("levelMax3");
            if (this._LevelNumber >= _p3)
            {
                PlayerPrefs.SetInt("levelMax3", (this._LevelNumber + 1));
                PlayerPrefs.Save();
            }
        }

        if (ADManager.Instance)
        {
            ADManager.Instance.GamePlay();
            ADManager.Instance.ShowBannerTopRight();
            ADManager.Instance.ShowBannerTopLeft();
            ADManager.Instance.ShowBannerBottomRightLarge();
        }
        _GameScreen1.SetActive(false);
        _GameScreen2.SetActive(false);
        _WinScreen.SetActive(true);
        highscoretext.text = ("" + PlayerPrefs.GetFloat("highscore"));
        s = PlayerPrefs.GetFloat("highscore");
        minimap.SetActive(false);
        // Remove the checkpoint since the level is finished
        DeleteCheckpoint();

        // Lets check to see if we have previous best
        if (PlayerPrefs.HasKey("best" + _LevelNumber))
        {
            // Lower time is better; the first finish always stores its time.
            if (_LevelTimer < PlayerPrefs.GetFloat("best" + _LevelNumber))
            {
                PlayerPrefs.SetFloat("best" + _LevelNumber, _LevelTimer);
                PlayerPrefs.Save();
            }
        }
        else
        {
            PlayerPrefs.SetFloat("best" + _LevelNumber, _LevelTimer);
            PlayerPrefs.Save();
        }

        // Copies the frozen timer label, since the timer stopped once the game screens were
        // hidden.
        _WinLabel.text = "YOUR TIME: " + _TimeLabel.text;
        _SFXSource.PlayOneShot(_WinClip);
    }
    public void LoadNextLevelButtonPress()
    {
        LoadNextLevel();
        
        if (ADManager.Instance)
        {
            ADManager.Instance.HideBannerTopRight();
            ADManager.Instance.HideBannerBottomRightLarge();
        }
    }

    public void LoadNextLevel()
    {
        LoadNextLevel(true);
    }

    public void LoadNextLevel(bool finished)
    {
        // Clears the checkpoint of the level just played, before _LevelNumber moves on.
        DeleteCheckpoint();

        _CrashedScreen.SetActive(false);
        _WinScreen.SetActive(false);

        // Same progress save as Finished, so reaching here via SkipLevel also unlocks the next
        // level.
        if (lvlp1 == true)
        {
            // Save progress
            int _p = PlayerPrefs.GetInt("levelMax");
            if (this._LevelNumber >= _p)
            {
                PlayerPrefs.SetInt("levelMax", (this._LevelNumber + 1));
                PlayerPrefs.Save();
            }
        }
        if (lvlp2 == true)
        {
            // Save progress
            int _p1 = PlayerPrefs.GetInt("levelMax1");
            if (this._LevelNumber >= _p1)
            {
                PlayerPrefs.SetInt("levelMax1", (this._LevelNumber + 1));
                PlayerPrefs.Save();
            }
        }

        if (lvlp3 == true)
        {
            // Save progress
            int _p2 = PlayerPrefs.GetInt("levelMax2");
            if (this._LevelNumber >= _p2)
            {
                PlayerPrefs.SetInt("levelMax2", (this._LevelNumber + 1));
                PlayerPrefs.Save();
            }
        }
        if (lvlp4 == true)
        {
            // Save progress
            int _p3 = PlayerPrefs.GetInt("levelMax3");
            if (this._LevelNumber >= _p3)
            {
                PlayerPrefs.SetInt("levelMax3", (this._LevelNumber + 1));
                PlayerPrefs.Save();
            }
        }

        // Because the number is raised before LoadLevel, the coroutine sees no change and keeps
        // any checkpoint already saved for the new level.
        _LevelNumber++;

        // With _NumberLevels at 40, finishing level 40 makes 41, which fails the test and returns
        // to level select.
        if (_LevelNumber < _NumberLevels + 1)
        {
            LoadLevel(_LevelNumber);
        }
        else
        {
            // Fade the Menu "In"
            _Overlay.gameObject.SetActive(true);
            _Overlay.canvasRenderer.SetAlpha(0.01f);

            _Overlay.CrossFadeAlpha(1f, 0f, false);
            LoadLevelSelect();
        }
    }

    public void PausePressed()
    {
        // Pauses only when timeScale is exactly 1; any other value, including 0 or the crash slow
        // motion, takes the resume branch.
        if (Time.timeScale == 1f)
        {
            restartbtn = true;
            if (ADManager.Instance)
            {
                ADManager.Instance.GamePlay();
                ADManager.Instance.ShowBannerTopRight();
                ADManager.Instance.ShowBannerBottomRightLarge();
            }
            _PausedScreen.SetActive(true);
            _GameScreen1.SetActive(false);
            _GameScreen2.SetActive(false);
            // A timeScale of 0 stops scaled timers, including _LevelTimer and the flip-text wait.
            Time.timeScale = 0f;
        }
        else
        {
            if (ADManager.Instance)
            {
                ADManager.Instance.HideBannerTopRight();
                ADManager.Instance.HideBannerBottomRightLarge();
            }
            _PausedScreen.SetActive(false);
            _GameScreen2.SetActive(true);
            Time.timeScale = 1f;
            _GameScreen1.SetActive(true);
        }
    }


    public void OnGround()
    {
        _IsOnGround = true;
    }

    public void OffGround()
    {
        _IsOnGround = false;
    }

    public void AccelerateStart()
    {
        // The input methods do nothing when no bike exists, so buttons and keys are harmless in
        // menus.
        if (Motorcycle_Controller.Instance != null)
            Motorcycle_Controller.Instance.accelerate = true;
    }

    public void AccelerateStop()
    {
        if (Motorcycle_Controller.Instance != null)
            Motorcycle_Controller.Instance.accelerate = false;
    }

    public void BrakeStart()
    {
        if (Motorcycle_Controller.Instance != null)
            Motorcycle_Controller.Instance.brake = true;
    }

    public void BrakeStop()
    {
        if (Motorcycle_Controller.Instance != null)
            Motorcycle_Controller.Instance.brake = false;
    }

    public void LeftStart()
    {
        if (Motorcycle_Controller.Instance != null)
        {
            Motorcycle_Controller.Instance.left = true;
            // leftORright is shared by both directions, so RightStop also clears it while left is
            // still held.
            Motorcycle_Controller.Instance.leftORright = true;
        }
    }

    public void LeftStop()
    {
        if (Motorcycle_Controller.Instance != null)
        {
            Motorcycle_Controller.Instance.left = false;
            Motorcycle_Controller.Instance.leftORright = false;
        }
    }

    public void RightStart()
    {
        if (Motorcycle_Controller.Instance != null)
        {
            Motorcycle_Controller.Instance.right = true;
            Motorcycle_Controller.Instance.leftORright = true;
        }
    }

    public void RightStop()
    {
        if (Motorcycle_Controller.Instance != null)
        {
            Motorcycle_Controller.Instance.right = false;
            Motorcycle_Controller.Instance.leftORright = false;
        }
    }

    IEnumerator FadeMusic(bool fadeIn)
    {
        if (fadeIn)
        {
            // Fades in at 1 volume per second to at least 0.5, for example from 0 in about 0.5 s;
            // uses scaled time, so it needs a timeScale above 0.
            while (_MusicAudioSource.volume < 0.5f)
            {
                _MusicAudioSource.volume += Time.deltaTime;

                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            // Fades out to 0 at the same rate, about 0.5 s from the fade-in level.
            while (_MusicAudioSource.volume > 0f)
            {
                _MusicAudioSource.volume -= Time.deltaTime;

                yield return new WaitForEndOfFrame();
            }
        }
        yield return null;
    }

    public void SoundButton()
    {
        // Mutes all audio globally; any volume other than exactly 1 counts as muted and is set
        // back to 1.
        if (AudioListener.volume == 1)
        {
            AudioListener.volume = 0;
            soundoff.SetActive(true);
            soundon.SetActive(false);
        }
        else
        {
            AudioListener.volume = 1;
            soundoff.SetActive(false);
            soundon.SetActive(true);
        }
    }

    public void PlayButtonSound()
    {
        _SFXSource.PlayOneShot(_ButtonClip);
    }

    public void PlayBoostSound()
    {
        _SFXSource.PlayOneShot(_BoostClip);
    }

    void DeleteCheckpoint()
    {
        // Resets the death count and removes the recording keys plus the checkpoint and
        // checkpoint-time keys of the current _LevelNumber, then saves at once.
        _DeathCount = 0;
        PlayerPrefs.DeleteKey("recording distance");
        PlayerPrefs.DeleteKey("recording");
        PlayerPrefs.DeleteKey("currentTime");
        PlayerPrefs.DeleteKey("CheckPoint" + _LevelNumber);
        PlayerPrefs.DeleteKey("CheckPointTime" + _LevelNumber);
        PlayerPrefs.Save();
    }

    public void mode1()
    {
        // Each mode shows its level panel and world background, builds its button range and sets
        // its lvlp flag; mode1 starts the button coroutine first, the others after the panel
        // switch.
        StartCoroutine(PopulateLevelButtons());

        _ModeSelect.SetActive(false);
        _LevelSelect1.SetActive(true);
        forest.SetActive(true);
        city.SetActive(false);
        desert.SetActive(false);
        water.SetActive(false);
        // Exactly one flag is set so only this group's progress key advances.
        lvlp1 = true;
        lvlp2 = false;
        lvlp3 = false;
        lvlp4 = false;
    }

    public void mode2()
    {
        _ModeSelect.SetActive(false);
        _LevelSelect2.SetActive(true);
        StartCoroutine(PopulateLevelButtons2());
        forest.SetActive(false);
        city.SetActive(true);
        desert.SetActive(false);
        water.SetActive(false);
        lvlp1 = false;
        lvlp2 = true;
        lvlp3 = false;
        lvlp4 = false;
    }

    public void mode3()
    {
        _ModeSelect.SetActive(false);
        _LevelSelect3.SetActive(true);
        StartCoroutine(PopulateLevelButtons3());
        forest.SetActive(false);
        city.SetActive(false);
        desert.SetActive(true);
        water.SetActive(false);
        lvlp3 = true;
        lvlp1 = false;
        lvlp2 = false;
        lvlp4 = false;
    }

    public void mode4()
    {
        _ModeSelect.SetActive(false);
        _LevelSelect4.SetActive(true);
        StartCoroutine(PopulateLevelButtons4());
        forest.SetActive(false);
        city.SetActive(false);
        desert.SetActive(false);
        water.SetActive(true);
        lvlp4 = true;
        lvlp1 = false;
        lvlp2 = false;
        lvlp3 = false;
    }
    public void Carplay()
    {
        // Picks the bike prefab from whichever garage car is active, testing car1 first; if none
        // is active the previous prefab stays. Every car uses the same ghost prefab for playback.
        if (car1.activeInHierarchy)
        {
            _MotorCyclePrefab = _MotoPrefab;
            // The ghost's InputVCR is what PlayButton plays back.
            _PlayButton.playbackCharacterPrefab = _MotoGhostPrefab.GetComponent<InputVCR>();
        }
        else if (car2.activeInHierarchy)
        {
            _MotorCyclePrefab = _MotoPrefab1;
            _PlayButton.playbackCharacterPrefab = _MotoGhostPrefab.GetComponent<InputVCR>();
        }
        else if (car3.activeInHierarchy)
        {
            _MotorCyclePrefab = _MotoPrefab2;
            _PlayButton.playbackCharacterPrefab = _MotoGhostPrefab.GetComponent<InputVCR>();
        }
        else if (car4.activeInHierarchy)
        {
            _MotorCyclePrefab = _MotoPrefab3;
            _PlayButton.playbackCharacterPrefab = _MotoGhostPrefab.GetComponent<InputVCR>();
        }
        _CarSelect.SetActive(false);
        cargarage.SetActive(false);
        playercamera.SetActive(true);
        bg.SetActive(true);
        _ModeSelect.SetActive(true);
        if (ADManager.Instance)
            ADManager.Instance.ShowBannerBottomRight();
    }

    public void Next()
    {
        // Steps the garage from one car to the next; cars 2, 3 and 4 are selectable only if "u1",
        // "u2" or "u3" is 1, otherwise their lock panel shows and select is hidden.
        if (car1.activeInHierarchy)
        {
            car1.SetActive(false);
            c1.SetActive(false);
            c2.SetActive(true);
            car2.SetActive(true);

            // "u1" is set by carunlock1.
            if (PlayerPrefs.GetInt("u1") == 1)
            {
                cl1.SetActive(false);
                CU1.SetActive(true);
                selectbtn.SetActive(true);
            }
            else
            {
                cl1.SetActive(true);
                CU1.SetActive(false);
                selectbtn.SetActive(false);
            }
            prebtn.SetActive(true);
        }
        else if (car2.activeInHierarchy)
        {
            car3.SetActive(true);
            car2.SetActive(false);
            c2.SetActive(false);
            c3.SetActive(true);
            if (PlayerPrefs.GetInt("u2") == 1)
            {
                cl2.SetActive(false);
                CU2.SetActive(true);
                selectbtn.SetActive(true);
            }
            else
            {
                cl2.SetActive(true);
                CU2.SetActive(false);
                selectbtn.SetActive(false);
            }
        }
        else if (car3.activeInHierarchy)
        {
            car4.SetActive(true);
            car3.SetActive(false);
            c3.SetActive(false);
            c4.SetActive(true);
            if (PlayerPrefs.GetInt("u3") == 1)
            {
                cl3.SetActive(false);
                CU3.SetActive(true);
                selectbtn.SetActive(true);
            }
            else
            {
                cl3.SetActive(true);
                CU3.SetActive(false);
                selectbtn.SetActive(false);
            }
            // car4 is the last one, so the next button is hidden here.
            nextbtn.SetActive(false);
        }
    }

    public void previous()
    {
        // Mirror of Next; going back to car1 always shows select, since the first car has no lock
        // key.
        if (car4.activeInHierarchy)
        {
            car4.SetActive(false);
            car3.SetActive(true);
            c4.SetActive(false);
            c3.SetActive(true);
            if (PlayerPrefs.GetInt("u2") == 1)
            {
                cl2.SetActive(false);
                CU2.SetActive(true);
                selectbtn.SetActive(true);
            }
            else
            {
                cl2.SetActive(true);
                CU2.SetActive(false);
                selectbtn.SetActive(false);
            }
            nextbtn.SetActive(true);
        }
        else if (car3.activeInHierarchy)
        {
            car3.SetActive(false);
            car2.SetActive(true);
            c3.SetActive(false);
            c2.SetActive(true);
            if (PlayerPrefs.GetInt("u1") == 1)
            {
                cl1.SetActive(false);
                CU1.SetActive(true);
                selectbtn.SetActive(true);
            }
            else
            {
                cl1.SetActive(true);
                CU1.SetActive(false);
                selectbtn.SetActive(false);
            }
        }
        else if (car2.activeInHierarchy)
        {
            car2.SetActive(false);
            car1.SetActive(true);
            c2.SetActive(false);
            c1.SetActive(true);
            prebtn.SetActive(false);
            nextbtn.SetActive(true);
            // car1 needs no unlock check.
            selectbtn.SetActive(true);
        }
    }
    public void playmenu()
    {
        // Swaps the menu camera for the garage view.
        _MenuSelect.SetActive(false);
        _CarSelect.SetActive(true);
        cargarage.SetActive(true);
        playercamera.SetActive(false);
        bg.SetActive(false);
        if (ADManager.Instance)
        {
            ADManager.Instance.HideBannerTopRightLarge();
            ADManager.Instance.ShowBannerTopRight();
        }
    }

    public void Exit()
    {
        _MenuSelect.SetActive(false);
        // Shows the exit confirmation; Yes and No answer it.
        _ExitSelect.SetActive(true);
        if (ADManager.Instance)
            ADManager.Instance.Exit();
    }

    public void Yes()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }

    public void No()
    {
        _MenuSelect.SetActive(true);
        _ExitSelect.SetActive(false);
    }

    public void backcar()
    {
        bg.SetActive(true);
        _MenuSelect.SetActive(true);
        _CarSelect.SetActive(false);
        cargarage.SetActive(false);
        playercamera.SetActive(true);
        if (ADManager.Instance)
        {
            ADManager.Instance.HideBannerTopRight();
            ADManager.Instance.ShowBannerTopRightLarge();
        }
    }

    public void backmode()
    {
        // Returns from world select to the garage and restores its camera.
        _CarSelect.SetActive(true);
        cargarage.SetActive(true);
        playercamera.SetActive(false);
        _ModeSelect.SetActive(false);
        if (ADManager.Instance)
            ADManager.Instance.HideBannerBottomRight();
        bg.SetActive(false);
    }

    public void backlevel1()
    {
        _ModeSelect.SetActive(true);
        _LevelSelect1.SetActive(false);
    }

    public void backlevel2()
    {
        _ModeSelect.SetActive(true);
        _LevelSelect2.SetActive(false);
    }

    public void backlevel3()
    {
        _ModeSelect.SetActive(true);
        _LevelSelect3.SetActive(false);
    }

    public void backlevel4()
    {
        _ModeSelect.SetActive(true);
        _LevelSelect4.SetActive(false);
    }

    public void carunlock1()
    {
        // The saved highscore total is the currency: 5000 here, 10000 and 15000 for the other two
        // cars, for example 12000 minus 10000 leaves 2000.
        if (s >= 5000)
        {
            PlayerPrefs.SetInt("u1", 1);
            s -= 5000;
            // Writes the lower total back so the spend persists with the unlock.
            PlayerPrefs.SetFloat("highscore", s);
            highscoretextcar.text = ("" + PlayerPrefs.GetFloat("highscore"));
            cl1.SetActive(false);
            selectbtn.SetActive(true);
        }
        else
        {
            cashfailpanel.SetActive(true);
        }
    }

    public void carunlock2()
    {
        if (s >= 10000)
        {
            PlayerPrefs.SetInt("u2", 1);
            s -= 10000;
            PlayerPrefs.SetFloat("highscore", s);
            highscoretextcar.text = ("" + PlayerPrefs.GetFloat("highscore"));
            cl2.SetActive(false);
            selectbtn.SetActive(true);
        }
        else
        {
            cashfailpanel.SetActive(true);
        }
    }

    public void carunlock3()
    {
        if (s >= 15000)
        {
            PlayerPrefs.SetInt("u3", 1);
            s -= 15000;
            PlayerPrefs.SetFloat("highscore", s);
            highscoretextcar.text = ("" + PlayerPrefs.GetFloat("highscore"));
            cl3.SetActive(false);
            selectbtn.SetActive(true);
        }
        else
        {
            cashfailpanel.SetActive(true);
        }
    }

    public void cashok()
    {
        cashfailpanel.SetActive(false);
    }

    public void rateus()
    {
        // Opens a fixed external page in the system browser; policy does the same for another
        // page.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.bikestunts");
    }

    public void policy()
    {
        Application.OpenURL("https://studio.example/privacy-policy.html");
    }

    IEnumerator fliptextcall()
    {
        // Scaled-time wait, so while paused the flip text stays visible until play resumes.
        yield return new WaitForSeconds(0.5f);
        fliptext.SetActive(false);
    }
}
