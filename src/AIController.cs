/*
 * Component with one public field, the BattleCenter this target refers to.
 */
using UnityEngine;

public class AIController : MonoBehaviour {

    public BattleCenter CenterOfBattle;
}
