// The program's start: builds in code the scene that Unity would load, then steps the stand-in's frames.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static System.Console;

public static class Game {
	public static GameObject[] rooms, items;
	public static GameObject start, chest, player;
	public static DungeonManager dungeon;
	public static PlayerManager playerData;

	/// <summary>
	/// Every GameObject joins Engine.objects when it is constructed, so anything made here is live
	/// at once; a null parent leaves it at the root.
	/// </summary>
	public static GameObject Make(string tag = "Untagged", Vector3 position = default, GameObject parent = null) {
		GameObject obj = new GameObject { tag = tag };
		obj.transform.position = position;
		obj.transform.parent = parent?.transform;
		return obj;
	}

	// PossibleRooms[0] is a closed room, [1] a room with a spawn point on each side.
	static GameObject Room(params (string side, int x, int z)[] spawns) {
		GameObject room = Make();
		room.AddComponent<RoomControl>();
		room.AddComponent<Collider>().radius = 4;
		foreach (var s in spawns) {
			GameObject spawn = Make(s.side, new Vector3(s.x, 0, s.z), room);
			// PossibleRooms receives the rooms array itself, not a copy of its entries, so
			// rooms[1], assigned after this call, is still seen; Instantiate copies fields
			// shallowly, so every placed spawn shares that same array.
			Engine.SetField(spawn.AddComponent<Spawn_Dungeon>(), "PossibleRooms", rooms);
			spawn.AddComponent<Collider>().radius = 1;
		}
		// Taking the room out of the scene keeps it from being stepped or found until Instantiate
		// makes a live copy.
		return Engine.Prefab(room);
	}

	public static void Build(int minRooms, int maxRooms, string startDir, bool rogueMode, int seed) {
		// Reset must come before any Make, since Make registers objects in the scene that Reset
		// clears.
		Engine.Reset();
		Random.InitState(seed);
		dungeon = Make("DungeonManager").AddComponent<DungeonManager>();
		dungeon.minRooms = minRooms;
		dungeon.maxRooms = maxRooms;
		dungeon.startDir = startDir;
		dungeon.RogueMode = rogueMode;
		playerData = Make("PlayerManager").AddComponent<PlayerManager>();
		player = Make("Player", new Vector3(0, 0, -20));
		rooms = new GameObject[2];
		rooms[0] = Room();
		// Spawn points sit 10 units out from the room centre, one per side, each tagged with its
		// side's name.
		rooms[1] = Room(("Top", 0, 10), ("Bottom", 0, -10), ("Left", -10, 0), ("Right", 10, 0));
		// The start room is the one live copy at the origin, and its four spawn points are the
		// first to run.
		start = Object.Instantiate(rooms[1], new Vector3(), Quaternion.identity);
		Make().AddComponent<Text>().gameObject.AddComponent<totalRooms>();
		chest = Make(parent: start);
		items = new[] { "MapRooms", "Ammo", "Score", "Med" }.Select(tag => Engine.Prefab(Make(tag).AddComponent<UsableItem>().gameObject)).ToArray();
		Engine.SetField(chest.AddComponent<TreasureControl>(), "possibleTreasures", items);
		chest.AddComponent<Light>();
		Make(parent: chest).AddComponent<Animator>();
		GameObject sound = Make();
		sound.AddComponent<Sound>();
		sound.AddComponent<AudioSource>();
		sound.AddComponent<AudioSource>();
	}

	// The rooms that spawn points placed: every room but the start room.
	public static Transform[] Placed() => Object.FindObjectsOfType<RoomControl>().Where(r => r.gameObject != start).Select(r => r.transform).ToArray();

	public static void Wait(float seconds) {
		// Steps in 0.05 s frames until the summed time reaches seconds, so Wait(0.5f) runs about
		// ten frames; float rounding can add one.
		for (float t = 0; t < seconds; t += 0.05f) Engine.Step(0.05f);
	}

	static void Main(string[] args) {
		// Missing arguments are filled from the defaults by position: with args {"20"} the list
		// becomes 20, 15, Top, false, 1.
		string[] a = args.Concat(new[] { "10", "15", "Top", "false", "1" }.Skip(args.Length)).ToArray();
		Build(int.Parse(a[0]), int.Parse(a[1]), a[2], bool.Parse(a[3]), int.Parse(a[4]));
		// Until no spawn point is left; RogueMode grows for one simulated second.
		while (dungeon.RogueMode ? Engine.time < 1 : Object.FindObjectsOfType<Spawn_Dungeon>().Any()) Engine.Step(0.05f);
		player.transform.position = chest.transform.position;
		Wait(1.5f);
		// The item prefabs were taken out of the scene, so the first UsableItem found here is a
		// live copy, not a prefab.
		GameObject item = Object.FindObjectsOfType<UsableItem>()[0].gameObject;
		player.transform.position = item.transform.position;
		Wait(0.5f);
		Transform[] placed = Placed();
		WriteLine($"Rooms placed: {placed.Length}, number_of_rooms: {dungeon.number_of_rooms}, counter: {Object.FindObjectsOfType<Text>()[0].text}");
		WriteLine("Positions: " + string.Join(" ", placed.Select(r => $"({r.position.x}, {r.position.z})")));
		WriteLine($"Chest lit: {chest.GetComponent<Light>().enabled}, dropped: {item.tag}");
		WriteLine($"Score: {dungeon.score}, mag: {playerData.mag}, health: {playerData.playerHealth}, room map: {playerData.player_has_RoomMap}");
		WriteLine($"Sounds found: {Object.FindObjectsOfType<Sound>()[0].sounds.Length}");
	}
}
