/*
 * Applies an item's effect when the player comes within 3 units, chosen by the object's tag, then
 * destroys the item. A second room map adds 4000 to the score. Other tags leave the item in place.
 */
using UnityEngine;

public class UsableItem : MonoBehaviour {

    DungeonManager dungeonData;
    PlayerManager playerdata;
	GameObject player;
	[SerializeField]
	float distance;
	
	// Use this for initialization
	void Start () {
        dungeonData = GameObject.FindGameObjectWithTag("DungeonManager").GetComponent<DungeonManager>();
        playerdata = GameObject.FindGameObjectWithTag("PlayerManager").GetComponent<PlayerManager>();
        player = GameObject.FindGameObjectWithTag ("Player");
	}
	void Update () {
		distance = Vector3.Distance (transform.position, player.transform.position);
		if (distance < 3) {
			// Each of the four tags applies one effect and then destroys the item, so each item is
			// used once.
			if (transform.tag == "MapRooms") {
                if (playerdata.player_has_RoomMap == true)
                {
                    dungeonData.score += 4000;
                }
				playerdata.player_has_RoomMap = true;
				Destroy (gameObject);
			} else if (transform.tag == "Ammo") {
				playerdata.mag += 2;
				Destroy (gameObject);
			} else if (transform.tag == "Score") {
				dungeonData.score += 5000;
				Destroy (gameObject);
			} else if (transform.tag == "Med") {
				playerdata.playerHealth += 25;
				Destroy (gameObject);
			}
		}
	}
}
