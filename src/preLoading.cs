using UnityEngine;

public class preLoading : MonoBehaviour {



	// Use this for initialization
	void Start () {
        // Resets time scale, then loads scene 1, which backToMain also loads.
        Time.timeScale = 1;
        Application.LoadLevel(1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
