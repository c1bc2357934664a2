/*
 * Sinks and tilts the object a little every frame, turns off its guns, and destroys it 15 seconds
 * after it was enabled.
 */
using UnityEngine;

public class Drown : MonoBehaviour {

    public GameObject[] guns;
    bool check;
    float destroyTime;

	// Use this for initialization
	void Start () {
	    
	}

    void OnEnable()
    {
        destroyTime = Time.time +15;
        check = true;
    }

	// Update is called once per frame
	void Update () {
        transform.position = new Vector3(transform.position.x, transform.position.y - .04f, transform.position.z);
        transform.Rotate(Vector3.left * .05f);

        // A missing or destroyed first gun tests false in Unity and skips disabling the rest.
        if (guns[0])
        {

            for (int a = 0; a < guns.Length; a++)
            {
                guns[a].SetActive(false);
            }

        }

        if (destroyTime<Time.time)
        {
            Destroy(gameObject);
        }
	}
}
