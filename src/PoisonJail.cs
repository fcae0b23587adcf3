using UnityEngine;

/// <summary>
/// Ability with no behaviour of its own yet; nothing here changes card or player state.
/// </summary>
public class PoisonJail : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
