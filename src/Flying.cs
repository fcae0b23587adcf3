/*
 * Bobs a landed card along z, starting from the position captured on its first landed frame.
 */
using UnityEngine;

public class Flying : MonoBehaviour {

	bool is_fly_start = false;
	Vector3 orinPos;
	float startTime;

	private void Awake()
	{
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		if( GetComponent<Card>().LandField == true )
		{
			if( !is_fly_start )
			{
				startTime = Time.time;
				orinPos = new Vector3( transform.position.x, transform.position.y, transform.position.z );
				is_fly_start = true;
			}
			else if( is_fly_start == true )
			{
				// z swings between orinPos.z and 0.5 below it, for example 0.25 below at 0.5 and
				// at 1.5 seconds, while x and y keep following the current position.
				Vector3 v = new Vector3( transform.position.x, transform.position.y, orinPos.z - Mathf.PingPong( (Time.time - startTime), 1.0f ) / 2.0f );
				transform.position = v;
			}
		}
	}
}
