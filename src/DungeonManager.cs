/*
 * Plain public state for the dungeon: room bounds, start side, rogue flag, room count and score.
 */
using UnityEngine;

public class DungeonManager : MonoBehaviour {

	public bool RogueMode;
	public int number_of_rooms;
	public int minRooms;
	public int maxRooms;
	public string startDir;
	public int score;
}
