using UnityEngine;
using UnityEngine.UI;

public class totalRooms : MonoBehaviour {

    DungeonManager dungeonData;

    // Use this for initialization
    void Start ()
    {
        dungeonData = GameObject.FindGameObjectWithTag("DungeonManager").GetComponent<DungeonManager>();
    }
	
	// Update is called once per frame
	void Update () {
        // Rewritten every frame from the shared count, so this object needs a Text component.
        gameObject.GetComponent<Text>().text = dungeonData.number_of_rooms + "";
    }
}
