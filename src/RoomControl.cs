/*
 * An empty marker component that Game.Placed uses to find every room in the scene.
 */
using UnityEngine;

public class RoomControl : MonoBehaviour {
}
