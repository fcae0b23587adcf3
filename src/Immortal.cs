using UnityEngine;

/// <summary>
/// Holds a flag other code reads about whether the card may die.
/// </summary>
public class Immortal : MonoBehaviour {

	public bool _die_Switch;

	void Awake()
	{
		// Cleared in Awake so every card starts with the flag off.
		_die_Switch = false;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
