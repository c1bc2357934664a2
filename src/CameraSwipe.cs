/*
 * Steps the camera along z in 50-unit moves between stops at 0, 50, 100 and 150 with iTween, and
 * counts the steps in playerPlane, held to 0..3, which MainMenu.startButton saves as the chosen
 * plane.
 */
using UnityEngine;

public class CameraSwipe : MonoBehaviour {

    public int playerPlane;
    Rect touchRect;
    float camPos;

    // Use this for initialization
    void Start() {

        touchRect = new Rect(0, Screen.height * .2f, Screen.width, Screen.height * .4f);

    }

    public void rightBtnFun() {



        // camPos changes at once, not when the 1-second tween ends, so a second press during a
        // move already targets the next stop.
        if (camPos < 101) {
            iTween.MoveTo(gameObject, new Vector3(transform.position.x, transform.position.y, camPos + 50), 1f);
            camPos += 50;
            playerPlane++;

            print(playerPlane);

            if (playerPlane > 3) {
                playerPlane = 3;
            }

            
            

        }

       
      
    }

    public void leftBtnFun() {


        if (camPos > 49) {
            iTween.MoveTo(gameObject, new Vector3(transform.position.x, transform.position.y, camPos - 50), .5f);
            camPos -= 50;
            playerPlane--;

            print(playerPlane);

            if (playerPlane < 0) {
                playerPlane = 0;
            }


            
        }
       

        

    }


    // Update is called once per frame
    void Update() {
    }
}
