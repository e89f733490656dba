/*
 * Plain public player state: the room-map flag, mag and playerHealth, all starting at their
 * defaults.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour {

	public bool player_has_RoomMap;
	public int mag;
	public int playerHealth;
}
