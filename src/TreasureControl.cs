/*
 * Opens a chest once the player is within 6 units and spawns one treasure prefab 5 units above it.
 * The prefab index is chosen at Start. It is rerolled to exclude index 0 if the player already
 * holds the room map. After opening, the chest stays empty and its light turns on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TreasureControl : MonoBehaviour {
    private DungeonManager dungeonData;
    private PlayerManager playerData;
    private RoomControl roomdata;

    [SerializeField]
    private GameObject[] possibleTreasures;
    private float distance;
	private GameObject player;
    private int required_rooms;
    private bool empty;
    private Animator anim;
     int itemIndex;
    

    int RandNum(int min, int number)
    {
        return UnityEngine.Random.Range(min, number);
    }
	// Use this for initialization
	void Start () {
        dungeonData = GameObject.FindGameObjectWithTag("DungeonManager").GetComponent<DungeonManager>();
        playerData = GameObject.FindGameObjectWithTag("PlayerManager").GetComponent<PlayerManager>();
        roomdata = transform.root.GetComponent<RoomControl>();
		player = GameObject.FindGameObjectWithTag ("Player");
        anim = GetComponentInChildren<Animator>();
        required_rooms = (dungeonData.maxRooms + dungeonData.minRooms) / 2;
        // The int overload of Range excludes its upper bound, so the index is 0 to Length-1.
        itemIndex = RandNum(0, possibleTreasures.Length);
        GetComponent<Light>().enabled = false;
    }

    // Update is called once per frame
    void Update () {
        distance = Vector3.Distance(transform.position, player.transform.position);
        if(distance < 6 && (empty == false))
        {
            // Checked only when the chest opens, so a map picked up earlier still shifts the draw
            // to indices 1 to Length-1.
            if(playerData.player_has_RoomMap && itemIndex == 0)
            {
                itemIndex = RandNum(1, possibleTreasures.Length);
            }
            // The coroutine sets empty on its first line, so Update starts it only once.
            StartCoroutine(TreasureOut());
        }
        if (empty == true)
            GetComponent<Light>().enabled = true;



	}

    IEnumerator TreasureOut()
    {
        empty = true;
        anim.SetBool("isOpen", true);
        yield return new WaitForSeconds(1f);
        Vector3 pos;
        pos.x = transform.position.x;
        pos.y = transform.position.y + 5;
        pos.z = transform.position.z;
        // Uses itemIndex as it stands after the one-second wait.
        Instantiate(possibleTreasures[itemIndex], pos, transform.rotation);
        yield return new WaitForSeconds(1f);
        anim.SetBool("isOpen", false);
    }
}
