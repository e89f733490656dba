using UnityEngine;

public class Sound : MonoBehaviour {

	public AudioSource[] sounds;

	// Use this for initialization
	void Start () {
		// Replaces any inspector-set array with every AudioSource on this object.
		sounds = GetComponents<AudioSource>();
	}
}
