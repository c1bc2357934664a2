/*
 * Builds each scene's objects in code when Engine loads a level name. The Preloader gets one
 * component. The Main Menu gets a MainMenu with its screens, widgets and swipe camera wired into
 * its fields. Every other name gets the same mission scene: a LevelManager with four inactive
 * plane templates, three start positions, three inactive level objects with their targets, and the
 * hidden screens and props the manager shows.
 */
using System.Linq;
using UnityEngine;

/// <summary>The scenes' objects, built in code as the engine would load them from the scene files.</summary>
public static class Scenes {

    /// <summary>
    /// Engine.Levels is set to this array, so Application.LoadLevel(int) picks names from it by
    /// index.
    /// </summary>
    public static readonly string[] Levels = { "Preloader", "Main Menu", "Mission 1", "Mission 2" };

    static GameObject Make(string name, bool active = true) {
        var go = new GameObject(name);
        // Deactivating after the constructor means components added later to an inactive object
        // get no OnEnable, since Attach calls it only on active objects.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, bool active = true) where T : Component, new() {
        return Make(name, active).AddComponent<T>();
    }

    public static void Build(string name) {
        if (name == "Preloader") {
            Add<preLoading>("Preloader");
        } else if (name == "Main Menu") {
            BuildMenu();
        } else {
            BuildMission();
        }
    }

    static void BuildMenu() {
        var menu = Add<MainMenu>("MainMenu");
        menu.gameObject.AddComponent<AudioSource>();
        menu.animatedPlane = Make("AnimatedPlane");
        // Play sets isPlaying, so the plane animation counts as running from the start.
        menu.animatedPlane.AddComponent<Animation>().Play();
        menu.title = Make("Title");
        menu.mainScreen = Make("MainScreen");
        menu.mainCam = Make("MainCam");
        menu.optionsScreen = Make("OptionsScreen", false).transform;
        menu.optionsLowerStrip = Make("OptionsLowerStrip", false);
        menu.playScreen = Make("PlayScreen", false).transform;
        menu.moreScreen = Make("MoreScreen", false).transform;
        menu.credits = Make("Credits", false);
        menu.helpScreen = Make("HelpScreen", false);
        menu.leftArrow = Make("LeftArrow", false);
        menu.rightArrow = Make("RightArrow", false);
        menu.CSObj = Add<CameraSwipe>("SwipeCam", false);
        menu.swipeCam = menu.CSObj.gameObject;
        menu.MusicLevel = Add<UILabel>("MusicLevel");
        menu.MusicLevel.text = "1";
        menu.SoundLavel = Add<UILabel>("SoundLevel");
        menu.SoundLavel.text = "1";
        menu.touchAcc = Add<UIToggle>("TouchAcc");
    }

    static void BuildMission() {
        var manager = Add<LevelManager>("GameLevelManager");
        manager.gameObject.AddComponent<AdMobPlugin>();
        manager.gameObject.AddComponent<AudioSource>();
        manager.successMusic = new AudioClip { name = "SuccessMusic" };
        manager.failureMusic = new AudioClip { name = "FailureMusic" };
        // Start positions sit at x 0, 500 and 1000, all at y 100.
        manager.levelPos = Enumerable.Range(0, 3).Select(i => Make("LevelPos" + i).transform).ToArray();
        for (int i = 0; i < manager.levelPos.Length; i++) manager.levelPos[i].position = new Vector3(i * 500, 100, 0);
        // Four inactive plane templates, Plane0 to Plane3, with HP 100, 120, 140 and 160.
        manager.planes = Enumerable.Range(0, 4).Select(i => Plane(i, 100 + i * 20)).ToArray();
        // One success screen is shared by all three level objects.
        var successScreen = Make("SuccessScreen", false);
        manager.levelObjects = new[] {
            Level(0, successScreen, "Boat0", "Fighter0"),
            Level(1, successScreen, "Fighter1", "Bomber1", "Tower1"),
            Level(2, successScreen, "Fighter2", "Carrier2")
        };
        manager.pauseMenu = Make("PauseMenu", false);
        manager.failureScreen = Make("FailureScreen", false);
        manager.joySticArrows = Make("JoystickArrows", false);
        manager.powerMeter = Add<UISlider>("PowerMeter");
        // The wreck and the splash prefab start inactive, so neither runs until something enables
        // or clones it.
        var wreck = Add<Drown>("Wreck", false);
        wreck.guns = new[] { Make("Gun0"), Make("Gun1") };
        var water = Add<WaterSplash>("Water");
        water.splashPrefab = Make("Splash", false);
    }

    static GameObject Plane(int index, int hp) {
        var plane = Make("Plane" + index, false);
        // Only the planes get the Player tag; targets keep Untagged.
        plane.tag = "Player";
        plane.AddComponent<DamageManager>().HP = hp;
        plane.AddComponent<PlayerController>();
        plane.AddComponent<BattleCenter>();
        plane.AddComponent<AudioSource>().Play();
        return plane;
    }

    /// <summary>A level object and its targets; a target named Tower has no AIController.</summary>
    static GameObject Level(int index, GameObject successScreen, params string[] targets) {
        var checker = Add<LevelSuccessChecker>("Level" + index, false);
        checker.successScreen = successScreen;
        checker.levelCheckList = targets.Select(t => Make(t)).ToArray();
        // Every target gets an AIController except names starting with Tower, so Level1's Tower1
        // has none.
        foreach (var target in checker.levelCheckList.Where(t => !t.name.StartsWith("Tower"))) {
            target.AddComponent<AIController>();
        }
        return checker.gameObject;
    }
}
