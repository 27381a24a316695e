/*
 * Declares a component with no members, so adding it runs no code of its own.
 */
using UnityEngine;

public class CrossSceneNotification : MonoBehaviour {

}
