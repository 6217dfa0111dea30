/*
 * Plays levels through the text commands that GameTest.Do passes to Program.Run, then checks the
 * menu labels, the bike, the scene and saved PlayerPrefs. Play reaches a running level by going
 * through the menus and the chosen world's list, then waiting out the load countdown. Most tests
 * then simulate contacts with touch and leave, place the body with move, and let time pass with
 * wait. Two helpers here read an object's x position and wait for the ghost bike to appear.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    static float X(string name) => Find(name).transform.position.x;

    /// <summary>
    /// Polls in 0.1 s steps until the ghost clone exists, for at most 200 steps (20 s of game
    /// time). It returns quietly if none appears, so the assertions after it are what fail.
    /// </summary>
    void WaitForGhost()
    {
        for (int i = 0; i < 200 && Find("MotoGhost(Clone)") == null; i++)
            Do("wait 0.1");
    }

    [Fact]
    public void LevelLoadsWithCountdownAndFreesTheWheelsAtGo()
    {
        ToLevelList();
        // Two interstitials in all: the splash already showed one, and the level load shows the
        // second. At 4.1 s the countdown reads "3", and the wheels are still frozen.
        Do("level 1", "wait 4.1");
        Assert.Equal(2, Count("Ad: interstitial shown"));
        Assert.True(Active("_LoadScreen"));
        Assert.Equal("3", menu._LoadingLabel.text);
        Assert.Equal(new Vector3(0f, 2f, 0f), Bike.body.transform.position);
        Assert.Equal("Level 1", menu._LevelLabel.text);
        // 200m is the finish's x of 200 (see the minimap test) minus the bike's start x of 0.
        Assert.Equal("Distance To Finish: 200m", menu._DistanceLabel.text);
        Assert.True(Bike.rearWheel.freezeRotation);
        Do("wait 3");
        Assert.Equal("GO", menu._LoadingLabel.text);
        Assert.Equal(1, Count("Sound: CountDown"));
        Assert.False(Bike.rearWheel.freezeRotation || Active("_LoadScreen"));
        Assert.True(Active("_GameScreen2"));
    }

    [Fact]
    public void LevelLoadsWithoutAnAdManager()
    {
        // Destroying the ad manager first checks that loading still succeeds without it. Any
        // exception written to the log fails the test.
        Object.Destroy(Find("ADManager"));
        Play();
        Assert.True(Active("_GameScreen2") && Bike);
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void ControlsSpinTheWheelsAndLeanTheBody()
    {
        Play();
        Do("press UpArrow", "wait 1.5");
        Assert.True(Bike.accelerate);
        // 60 is the rear wheel's normal maxAngularVelocity in the boost test, and Rigidbody.Step
        // clamps spin to that cap. The comparison uses three decimal places.
        Assert.Equal(60f, Bike.frontWheel.angularVelocity.magnitude, 3);
        Assert.InRange(Bike.rearWheel.angularVelocity.magnitude, 30f, 60f);
        Assert.Equal(1f, Bike._ThrottleAudio.volume);
        Assert.True(Bike._ThrottleAudio.pitch > 1f);
        Assert.Equal(20f, Bike.exhaustParticle.emission.rateOverTime);
        Do("release UpArrow", "wait 0.1");
        Assert.False(Bike.accelerate);
        Assert.Equal(1f, Bike.exhaustParticle.emission.rateOverTime);
        Assert.Equal(0.2f, Bike._IdleAudio.volume);
        // Touching the ground sets onGround. A 0.2 s left press on the ground should then leave
        // 0.08 of z spin, and the right press in the air only 0.04.
        Do("touch rearWheel Ground", "wait 0.02", "call MenuManager LeftStart", "wait 0.2", "call MenuManager LeftStop");
        Assert.True(menu._IsOnGround && Bike.onGround);
        Assert.Equal(0.08f, Bike.body.angularVelocity.z, 3);
        Do("leave rearWheel Ground", "wait 0.02", "call MenuManager RightStart", "wait 0.2", "call MenuManager RightStop");
        Assert.False(menu._IsOnGround || Bike.onGround);
        Assert.Equal(0.04f, Bike.body.angularVelocity.z, 3);
        Do("call MenuManager BrakeStart");
        Assert.True(Bike.brake);
    }

    [Fact]
    public void HudCountsTimeAndDistance()
    {
        Play();
        // Moving the body to x 50 leaves 200 - 50 = 150m to go. The time label is minutes, seconds
        // and two more digits.
        Do("wait 2", "move body 50 1 0", "wait 0.1");
        Assert.Matches(@"^00:02:\d\d$", menu._TimeLabel.text);
        Assert.Equal("150m", menu._DistanceLabel.text);
    }

    [Fact]
    public void FlipCountsOnlyPastTwoHundredTen()
    {
        Play();
        // Turning to 200 and back does not count as a flip, but 215 does. That flip adds 100 to
        // the score and to the saved highscore, and the flip text hides within 0.6 s.
        Do("move body 0 2 0 200", "wait 0.1", "move body 0 2 0 10", "wait 0.1");
        Assert.False(Active("fliptext"));
        Do("move body 0 2 0 215", "wait 0.1", "move body 0 2 0 10", "wait 0.1");
        Assert.True(Active("fliptext"));
        Assert.Equal("100", menu.highscoretextgameplay.text);
        Assert.Equal(100f, PlayerPrefs.GetFloat("highscore"));
        Do("wait 0.6");
        Assert.False(Active("fliptext"));
    }

    [Fact]
    public void CoinIsTakenOnce()
    {
        Play();
        // The second touch by the other wheel adds nothing, so the score is one coin's 200.
        // Collider and sprite turn off, while the coin's audio and first child stay on.
        Do("touch frontWheel coin1", "wait 0.1", "touch rearWheel coin1", "wait 0.1");
        Assert.Equal("200", menu.highscoretextgameplay.text);
        GameObject coin = Find("coin1");
        Assert.False(coin.GetComponent<BoxCollider>().enabled || coin.GetComponent<SpriteRenderer>().enabled);
        Assert.True(coin.GetComponent<AudioSource>().enabled && coin.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void CheckpointSavesAndRespawnUsesItsTime()
    {
        Play();
        // The checkpoint is reached after 1 s, so its saved time falls between 0.9 and 1.2 s and
        // also becomes currentTime.
        Do("wait 1", "touch Moto(Clone) CheckpointA");
        Assert.Equal("CheckpointA", PlayerPrefs.GetString("CheckPoint1"));
        float time = PlayerPrefs.GetFloat("CheckPointTime1");
        Assert.InRange(time, 0.9f, 1.2f);
        Assert.Equal(time, PlayerPrefs.GetFloat("currentTime"));
        Do("press R", "release R", "wait 4.1");
        // Respawning with R puts the body at CheckpointA's x of 60 and restores the saved timer.
        // It also leaves that checkpoint's collider off.
        Assert.Equal(new Vector3(60f, 4f, 0f), Bike.body.transform.position);
        Assert.Equal(time, menu._LevelTimer);
        Assert.False(Find("CheckpointA").GetComponent<Collider>().enabled);
        // A checkpoint touched after a crash does not replace the saved one.
        Do("wait 3", "touch frontWheel bomb", "touch Moto(Clone) CheckpointB");
        Assert.Equal("CheckpointA", PlayerPrefs.GetString("CheckPoint1"));
    }

    [Theory]
    [InlineData("frontWheel bomb")]
    [InlineData("rearWheel hurdle")]
    [InlineData("rider Ground")]
    [InlineData("rider prop")]
    public void CrashThrowsTheRiderAndRestarts(string contact)
    {
        // The rider touching a coin does not crash the bike, so the crash comes from the contact
        // under test. Only the bomb lights the front wheel's flame.
        Play();
        Do("touch rider coin1", "touch " + contact, "wait 0.1");
        Assert.True(Bike.crashed && !Bike.isControllable && !Bike.rider.isKinematic);
        Assert.Null(CameraController.Instance._Target);
        Assert.True(Time.timeScale < 0.8f);
        Assert.Equal(contact == "frontWheel bomb", Bike.frontWheel.GetComponent<SendCollisionToParent>().flame.activeSelf);
        // After 2.5 s the crash label counts down. After 3 s more the load screen shows, and after
        // 7 s more the bike is no longer crashed.
        Do("wait 2.5");
        Assert.StartsWith("Restarting from last checkpoint in", menu._CrashedLabel.text);
        Do("wait 3");
        Assert.True(Active("_LoadScreen"));
        Do("wait 7");
        Assert.False(Bike.crashed);
    }

    [Fact]
    public void KeyStopsTheCrashCountdown()
    {
        Play();
        // Pressing A during the countdown cancels it. After 5 s the crash screen is still up, with
        // no label and no load screen.
        Do("touch frontWheel bomb", "wait 2.5", "press A", "wait 5");
        Assert.True(Active("_CrashedSubScreen"));
        Assert.False(Active("_CrashedLabel") || Active("_LoadScreen"));
    }

    [Fact]
    public void EverySecondCrashShowsAnAd()
    {
        Play();
        // The first crash shows no video ad. The second crash, 13 s later and after the respawn,
        // shows one.
        Do("touch frontWheel bomb", "wait 5");
        Assert.Equal(0, Count("Ad: video shown"));
        Do("wait 8", "touch frontWheel bomb", "wait 2.5");
        Assert.Equal(1, Count("Ad: video shown"));
    }

    [Fact]
    public void FinishShowsTheWinScreenAndOpensTheNextLevel()
    {
        Play();
        // Two coins at 200 each give the saved highscore of 400. Finishing opens level 2 through
        // levelMax.
        Do("touch frontWheel coin1", "touch frontWheel coin2", "wait 1", "touch rider Finish");
        Assert.False(Bike.isControllable);
        Assert.True(Active("_WinScreen"));
        Assert.Matches(@"^YOUR TIME: 00:01:\d\d$", menu._WinLabel.text);
        Assert.Equal(menu._LevelTimer, PlayerPrefs.GetFloat("best1"));
        Assert.Equal(2, PlayerPrefs.GetInt("levelMax"));
        Assert.Equal(400f, PlayerPrefs.GetFloat("highscore"));
        Do("call MenuManager LoadNextLevelButtonPress", "wait 7.1");
        Assert.Equal("Level 2", menu._LevelLabel.text);
        // Finishing level 2 with no coins leaves the highscore at 400.
        Do("touch rider Finish");
        Assert.Equal(400f, PlayerPrefs.GetFloat("highscore"));
    }

    [Fact]
    public void BestTimeIsKeptOnlyWhenBetter()
    {
        Play();
        Do("wait 1", "touch rider Finish");
        float best = PlayerPrefs.GetFloat("best1");
        // A run 2 s slower does not replace best1. A run that finishes after only 0.5 s does.
        Do("call MenuManager PlayAgain", "wait 7.1", "wait 2", "touch rider Finish");
        Assert.Equal(best, PlayerPrefs.GetFloat("best1"));
        Do("call MenuManager PlayAgain", "wait 7.1", "wait 0.5", "touch rider Finish");
        Assert.True(PlayerPrefs.GetFloat("best1") < best);
    }

    [Fact]
    public void SkipLevelLoadsAndOpensTheNextLevel()
    {
        Play();
        Do("touch frontWheel bomb", "wait 2.5", "press A", "call MenuManager SkipLevel", "wait 7.1");
        Assert.Equal("Level 2", menu._LevelLabel.text);
        Assert.Equal(2, PlayerPrefs.GetInt("levelMax"));
    }

    [Fact]
    public void NextAfterTheLastLevelShowsTheList()
    {
        PlayerPrefs.SetInt("levelMax3", 40);
        // Play(40) opens world (40 - 1) / 10 + 1 = 4, whose progress key levelMax3 was set to 40
        // so the level is unlocked.
        Play(40);
        Do("touch rider Finish", "call MenuManager LoadNextLevelButtonPress", "wait 0.1");
        Assert.True(Active("_MenuSelect"));
        Assert.Equal(41, PlayerPrefs.GetInt("levelMax3"));
    }

    [Fact]
    public void HoldingRestartRestartsTheCourse()
    {
        Play();
        // Holding restart for 0.5 s restarts from the checkpoint at x 60. Holding it for 1.1 s
        // clears the checkpoint and starts from x 0, leaving one Player-tagged object.
        Do("touch Moto(Clone) CheckpointA", "call MenuManager RestartButtonStart", "wait 0.5", "call MenuManager RestartButtonEnd", "wait 7.1");
        Assert.Equal(60f, Bike.body.transform.position.x);
        Do("call MenuManager RestartButtonStart", "wait 1.1", "call MenuManager RestartButtonEnd", "wait 7.1");
        Assert.False(PlayerPrefs.HasKey("CheckPoint1"));
        Assert.Equal(0f, Bike.body.transform.position.x);
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
    }

    [Fact]
    public void PauseStopsTimeAndResumes()
    {
        Play();
        // Escape toggles pause, and the level timer stays frozen over a 1 s wait while paused.
        Do("press Escape", "release Escape");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Active("_PausedScreen"));
        float time = menu._LevelTimer;
        Do("wait 1");
        Assert.Equal(time, menu._LevelTimer);
        Do("press Escape", "release Escape");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Active("_GameScreen2"));
        Do("call MenuManager PausePressed");
        Assert.True(Active("_PausedScreen"));
    }

    [Fact]
    public void MainMenuFromALevelRemovesTheBike()
    {
        Play();
        Do("wait 1", "call MenuManager LoadMainMenu", "wait 0.1");
        Assert.False(Bike);
        Assert.True(Active("_MainMenu"));
        Assert.True(PlayerPrefs.HasKey("recording"));
    }

    [Fact]
    public void GhostReplaysTheLastRunInStep()
    {
        Play();
        // The body is at x 10 for one second and at 20 for the next. The ghost replays this: x 0
        // at first, 10 half a second later and 20 a second after that.
        Do("move body 10 2 0", "wait 1", "move body 20 2 0", "wait 1", "touch frontWheel bomb");
        WaitForGhost();
        Assert.Equal(0f, X("MotoGhost(Clone)"));
        Do("wait 0.5");
        Assert.Equal(10f, X("MotoGhost(Clone)"));
        Do("wait 1");
        Assert.Equal(20f, X("MotoGhost(Clone)"));
        Do("touch rider Finish", "call MenuManager LoadNextLevelButtonPress", "wait 7.1");
        Assert.Null(Find("MotoGhost(Clone)"));
    }

    [Fact]
    public void GhostStartsFromTheCheckpointTime()
    {
        Play();
        // The run recorded from CheckpointA starts the ghost at that checkpoint's x of 20. The
        // respawn destroys the old ghost and spawns a new one.
        Do("move body 20 2 0", "wait 1", "touch Moto(Clone) CheckpointA", "wait 0.5", "move body 30 2 0", "wait 0.5", "touch frontWheel bomb");
        WaitForGhost();
        GameObject ghost = Find("MotoGhost(Clone)");
        Assert.Equal(20f, X("MotoGhost(Clone)"));
        Do("wait 1");
        Assert.Equal(30f, X("MotoGhost(Clone)"));
        Do("press R", "release R", "wait 7.1");
        Assert.False(ghost);
        Assert.NotNull(Find("MotoGhost(Clone)"));
    }

    [Fact]
    public void BoostRaisesTheCapForTwoSeconds()
    {
        Play();
        // Boost 1.5 lifts the rear wheel's cap from 60 to 90, which is 60 times 1.5. The cap is
        // back at 60 after 2.1 s.
        Do("call Moto(Clone) Boost 1.5");
        Assert.Contains("Sound: Boost", log.ToString());
        Assert.Equal(90f, Bike.rearWheel.maxAngularVelocity);
        Do("wait 2.1");
        Assert.Equal(60f, Bike.rearWheel.maxAngularVelocity);
    }
}
