/*
 * Runs a mission scene: reads saved progress from PlayerPrefs, spawns the chosen plane at the
 * saved level's start point, activates that level's object and gives each level's
 * LevelSuccessChecker the plane's BattleCenter. It then drives the health bar, pause, restart, the
 * slow-down of time after failure and a one-time AdMob banner, while LevelSuccessChecker calls
 * setSettings on success.
 */
using UnityEngine;

[RequireComponent(typeof(AdMobPlugin))]
public class LevelManager : MonoBehaviour {

	#region AdMob

	private const string AD_UNIT_ID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
	private const string INTERSTITIAL_ID = "YOUR_AD_UNIT_ID";

	#endregion

    public Transform[] levelPos;
    public GameObject[] planes;
    public GameObject[] levelObjects;
    public GameObject pauseMenu;
    public UISlider powerMeter;
    public GameObject joySticArrows;
    public GameObject failureScreen;
    public AudioClip successMusic, failureMusic;


    int playerLevel;
    int playerPlaneIndex;
    int playerRank;

    public GameObject playerPlane;
    WeaponController playerWC;

    int PlayerLevel;
    int PlayerPlane;
    int PlayerRank;
    int PlayerScore;
    int PlayerMission;

    int BulletsFired, BombThrone, TimesDied, PlanesKilled;

    DamageManager playerDM;
    int playerMaxHealth;

    bool failed;

	AdMobPlugin admob;

    float bannerTime;
    bool bannerShown;

    // Use this for initialization
    void Start() {
        // Time.timeScale carries over between scenes, and pause, success and failure leave it at 0
        // or lower, so it is reset here.
        Time.timeScale = 1;

        getSettings();
        // loadSettings must run before the loop below, because it creates playerPlane, whose
        // BattleCenter the loop passes on.
        loadSettings();


        for (int a = 0; a < levelObjects.Length; a++)
        {
            // Every entry in levelObjects needs a LevelSuccessChecker; inactive levels are wired
            // as well.
            levelObjects[a].GetComponent<LevelSuccessChecker>().setBattleCenter(playerPlane.GetComponent<BattleCenter>());
        }

		admob = GetComponent<AdMobPlugin>();
		admob.CreateBanner(AD_UNIT_ID, AdMobPlugin.AdSize.SMART_BANNER, false, INTERSTITIAL_ID, false);
		admob.RequestAd();

        // The banner is shown once, one second after Start, guarded by bannerShown in Update.
        bannerTime = Time.time + 1;
    }

    // Update is called once per frame
    void Update() {


        if (Input.GetKeyDown(KeyCode.Y))
        {
            continueGame();
        }

        // After failure, time slows by 0.01 per frame and stops near 0.01, about 99 frames from
        // normal speed. The guard sits half a step above 0.01, since the float steps drift past it.
        if (failed && Time.timeScale > .015f)
        {
            Time.timeScale -= .01f;
        }

        if (!bannerShown && bannerTime < Time.time)
        {
			admob.ShowBanner();
            bannerShown = true;
        }
    }

    void LateUpdate()
    {
        // Cast to float so the ratio is fractional: 75 HP of 100 gives 0.75, where integer
        // division would give 0.
        powerMeter.value = (float)playerDM.HP / playerMaxHealth;
    }

    void getSettings()
    {
        PlayerLevel = PlayerPrefs.GetInt("PlayerLevel", 0);
        PlayerPlane = PlayerPrefs.GetInt("PlayerPlane", 0);
        PlayerRank = PlayerPrefs.GetInt("PlayerRank", 1);
        PlayerScore = PlayerPrefs.GetInt("PlayerScore", 0);
        PlayerMission = PlayerPrefs.GetInt("PlayerMission", 1);
        BulletsFired = PlayerPrefs.GetInt("BulletsFired", 0);
        BombThrone = PlayerPrefs.GetInt("BombThrone", 0);
        TimesDied = PlayerPrefs.GetInt("TimesDied", 0);
        PlanesKilled = PlayerPrefs.GetInt("PlanesKilled", 0);
    }

    public void setSettings()
    {

        // With three level objects, levels 0 and 1 advance by one; level 2 wraps to 0 and moves on
        // to mission 2 with rank 2.
        if (PlayerLevel < levelObjects.Length - 1)
        {
            print("player level increased");
            PlayerPrefs.SetInt("PlayerLevel", PlayerLevel + 1);
                                                
        }
        else
        {
            PlayerPrefs.SetInt("PlayerLevel", 0);
            PlayerPrefs.SetInt("PlayerMission", 2);
            PlayerPrefs.SetInt("PlayerRank", 2);


        }
        PlayerPrefs.SetInt("PlayerScore", PlayerScore);


        PlayerPrefs.SetInt("BulletsFired", BulletsFired);
        PlayerPrefs.SetInt("BombThrone", BombThrone);
        PlayerPrefs.SetInt("TimesDied", TimesDied);
        PlayerPrefs.SetInt("PlanesKilled", PlanesKilled);
        PlayerPrefs.Save();
    }

    public void setSettingsOnFailure()
    {
        // Stores the same stats as setSettings but leaves level, mission and rank as they are, and
        // does not call PlayerPrefs.Save.
        PlayerPrefs.SetInt("PlayerScore", PlayerScore);
        PlayerPrefs.SetInt("BulletsFired", BulletsFired);
        PlayerPrefs.SetInt("BombThrone", BombThrone);
        PlayerPrefs.SetInt("TimesDied", TimesDied);
        PlayerPrefs.SetInt("PlanesKilled", PlanesKilled);
    }

    void loadSettings()
    {
        // Both keys are read with no default, so a missing key gives 0; each value must be a valid
        // index into planes and levelPos or levelObjects.
        playerPlane = Instantiate(planes[PlayerPrefs.GetInt("PlayerPlane")], levelPos[PlayerPrefs.GetInt("PlayerLevel")].position, Quaternion.identity) as GameObject;
        levelObjects[PlayerPrefs.GetInt("PlayerLevel")].SetActive(true);



        playerDM = playerPlane.GetComponent<DamageManager>();
        // HP at spawn is kept as the full-health denominator for the power meter.
        playerMaxHealth = playerDM.HP;

        // Touch is the default and shows the on-screen arrows; Acc turns on accelerometer steering
        // and hides them; any other stored value changes neither.
        if (PlayerPrefs.GetString("AccOrTouch", "Touch") == "Touch")
        {
            playerPlane.GetComponent<PlayerController>().Acceleration = false;
            joySticArrows.SetActive(true);
        }
        else if (PlayerPrefs.GetString("AccOrTouch") =="Acc")
        {
            playerPlane.GetComponent<PlayerController>().Acceleration = true;
            joySticArrows.SetActive(false);
        }
        
    }

    public void pause()
    {
        pauseMenu.SetActive(true);
        Time.timeScale = 0;

    }

    public void resume()
    {
        Time.timeScale = 1;
        pauseMenu.SetActive(false);
    }

    public void restart()
    {
        

        // Reloads the current mission scene by name, such as "Mission 2"; the load takes effect
        // after this frame, so the next line still runs.
        Application.LoadLevel("Mission " + PlayerPrefs.GetInt("PlayerMission",1));

        Time.timeScale = 1;

    }

    public void backToMain()
    {
        Application.LoadLevel(1);
    }

    public void continueGame()
    {
        
        Application.LoadLevel("Mission " + PlayerPrefs.GetInt("PlayerMission",1));
        // Same scene load as restart, but stops this object's audio and leaves the time scale to
        // the new scene's Start.
        audio.Stop();
    }

    public void MissionFailed()
    {
        failureScreen.SetActive(true);
        
        failed = true;

    }
}
