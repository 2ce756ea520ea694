/*
 * xUnit tests that run the example game's scenes frame by frame, calling the scripts' public
 * methods and checking active flags, texts, slider values, the time scale and stored prefs. Scene
 * loads keep statics, so the constructor resets the static state of the scripts and the stubs
 * before calling Game.Boot, which reloads the menu. Because that state is shared, the assembly
 * runs its tests one at a time. The helpers find a script in the loaded scene, open the play
 * scene, and drop a live copy of a prefab onto the fish for one frame.
 */
using System;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test boots the game as the start does and plays it through the scripts' public methods.
public class GameTests
{
    public GameTests()
    {
        // Scene loads keep statics, so values left by the previous test are reset here. Tests that
        // need the intro or the pickup hints set "help" or "help2" back to 0 before opening play.
        Time.timeScale = 1;
        Input.acceleration = new Vector3(0, 0, 0);
        Spaceship.life = 0;
        admanager.count = 0;
        start.musicactive = true;
        manager.pause = false;
        RewardBasedVideoAd.nofill = false;
        Application.hasQuit = false;
        PlayerPrefs.SetInt("help", 1);
        PlayerPrefs.SetInt("help2", 1);
        PlayerPrefs.SetFloat("highscore", 0);
        Game.Boot();
    }

    static T Find<T>()
    {
        // The first match in object order and then component order, including inactive objects;
        // default (null) when the scene has none.
        return Engine.objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    static void Shown(bool on, params GameObject[] objects)
    {
        // This checks each object's own flag, not activeInHierarchy, so a child whose flag is on
        // counts as shown even while its parent is hidden.
        Assert.All(objects, o => Assert.Equal(on, o.activeSelf));
    }

    static Spaceship Play()
    {
        Find<start>().LoadLevel(1);
        // The loading operation reaches 0.9 in three frames and the scene is switched in the
        // fourth, so the six frames of 0.1 s are enough.
        Game.Wait(0.1f);
        Assert.Equal(1, Application.loadedLevel);
        return Find<Spaceship>();
    }

    // A copy of a prefab or pickup set on the fish for one frame.
    static GameObject Touch(GameObject original)
    {
        // The prefabs and pickups are inactive templates, so the copy is switched on and placed on
        // the fish. Physics runs only while the time scale is above 0, so the touch needs a
        // running clock.
        GameObject o = UnityEngine.Object.Instantiate(original);
        o.SetActive(true);
        o.transform.position = Find<Spaceship>().transform.position;
        Engine.Frame();
        return o;
    }

    static GameObject[] Enemies()
    {
        // Prefabs made by Boot are not in Engine.objects, so only copies in the scene are counted.
        return Engine.objects.Where(o => o.tag == "enemy").ToArray();
    }

    [Fact]
    public void HelpShowsTheScrollAndHidesFiveButtons()
    {
        start s = Find<start>();
        s.ShowHelp();
        Shown(true, s.scroll, s.startbutton, s.scorebutton);
        Shown(false, s.sharebutton, s.helpbutton, s.musicbutton, s.aboutbutton, s.quitebutton);
        s.helpclose();
        Shown(false, s.scroll);
        Shown(true, s.sharebutton, s.helpbutton, s.musicbutton, s.aboutbutton, s.quitebutton);
    }

    [Fact]
    public void AboutShowsItsScreenAndHidesSevenButtons()
    {
        start s = Find<start>();
        GameObject[] buttons = { s.scorebutton, s.startbutton, s.aboutbutton, s.musicbutton, s.sharebutton, s.helpbutton, s.quitebutton };
        s.about();
        Shown(true, s.aboutscreen);
        Shown(false, buttons);
        s.aboutclose();
        Shown(false, s.aboutscreen);
        Shown(true, buttons);
    }

    [Fact]
    public void HighScoreShowsTheStoredScoreRounded()
    {
        PlayerPrefs.SetFloat("highscore", 123.6f);
        start s = Find<start>();
        s.highscore();
        Assert.Equal("124", s.score.text);
        Shown(true, s.scorescreen, s.musicbutton, s.sharebutton);
        Shown(false, s.startbutton, s.scorebutton, s.aboutbutton, s.helpbutton, s.quitebutton);
        s.highscoreoff();
        Shown(false, s.scorescreen);
        Shown(true, s.startbutton, s.scorebutton, s.aboutbutton, s.helpbutton, s.quitebutton);
    }

    [Fact]
    public void MusicChoiceCarriesAcrossScenes()
    {
        start s = Find<start>();
        s.Toggle_change(false);
        // The choice is held in the static start.musicactive, which survives the load into play,
        // so play's toggle also starts off.
        Engine.Frame();
        Assert.False(s.musictoggle.isOn);
        Shown(false, s.music);
        Play();
        manager m = Find<manager>();
        Assert.False(m.toggle.GetComponent<UnityEngine.UI.Toggle>().isOn);
        Shown(false, m.music);
        m.Toggle_change(true);
        Assert.True(start.musicactive);
        Shown(true, m.music);
    }

    [Fact]
    public void LoadLevelShowsTheBarAndOpensThePlayScene()
    {
        Time.timeScale = 0;
        start s = Find<start>();
        s.LoadLevel(1);
        Assert.Equal(1, Time.timeScale);
        Shown(true, s.loadingScreen);
        // Progress rises by 0.3 each frame and the scene loads once it reaches 0.9. After two
        // frames the bar reads 1/3.
        Engine.Frame();
        Engine.Frame();
        Assert.Equal(1 / 3f, s.slider.value, 3);
        Game.Wait(0.1f);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Find<start>().quite();
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void IntroPlaysOnceInTurn()
    {
        PlayerPrefs.SetInt("help", 0);
        // With "help" at 0 the intro shows one hint a second in turn, and all are hidden by 3.6 s.
        Spaceship ship = Play();
        Game.Wait(1);
        Shown(true, ship.helpobject);
        Game.Wait(1);
        Shown(false, ship.helpobject, ship.fishhelp);
        Shown(true, ship.avoid);
        Game.Wait(1);
        Shown(false, ship.avoid);
        Shown(true, ship.fishhelp);
        Game.Wait(0.6f);
        Shown(false, ship.helpobject, ship.avoid, ship.fishhelp);
        Find<manager>().Resetlevel();
        // The reloaded scene keeps its help object hidden, so the intro does not play a second
        // time.
        Game.Wait(0.1f);
        Shown(false, Find<Spaceship>().helpobject);
    }

    [Fact]
    public void TiltSteersWithinTheLimits()
    {
        Spaceship ship = Play();
        Input.acceleration = new Vector3(0.5f, 0, 0);
        Engine.Frame();
        Engine.Frame();
        // Two frames let the new scene's Start run before the velocity is read. At 100 units a
        // second, one second would carry the fish far past 13, so 13 and -20 are the steering
        // limits, the same x values as spawn 0 and spawn 1.
        Assert.Equal(100, ship.GetComponent<Rigidbody2D>().velocity.x);
        Game.Wait(1);
        Assert.Equal(13, ship.transform.position.x);
        Input.acceleration = new Vector3(-1, 0, 0);
        Game.Wait(1);
        Assert.Equal(-20, ship.transform.position.x);
    }

    [Fact]
    public void ScoreCountsAndLevelsUp()
    {
        Play();
        score sc = Find<score>();
        Game.Wait(1);
        Assert.Equal("10", sc.scoreText.text);
        // A score of 500 shows level 2 and a score of 1000 shows level 3, and enemymove.movespeed
        // is a static that stays 80 after the panel hides 4.5 s later.
        score.Score = 500;
        Engine.Frame();
        Assert.Equal("2", sc.level.text);
        Assert.Equal(80, enemymove.movespeed);
        Shown(true, sc.levelpanel, sc.levelupaudio);
        Assert.Equal(score.Score, PlayerPrefs.GetFloat("highscore"));
        Game.Wait(4.5f);
        Shown(false, sc.levelpanel);
        Assert.Equal(80, enemymove.movespeed);
    }

    [Fact]
    public void LevelUpIsSilentWithMusicOffAndAnUnbeatenHighScoreStays()
    {
        start.musicactive = false;
        PlayerPrefs.SetFloat("highscore", 9999);
        Play();
        score.Score = 1000;
        Engine.Frame();
        score sc = Find<score>();
        Assert.Equal("3", sc.level.text);
        Shown(true, sc.levelpanel);
        Shown(false, sc.levelupaudio);
        Assert.Equal(9999, PlayerPrefs.GetFloat("highscore"));
    }

    [Fact]
    public void SidesScrollAndSpawnFallingEnemies()
    {
        Play();
        GameObject side = Find<sides>().gameObject;
        float y = side.transform.position.y;
        Engine.Frame();
        // One frame at time scale 1 moves a segment down 50/60, which is 50 units a second.
        Assert.Equal(50 / 60f, y - side.transform.position.y, 3);
        Game.Wait(3.5f);
        GameObject[] enemies = Enemies();
        Assert.NotEmpty(enemies);
        // At score 0, each enemy comes from x -20, mirrored with a negative x scale, or from x 13
        // with a positive scale.
        Assert.All(enemies, e => Assert.True(e.transform.position.x == -20 ? e.transform.localScale.x < 0 : e.transform.position.x == 13 && e.transform.localScale.x > 0));
        GameObject pickup = UnityEngine.Object.Instantiate(Find<sides>().boosterobject);
        pickup.SetActive(true);
        Engine.Frame();
        float ey = enemies[0].transform.position.y, py = pickup.transform.position.y;
        Engine.Frame();
        // Enemies fall 1.5 a frame, or 90 a second, while a pickup falls at the segments' 50 a
        // second.
        Assert.Equal(1.5f, ey - enemies[0].transform.position.y, 3);
        Assert.Equal(50 / 60f, py - pickup.transform.position.y, 3);
    }

    [Fact]
    public void SegmentJumpsAboveTheHighestAndMoreEnemiesComeWithTheScore()
    {
        Play();
        score.Score = 1001;
        sides[] all = Engine.objects.Select(o => o.GetComponent<sides>()).Where(s => s != null).ToArray();
        Game.Wait(3.5f);
        float[] y = all.Select(s => s.transform.position.y).OrderBy(v => v).ToArray();
        // Without a jump, the segment that started at y 0 would be at 0 - 3.5 * 50 = -175 after
        // 3.5 s, so any value above -169 means it was moved up, and the checks below place it 100
        // from its neighbours.
        Assert.True(y[0] > -169, "the lowest segment jumped");
        Assert.InRange(y[1] - y[0], 99, 101);
        Assert.InRange(y[2] - y[1], 99, 101);
        GameObject[] spawns = all[0].spawnPositions;
        // At score 1001 three enemies come, two of them from spawn 2 and spawn 3 at x -8 and 5.
        Assert.Equal(3, Enemies().Length);
        Assert.Contains(Enemies(), e => e.transform.position.x == spawns[2].transform.position.x);
        Assert.Contains(Enemies(), e => e.transform.position.x == spawns[3].transform.position.x);
    }

    [Fact]
    public void BoostSpeedsTimeAndDrainsTheMeter()
    {
        Spaceship ship = Play();
        ship.boostprogress.value = 50;
        ship.onpress();
        Engine.Frame();
        Assert.Equal(2, Time.timeScale);
        // One boosted frame doubles the time scale and takes 0.3 from the meter, which held 50.
        Assert.Equal(49.7f, ship.boostprogress.value, 3);
        Shown(true, ship.particle);
        ship.onrelease();
        Assert.Equal(1, Time.timeScale);
        Shown(false, ship.particle);
    }

    [Fact]
    public void BoostOnAnEmptyMeterOrAfterGameOverKeepsTheClock()
    {
        Spaceship ship = Play();
        ship.onpress();
        Engine.Frame();
        Assert.Equal(1, Time.timeScale);
        Shown(false, ship.particle);
        // With no lives left this touch ends the run, so the time scale is 0 and the meter keeps
        // the 50 it was given afterwards.
        Touch(Find<sides>().enemies[0]);
        ship.boostprogress.value = 50;
        Engine.Frame();
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(50, ship.boostprogress.value);
    }

    [Fact]
    public void PickupsFillTheMeterAndAddALife()
    {
        PlayerPrefs.SetInt("help2", 0);
        Spaceship ship = Play();
        sides s = Find<sides>();
        GameObject booster = Touch(s.boosterobject);
        // One booster adds a third of the 0 to 100 meter, and because "help2" is 0 its hint object
        // is shown.
        Assert.Equal(33.33f, ship.boostprogress.value, 3);
        Shown(false, booster);
        Shown(true, ship.boosterobject);
        GameObject life = Touch(s.life);
        Assert.Equal(1, Spaceship.life);
        Shown(true, ship.shield, ship.fish[0]);
        Shown(false, life);
    }

    [Fact]
    public void LifePickupAtThreeLivesIsLeft()
    {
        Spaceship ship = Play();
        Spaceship.life = 3;
        GameObject life = Touch(Find<sides>().life);
        Assert.Equal(3, Spaceship.life);
        Shown(true, ship.shield, life);
    }

    [Fact]
    public void EnemyTakesALifeThenEndsTheRun()
    {
        Spaceship ship = Play();
        // One life means the first hit only uses up the shield and the first fish icon, and the
        // clock keeps running.
        Spaceship.life = 1;
        ship.fish[0].SetActive(true);
        ship.shield.SetActive(true);
        GameObject enemy = Touch(Find<sides>().enemies[0]);
        Assert.Equal(0, Spaceship.life);
        Shown(false, enemy, ship.fish[0], ship.shield, ship.gameOverScreen);
        Assert.Equal(1, Time.timeScale);
        // The hints are switched on so the check below can show that the game over hides them.
        Array.ForEach(new[] { ship.helpobject, ship.avoid, ship.fishhelp }, o => o.SetActive(true));
        Touch(Find<sides>().enemies[0]);
        Assert.Equal(0, Time.timeScale);
        Shown(true, ship.gameOverScreen);
        Shown(false, ship.pauses, ship.boostbutton, ship.helpobject, ship.avoid, ship.fishhelp);
    }

    [Fact]
    public void GameOverScreenShowsTheRunAndHighScores()
    {
        PlayerPrefs.SetFloat("highscore", 500);
        Play();
        Game.Wait(1);
        Touch(Find<sides>().enemies[0]);
        // The extra frame comes before reading the texts. The run score is 10 after one second,
        // and the stored 500 stays the best score.
        Engine.Frame();
        gameover g = Find<gameover>();
        Assert.Equal("10", g.gscorep.text);
        Assert.Equal("500", g.hscorep.text);
    }

    [Fact]
    public void PauseResumeRestartAndMenu()
    {
        Spaceship ship = Play();
        manager m = Find<manager>();
        m.gamepause();
        Assert.Equal(0, Time.timeScale);
        Shown(true, m.pausepanel);
        Shown(false, m.boosterbutton);
        m.gamepause();
        Assert.Equal(1, Time.timeScale);
        Shown(false, m.pausepanel);
        Shown(true, m.boosterbutton);
        Touch(Find<sides>().enemies[0]);
        m.Resetlevel();
        Assert.Equal(1, Time.timeScale);
        // LoadScene takes effect at the end of a frame, so the new ship exists only after this
        // frame.
        Engine.Frame();
        Assert.NotSame(ship, Find<Spaceship>());
        Assert.Equal(1, Application.loadedLevel);
        Find<manager>().gomenu();
        Engine.Frame();
        Assert.Equal(0, Application.loadedLevel);
        Play();
        Find<manager>().ConfirmExit();
        Engine.Frame();
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void RewardedVideoContinuesTheRunOnce()
    {
        var log = new StringWriter();
        // Redirects the console to capture the lines that the ad stub prints for the banner.
        Console.SetOut(log);
        Play();
        Find<manager>().Resetlevel();
        Game.Wait(0.1f);
        Assert.Contains("banner shows at the Bottom", log.ToString());
        Assert.Contains("banner destroyed", log.ToString());
        Spaceship ship = Find<Spaceship>();
        admanager ad = Find<admanager>();
        Shown(true, ad.rewardbutton);
        Touch(Find<sides>().enemies[0]);
        ad.showrewardad();
        // Watching the video continues the run: the count is 1, the hit is cleared, the clock runs
        // and the game controls return.
        Assert.Equal(1, admanager.count);
        Assert.False(Spaceship.hit);
        Assert.Equal(1, Time.timeScale);
        Shown(false, ship.gameOverScreen, ad.rewardbutton);
        Shown(true, ship.pauses, ship.boostbutton);
        Game.Wait(0.1f);
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
        // A new video is loaded by then, yet the button stays hidden, so the continue is offered
        // once per run.
        Shown(false, ship.gameOverScreen, ad.rewardbutton);
    }

    [Fact]
    public void FailedLoadHidesTheButtonAndWatchAdNeedsAVideo()
    {
        RewardBasedVideoAd.nofill = true;
        Find<start>().LoadLevel(1);
        // Four frames take progress to 0.3, 0.6 and 0.9, and the fourth loads play before its
        // scripts wake.
        Game.Wait(4 / 60f);
        admanager ad = Find<admanager>();
        ad.rewardbutton.SetActive(true);
        Engine.Frame();
        Shown(false, ad.rewardbutton);
        Touch(Find<sides>().enemies[0]);
        // With no video loaded, the tap leaves the run over and the game-over panel shown.
        ad.showrewardad();
        Assert.True(Spaceship.hit);
        Shown(true, ad.GameplayPanel);
    }
}
