/*
 * Sits on each level object and, once per frame after updates, checks whether all listed targets
 * are destroyed; then it shows the success screen, swaps the plane's audio for success music,
 * freezes time and saves progress through LevelManager.setSettings. LevelManager.Start calls
 * setBattleCenter to point the listed AI planes at the player.
 */
using UnityEngine;

public class LevelSuccessChecker : MonoBehaviour {

    

    public GameObject successScreen;
    public GameObject[] levelCheckList;

    bool targetsLeft;

    public LevelManager LSCObj;

	// Use this for initialization
	void Start () {
        targetsLeft = true;
	}

    void OnEnable()
    {
        // Finds the manager by the object name GameLevelManager each time the level object is
        // enabled.
        LSCObj = GameObject.Find("GameLevelManager").GetComponent<LevelManager>();
    } 

    public void setBattleCenter(BattleCenter myCenter)
    {

        for (int a = 0; a < levelCheckList.Length; a++)
        {
            if (levelCheckList[a].GetComponent<AIController>())
            {
                print("done");
                levelCheckList[a].GetComponent<AIController>().CenterOfBattle = myCenter;
            }

        }


    }

	// Update is called once per frame
	void Update () {
	
	}


    void LateUpdate()
    {

        // Once success fires, targetsLeft stays false, so the success screen and saving run only
        // once.
        if (targetsLeft)
        {
            targetsLeft = false;
            for (int a = 0; a < levelCheckList.Length; a++)
            {
                // Destroyed objects test false in Unity, so any entry still alive keeps
                // targetsLeft true; an empty list succeeds on the first check.
                if (levelCheckList[a])
                {
                    targetsLeft = true;
                }

            }


            if (!targetsLeft)
            {
                // mission successful
                successScreen.SetActive(true);
                LSCObj.playerPlane.audio.Stop();
                LSCObj.audio.clip = LSCObj.successMusic;
                LSCObj.audio.Play();
                Time.timeScale = 0;
                LSCObj.setSettings();
 
            }

        }





    }













    void OnGUI()
    {

    }





}
