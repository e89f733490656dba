/*
 * Picks a room prefab at this spawn point and builds it unless something already occupies the
 * spot. Start reads the shared DungeonManager room count, mode and limits to choose an index.
 * Dun_Ins then waits so OnTriggerStay can report an overlap before building. Each room it builds
 * raises the shared count, which changes the choices of spawners that start later. The spawner
 * removes itself half a second after it starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawn_Dungeon : MonoBehaviour {
	[SerializeField]
	GameObject[] PossibleRooms;
	private string tag;
	private int roomNumber;
	private bool roomDetected;
    DungeonManager dungeonData;

    // Use this for initialization
    void Start ()
    {
        // Needs an object tagged DungeonManager in the scene, or this throws before any room is
        // chosen.
        dungeonData = GameObject.FindGameObjectWithTag("DungeonManager").GetComponent<DungeonManager>();
        roomNumber = random_int(PossibleRooms.Length);
        //RogueMode  
        if (dungeonData.RogueMode == false)
        {
            //Number of Rooms less than Minimum Rooms
            if (dungeonData.number_of_rooms < dungeonData.minRooms)
            {
                // The spawner's own tag is matched against startDir, so only spawners facing the
                // start direction get index 1 while the dungeon is below minRooms.
                if (transform.tag == dungeonData.startDir || dungeonData.startDir == "All")
                {
                    roomNumber = 1;
                }
                else
                {
                    // Up to three rerolls to move away from indices 0 and 1, so the result can
                    // still be 0 or 1.
                    if(roomNumber == 1 || roomNumber == 0)
                        roomNumber = random_int(PossibleRooms.Length);
                    if(roomNumber == 1 || roomNumber == 0)
                        roomNumber = random_int(PossibleRooms.Length);
                    if(roomNumber == 1 || roomNumber == 0)
                        roomNumber = random_int(PossibleRooms.Length);                }
            }
            //Number of Rooms greater than Minimum Rooms and less than Maximum Rooms
            else if (dungeonData.number_of_rooms > dungeonData.minRooms && dungeonData.number_of_rooms < dungeonData.maxRooms)
            {
                // Only one reroll away from index 0, so 0 can still come back.
                if (roomNumber == 0)
                {
                    roomNumber = random_int(PossibleRooms.Length);
                }
            }
            //Number of Rooms at or over maximum Rooms
            else if (dungeonData.number_of_rooms >= dungeonData.maxRooms)
            {
                // When the count equals minRooms, no branch applies and the first pick stays.
                roomNumber = 0;
            }
        }

        else
        {
            // In RogueMode the first and last prefabs get one reroll each, so either can still be
            // picked.
            if (roomNumber == 0 || roomNumber == PossibleRooms.Length - 1)
            {
                roomNumber = random_int(PossibleRooms.Length);
            }
        }

        StartCoroutine(Dun_Ins());
        // The build check runs at 0.1 s, before this object is destroyed at 0.5 s.
        Destroy(gameObject, 0.5f);
    }

	/// <summary>
	/// Any collider staying in this trigger during the wait blocks the build.
	/// </summary>
	private void OnTriggerStay(Collider col) {
		tag = col.gameObject.transform.tag;
		roomDetected = true;

	}

	/// <summary>
	/// Rounds a float in [0, n-1], so every index can come out but the two ends are half as likely
	/// as the middle ones; with n = 4 the results are 0 to 3.
	/// </summary>
	private int random_int(float number_f) {
		return Mathf.RoundToInt(Random.Range(0.0f,number_f-1f));
	}

	IEnumerator Dun_Ins(){
		// Gives physics time to call OnTriggerStay before the overlap is checked.
		yield return new WaitForSeconds(0.1f);
		if (roomDetected == false) {
			Instantiate (PossibleRooms [roomNumber], transform.position, Quaternion.identity);
            dungeonData.number_of_rooms++;
		}
	}
}
