using UnityEngine;

public class WaterSplash : MonoBehaviour {

    public GameObject splashPrefab;

    bool canSplash;
	// Use this for initialization
	void Start () {
        canSplash = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Only the first collision with a Player-tagged object spawns a splash, at that object's
    /// position.
    /// </summary>
    void OnCollisionEnter(Collision hit)
    {
        if (canSplash && hit.transform.tag == "Player")
        {
            Instantiate(splashPrefab, hit.transform.position, splashPrefab.transform.rotation);
           
            canSplash = false;
        }
    }
}
