/*
 * Holds the Acceleration flag, which tests expect true when AccOrTouch is Acc.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {

    public bool Acceleration;
}
