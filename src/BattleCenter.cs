/*
 * Empty component whose instance on a plane marks that plane as the battle centre.
 */
using UnityEngine;

public class BattleCenter : MonoBehaviour {
}
