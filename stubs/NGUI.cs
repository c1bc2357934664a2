// Stand-in for the NGUI widgets: each keeps the value that the scripts read or write; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour {
    public string text = "";
}

public class UISlider : MonoBehaviour {
    public float value;
}

public class UIToggle : MonoBehaviour {
    public bool startsActive;
}
