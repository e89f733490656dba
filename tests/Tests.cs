/*
 * Drives the dungeon scripts through Game: each test builds a seeded scene with chosen room
 * bounds, start side and rogue flag, moves the player or adds objects, then advances frames with
 * Game.Wait or Engine.Step and checks the rooms, items and counters it finds. Build resets the
 * engine each time, but all of this state is static and shared, which is why parallel runs are
 * turned off.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Tests {
	/// <summary>
	/// A room counts as open while it or any descendant still holds a Spawn_Dungeon.
	/// </summary>
	static bool Open(Transform room) => room.GetComponentInChildren<Spawn_Dungeon>() != null;
	static UsableItem[] Items => Object.FindObjectsOfType<UsableItem>();

	[Fact]
	public void DungeonGrowsAndCloses() {
		Game.Build(10, 15, "Top", false, 1);
		Game.Wait(3);
		Assert.Empty(Object.FindObjectsOfType<Spawn_Dungeon>());
		Assert.True(Game.dungeon.number_of_rooms > 15);
		Assert.Equal(Game.Placed().Length, Game.dungeon.number_of_rooms);
	}

	[Fact]
	public void SpawnPicksByTheCounts() {
		// Bounds of 0 and -1 expect every placed room to be closed; bounds of 100 and 200 expect
		// every one to be open.
		Game.Build(0, -1, "All", false, 1);
		Game.Wait(0.2f);
		Assert.DoesNotContain(Game.Placed(), Open);
		Game.Build(100, 200, "All", false, 1);
		Game.Wait(0.2f);
		Assert.All(Game.Placed(), r => Assert.True(Open(r)));
		Game.Build(100, 200, "Top", false, 3);
		// Each spawn's list becomes closed, open, closed, closed, and the assertion expects a
		// single open placed room, at z 10 above the start.
		foreach (Spawn_Dungeon s in Object.FindObjectsOfType<Spawn_Dungeon>()) Engine.SetField(s, "PossibleRooms", Game.rooms.Append(Game.rooms[0]).Append(Game.rooms[0]).ToArray());
		Game.Wait(0.2f);
		Assert.Equal(10, Game.Placed().Single(Open).position.z);
		Game.Build(0, -1, "All", true, 1);
		Game.Wait(0.2f);
		Assert.Contains(Game.Placed(), Open);
	}

	[Fact]
	public void SpawnSkipsAnOverlapAndIsGoneAtHalfASecond() {
		Game.Build(100, 200, "All", false, 1);
		// This collider sits where the start room's Right spawn point is, and the assertion below
		// expects three rooms rather than four.
		Game.Make("Untagged", new Vector3(10, 0, 0)).AddComponent<Collider>();
		Spawn_Dungeon spawn = Game.start.GetComponentInChildren<Spawn_Dungeon>();
		Game.Wait(0.2f);
		Assert.Equal((3, 3), (Game.dungeon.number_of_rooms, Game.Placed().Length));
		Game.Wait(0.2f);
		Assert.Contains(spawn, Object.FindObjectsOfType<Spawn_Dungeon>());
		Game.Wait(0.2f);
		Assert.DoesNotContain(spawn, Object.FindObjectsOfType<Spawn_Dungeon>());
	}

	[Fact]
	public void CounterShowsTheRooms() {
		Game.Build(10, 15, "Top", false, 1);
		Game.Wait(3);
		Assert.Equal(Game.dungeon.number_of_rooms + "", Object.FindObjectsOfType<Text>()[0].text);
	}

	[Fact]
	public void ChestOpensNearThePlayerAndDropsAnItem() {
		Game.Build(0, -1, "Top", false, 1);
		Animator animator = Game.chest.GetComponentInChildren<Animator>();
		// The chest is at the origin, so these two positions probe a reach boundary between 5.9
		// and 6 units.
		Game.player.transform.position = new Vector3(0, 0, -6);
		Game.Wait(0.5f);
		Assert.False(animator.GetBool("isOpen") || Game.chest.GetComponent<Light>().enabled);
		Game.player.transform.position = new Vector3(0, 0, -5.9f);
		Game.Wait(0.5f);
		Assert.True(animator.GetBool("isOpen") && Game.chest.GetComponent<Light>().enabled);
		Assert.Empty(Items);
		Game.Wait(0.6f);
		Assert.Equal(5, Items.Single().transform.position.y);
		Game.Wait(1);
		Assert.False(animator.GetBool("isOpen"));
	}

	[Fact]
	public void ChestNeverGivesTheMapToItsHolder() {
		for (int seed = 1; seed <= 12; seed++) {
			Game.Build(0, -1, "Top", false, seed);
			Game.playerData.player_has_RoomMap = true;
			Game.player.transform.position = new Vector3();
			Game.Wait(1.2f);
			Assert.NotEqual("MapRooms", Items.Single().tag);
		}
	}

	[Fact]
	public void PickupsChangeThePlayerAndOthersStay() {
		Game.Build(0, -1, "Top", false, 1);
		// Seven items are made: the four prefabs, plus a second MapRooms and a Key at the player,
		// and a Score 3 units away; two must remain.
		foreach (GameObject item in Game.items.Append(Game.items[0])) Object.Instantiate(item, Game.player.transform.position, Quaternion.identity);
		Game.Make("Key", Game.player.transform.position).AddComponent<UsableItem>();
		Object.Instantiate(Game.items[2], new Vector3(3, 0, -20), Quaternion.identity);
		Game.Wait(0.1f);
		Assert.Equal(2, Items.Length);
		Assert.Equal((9000, 2, 25, true), (Game.dungeon.score, Game.playerData.mag, Game.playerData.playerHealth, Game.playerData.player_has_RoomMap));
	}

	[Fact]
	public void SoundHoldsEveryAudioSource() {
		Game.Build(10, 15, "Top", false, 1);
		Engine.Step(0.05f);
		Assert.Equal(2, Object.FindObjectsOfType<Sound>()[0].sounds.Length);
	}
}
