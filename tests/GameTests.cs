/*
 * Exercises the game's scripts through the example's scenes and the stub engine, acting as a
 * player would. Load resets the in-memory preferences, loads a scene and runs one frame. Click
 * sends a method to an active object and runs a frame. Each frame adds 1/60 second of game time at
 * timeScale 1. All tests share static state in Engine, Time, PlayerPrefs and the StartApp banners,
 * so parallel runs are turned off; Load never resets Time.
 */
using System.IO;
using System.Linq;
using StartApp;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test for each thing the game does, through the example's scenes and the engine, driven as a player would.</summary>
public class GameTests {

    static void Load(string scene, params string[] prefs) {
        Engine.Levels = Scenes.Levels;
        Engine.Build = Scenes.Build;
        // Clears only the in-memory preferences; PlayerPrefs.txt keeps whatever an earlier Save
        // wrote.
        PlayerPrefs.DeleteAll();
        for (int i = 0; i < prefs.Length; i += 2) PlayerPrefs.SetString(prefs[i], prefs[i + 1]);
        Engine.Load(scene);
        // This frame runs every object's Start before the test looks.
        Engine.Frame();
    }

    static void Click(string name, string method) {
        GameObject.Find(name).SendMessage(method);
        Engine.Frame();
    }

    static void Frames(int n) {
        for (int i = 0; i < n; i++) Engine.Frame();
    }

    /// <summary>
    /// Find sees only active objects still in Engine.Objects, so a destroyed object counts as
    /// inactive.
    /// </summary>
    static bool Active(string name) => GameObject.Find(name) != null;

    /// <summary>
    /// Unlike Active, this finds inactive objects too; First throws if the name is absent.
    /// </summary>
    static T Get<T>(string name) where T : Component => Engine.Objects.First(o => o.name == name).GetComponent<T>();

    [Fact]
    public void BootResetsTimeAndLoadsTheMainMenu() {
        // Set to zero first, so the assert shows that the Preloader itself restores timeScale 1.
        Time.timeScale = 0;
        // Load's frame lets the Preloader ask for the menu, and the same frame loads it.
        Load("Preloader");
        Assert.Equal("Main Menu", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MenuScreensOpenAndClose() {
        Load("Main Menu");
        Click("MainMenu", "playButton");
        Assert.True(Active("SwipeCam") && Active("PlayScreen") && Active("LeftArrow") && !Active("MainCam") && !Active("Title"));
        Assert.False(Get<Animation>("AnimatedPlane").isPlaying);
        Click("MainMenu", "startSBackButton");
        Assert.True(Active("MainCam") && Active("Title") && !Active("SwipeCam") && !Active("RightArrow"));
        Assert.True(Get<Animation>("AnimatedPlane").isPlaying);
        Click("MainMenu", "optionsButton");
        Assert.True(Active("OptionsScreen") && Active("OptionsLowerStrip") && !Active("MainScreen"));
        Click("MainMenu", "backFromOptions");
        Assert.True(Active("MainScreen") && !Active("OptionsScreen"));
        Click("MainMenu", "moreButton");
        Click("MainMenu", "howTo");
        Assert.True(Active("MoreScreen") && Active("HelpScreen") && !Active("Credits"));
        Click("MainMenu", "creditsButton");
        Assert.True(Active("Credits") && !Active("HelpScreen"));
        Click("MainMenu", "backButtonMore");
        Assert.True(Active("Title") && !Active("MoreScreen") && !Active("Credits"));
    }

    [Fact]
    public void PlanePickerStopsAtTheLastAndTheFirstPlane() {
        Load("Main Menu");
        Click("MainMenu", "playButton");
        var swipe = Get<CameraSwipe>("SwipeCam");
        // Five presses past four planes stop at index 3; 60 frames add one second of game time for
        // the camera to arrive at z 150.
        for (int i = 0; i < 5; i++) Click("SwipeCam", "rightBtnFun");
        Frames(60);
        Assert.True(swipe.playerPlane == 3 && swipe.transform.position.z == 150);
        for (int i = 0; i < 5; i++) Click("SwipeCam", "leftBtnFun");
        Frames(30);
        Assert.True(swipe.playerPlane == 0 && swipe.transform.position.z == 0);
    }

    [Fact]
    public void OptionsSetVolumesAndControlsAndSave() {
        Load("Main Menu");
        var music = Get<UILabel>("MusicLevel");
        music.text = "0.4";
        Get<UILabel>("SoundLevel").text = "0.7";
        Click("MainMenu", "setMusicVolume");
        Click("MainMenu", "setSoundVolume");
        // Text that is not a number leaves the stored 0.4 in place.
        music.text = "loud";
        Click("MainMenu", "setMusicVolume");
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("MusicLevel"));
        Assert.Equal(0.4f, Get<AudioSource>("MainMenu").volume);
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("SoundLevel"));
        Click("MainMenu", "saveSettings");
        Assert.Contains("MusicLevel=0.4", File.ReadAllLines("PlayerPrefs.txt"));
        Assert.True(Get<UIToggle>("TouchAcc").startsActive);
        Click("MainMenu", "setAccOrTouch");
        // Reloading the menu reads the in-memory preferences, so the flipped control choice shows
        // in the toggle.
        Engine.Load("Main Menu");
        Engine.Frame();
        Assert.False(Get<UIToggle>("TouchAcc").startsActive);
    }

    [Fact]
    public void StartButtonStoresThePlaneAndLoadsTheMission() {
        Load("Main Menu", "PlayerMission", "2");
        Click("MainMenu", "playButton");
        Click("SwipeCam", "rightBtnFun");
        Click("MainMenu", "startButton");
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerPlane"));
        Assert.Empty(StartAppWrapper.banners);
        Assert.Equal("Mission 2", Application.loadedLevelName);
    }

    [Theory]
    [InlineData("Touch", false, true)]
    [InlineData("Acc", true, false)]
    [InlineData("Tilt", false, false)]
    public void MissionStartPlacesThePlaneAndAppliesTheControls(string mode, bool acceleration, bool arrows) {
        // PlayerPlane 3 spawns Plane3(Clone), and PlayerLevel 1 picks LevelPos1 at (500, 100, 0)
        // and activates Level1. A mode other than Touch or Acc sets neither the flag nor the
        // arrows.
        Load("Mission 1", "PlayerPlane", "3", "PlayerLevel", "1", "AccOrTouch", mode);
        var plane = GameObject.Find("Plane3(Clone)");
        Assert.Equal(Get<Transform>("LevelPos1").position, plane.transform.position);
        Assert.True(Active("Level1") && !Active("Level0"));
        Assert.Same(plane.GetComponent<BattleCenter>(), Get<AIController>("Bomber1").CenterOfBattle);
        Assert.Equal(acceleration, plane.GetComponent<PlayerController>().Acceleration);
        Assert.Equal(arrows, Active("JoystickArrows"));
        var admob = Get<AdMobPlugin>("GameLevelManager");
        // Load's frame plus 59 makes 60 frames, one second of game time: the ad is requested but
        // not yet shown, and two frames later it is.
        Frames(59);
        Assert.True(admob.requested && !admob.shown);
        Frames(2);
        Assert.True(admob.shown);
    }

    [Fact]
    public void HealthMeterShowsHpOverTheSpawnHp() {
        Load("Mission 1", "PlayerPlane", "1");
        Get<DamageManager>("Plane1(Clone)").HP = 30;
        Frames(1);
        // Plane1 spawns with HP 120, so 30 / 120 gives 0.25.
        Assert.Equal(0.25f, Get<UISlider>("PowerMeter").value);
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestartsIt() {
        Load("Mission 1");
        Click("GameLevelManager", "pause");
        Assert.True(Active("PauseMenu") && Time.timeScale == 0);
        Click("GameLevelManager", "resume");
        Assert.True(!Active("PauseMenu") && Time.timeScale == 1);
    }

    [Theory]
    [InlineData("0", 1, 1)]
    [InlineData("2", 0, 2)]
    public void SuccessOnceEveryTargetIsGone(string level, int nextLevel, int mission) {
        Load("Mission 1", "PlayerLevel", level);
        var targets = Get<LevelSuccessChecker>("Level" + level).levelCheckList;
        Object.Destroy(targets[0]);
        Frames(1);
        Assert.False(Active("SuccessScreen"));
        foreach (var target in targets) Object.Destroy(target);
        Frames(1);
        Assert.True(Active("SuccessScreen") && Time.timeScale == 0);
        var music = Get<AudioSource>("GameLevelManager");
        Assert.True(music.isPlaying && music.clip.name == "SuccessMusic" && !Get<AudioSource>("Plane0(Clone)").isPlaying);
        // Level 0 moves on to level 1 within mission 1. Level 2 is the last of three, so the level
        // wraps to 0 and mission and rank become 2.
        Assert.Equal(nextLevel, PlayerPrefs.GetInt("PlayerLevel"));
        Assert.Equal(mission, PlayerPrefs.GetInt("PlayerMission", 1));
        Assert.Equal(mission, PlayerPrefs.GetInt("PlayerRank", 1));
        // After the preferences are cleared, a further frame must not write PlayerLevel again, so
        // success is handled only once.
        PlayerPrefs.DeleteAll();
        Frames(1);
        Assert.Equal(-1, PlayerPrefs.GetInt("PlayerLevel", -1));
    }

    [Fact]
    public void FailureSlowsTimeToNearOneHundredthAndSavesTheStats() {
        Load("Mission 1", "TimesDied", "3");
        Click("GameLevelManager", "MissionFailed");
        Frames(200);
        Assert.True(Active("FailureScreen"));
        // Two hundred frames give the slow-down time to settle near 0.01.
        Assert.InRange(Time.timeScale, 0.005f, 0.015f);
        PlayerPrefs.DeleteAll();
        // With preferences cleared, the 3 can only come from what the manager read when the
        // mission loaded.
        Click("GameLevelManager", "setSettingsOnFailure");
        Assert.Equal(3, PlayerPrefs.GetInt("TimesDied"));
    }

    [Fact]
    public void RestartContinueAndBackToMain() {
        Load("Mission 1", "PlayerMission", "2");
        Click("GameLevelManager", "pause");
        // Restart loads the mission named by PlayerMission, here 2, and undoes the pause's
        // timeScale 0.
        Click("GameLevelManager", "restart");
        Assert.Equal("Mission 2", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
        Engine.Frame();
        Input.Press(KeyCode.Y);
        // The frame after a Y press loads a scene, and one more frame starts it before backToMain
        // is clicked.
        Assert.True(Engine.Frame());
        Engine.Frame();
        Click("GameLevelManager", "backToMain");
        Assert.Equal("Main Menu", Application.loadedLevelName);
    }

    [Fact]
    public void WreckSinksHidesItsGunsAndIsGoneAfterFifteenSeconds() {
        Load("Mission 1");
        var wreck = Get<Transform>("Wreck");
        wreck.gameObject.SetActive(true);
        Frames(10);
        // Ten frames sink the wreck to about -0.4 and tilt it to about -0.5 degrees.
        Assert.InRange(wreck.position.y, -0.41f, -0.39f);
        Assert.InRange(wreck.rotation.eulerAngles.x, -0.51f, -0.49f);
        Assert.False(Active("Gun0") || Active("Gun1"));
        // Fifteen seconds is 900 frames: the wreck is still there after 895 and gone by 905.
        Frames(885);
        Assert.True(Active("Wreck"));
        Frames(10);
        Assert.False(Active("Wreck"));
    }

    [Fact]
    public void WaterSplashesOnceForThePlayerOnly() {
        Load("Mission 1");
        var plane = GameObject.Find("Plane0(Clone)").transform;
        // A boat hit makes no splash, and a second plane hit makes no second splash.
        foreach (var other in new[] { Get<Transform>("Boat0"), plane, plane }) {
            GameObject.Find("Water").SendMessage("OnCollisionEnter", new Collision(other));
        }
        Assert.Equal(plane.position, GameObject.Find("Splash(Clone)").transform.position);
        Assert.Single(Engine.Objects, o => o.name == "Splash(Clone)");
    }
}
