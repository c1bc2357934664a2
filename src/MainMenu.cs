/*
 * Runs the main menu by switching panels and cameras on and off, stores options in PlayerPrefs and
 * starts a mission. The Play panel uses a swipe camera whose CameraSwipe.playerPlane picks the
 * plane; startButton saves it and loads the scene named after the saved mission. A StartApp banner
 * is added at Start and removed before the mission loads.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {


    public GameObject animatedPlane, mainScreen,  title;
	public Transform optionsScreen;
    public GameObject optionsLowerStrip;
    public Transform playScreen;
    public Transform moreScreen;
    public GameObject swipeCam, mainCam;
    public GameObject credits;
    public CameraSwipe CSObj;

    public UILabel MusicLevel, SoundLavel;
    public GameObject helpScreen;
    public GameObject leftArrow, rightArrow;

    public UIToggle touchAcc;

    float musicLevel, soundLevel;
    int playerPlane, playerRank;
    float SH, SW;

    string accOrTouch = "Touch";


    // Use this for initialization
    void Start () {

        // The time scale carries over from a paused, won or failed mission, so it is reset to
        // normal.
        Time.timeScale = 1;

        loadSettings();

        // An active toggle stands for Touch, the default when nothing is stored.
        if (PlayerPrefs.GetString("AccOrTouch", "Touch") == "Touch")
        {
            touchAcc.startsActive = true;
        }
        else
        {
            touchAcc.startsActive = false;
        }

        StartApp.StartAppWrapper.addBanner(StartApp.StartAppWrapper.BannerType.AUTOMATIC, StartApp.StartAppWrapper.BannerPosition.TOP);
        SH = Screen.height;
        SW = Screen.width;
             
    }

    // Update is called once per frame
    void Update () {
    
    }

    void loadSettings()
    {
        musicLevel = PlayerPrefs.GetFloat("MusicLevel", 1);
        soundLevel = PlayerPrefs.GetFloat("SoundLevel",1);
        accOrTouch = PlayerPrefs.GetString("AccOrTouch", "Touch");
        playerPlane = PlayerPrefs.GetInt("PlayerPlane", 0);
        // accOrTouch must be loaded here because setAccOrTouch flips it starting from this value.
        playerRank = PlayerPrefs.GetInt("PlayerRank", 1);
    }


    /// <summary>
    /// Swaps the main camera for the swipe camera and shows the arrows for choosing a plane;
    /// startSBackButton reverses each of these steps.
    /// </summary>
    public void playButton()
    {
        title.SetActive(false);
        animatedPlane.animation.Stop();
        mainScreen.SetActive(false);
        playScreen.gameObject.SetActive(true);
        swipeCam.SetActive(true);
        mainCam.SetActive(false);
        leftArrow.SetActive(true);
        rightArrow.SetActive(true);

    }

    public void startSBackButton()
    {
        title.SetActive(true);
        animatedPlane.animation.Play();
        mainScreen.SetActive(true);
        playScreen.gameObject.SetActive(false);
        swipeCam.SetActive(false);
        mainCam.SetActive(true);
        leftArrow.SetActive(false);
        rightArrow.SetActive(false);

    }
    public void startButton()
    {
        // Takes the value CameraSwipe keeps as the camera moves, which LevelManager later uses as
        // an index into its planes.
        PlayerPrefs.SetInt("PlayerPlane", CSObj.playerPlane);

        StartApp.StartAppWrapper.removeBanner(StartApp.StartAppWrapper.BannerPosition.TOP);
        
        Application.LoadLevel("Mission "+PlayerPrefs.GetInt("PlayerMission",1));
    }

    public void moreButton()
    {
        title.SetActive(false);
        mainScreen.SetActive(false);
        moreScreen.gameObject.SetActive(true);
        credits.SetActive(true);
    }

    /// <summary>
    /// Also hides helpScreen, which howTo may have opened inside the More panel.
    /// </summary>
    public void backButtonMore()
    {
        title.SetActive(true);
        mainScreen.SetActive(true);
        moreScreen.gameObject.SetActive(false);
        credits.SetActive(false);
        helpScreen.SetActive(false);
    }

    public void backFromOptions()
    {
        optionsLowerStrip.SetActive(false);
        optionsScreen.gameObject.SetActive(false);
        title.SetActive(true);
        mainScreen.SetActive(true);
    }


    public void optionsButton()
    {
        optionsLowerStrip.SetActive(true);
        optionsScreen.gameObject.SetActive(true);
        title.SetActive(false);
        mainScreen.SetActive(false);

    }

    public void howTo()
    {
        helpScreen.SetActive(true);
        credits.SetActive(false);
    }

    public void missions()
    {

    }
    
    public void creditsButton()
    {
        helpScreen.SetActive(false);
        credits.SetActive(true);

    }

    /// <summary>
    /// Flushes the values the volume setters only write to PlayerPrefs.
    /// </summary>
    public void saveSettings()
    {
        PlayerPrefs.Save();
    }
    public void setMusicVolume()
    {
        // float.Parse uses the current culture and throws on text that is not a number; music
        // volume is applied to this object's AudioSource at once, sound volume is only stored.
        PlayerPrefs.SetFloat("MusicLevel", float.Parse(MusicLevel.text));
        gameObject.audio.volume = float.Parse(MusicLevel.text);

    }

    public void setSoundVolume()
    {
        PlayerPrefs.SetFloat("SoundLevel",float.Parse(SoundLavel.text));
    }

    public void setAccOrTouch()
    {

        // Any value other than Touch, including Acc, switches to Touch; each change is saved at
        // once and read by LevelManager.loadSettings.
        if (accOrTouch == "Touch")
        {
            accOrTouch = "Acc";
            PlayerPrefs.SetString("AccOrTouch", "Acc");
            PlayerPrefs.Save();
            print("touch setting");
        }
        else
        {
            accOrTouch = "Touch";
            PlayerPrefs.SetString("AccOrTouch", "Touch");
            PlayerPrefs.Save();
        }



    }


    void OnGUI()
    {

    }
}
