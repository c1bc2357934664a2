// Stand-in for the iTween tweening library: MoveTo moves an object evenly to a place over game time.
using UnityEngine;

public class iTween : MonoBehaviour {
    Vector3 from, to;
    float start, time;

    public static void MoveTo(GameObject target, Vector3 position, float time) {
        var tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = position;
        tween.start = Time.time;
        tween.time = time;
    }

    void Update() {
        float f = (Time.time - start) / time;
        transform.position = f >= 1 ? to : from + (to - from) * f;
        if (f >= 1) Destroy(this);
    }
}
