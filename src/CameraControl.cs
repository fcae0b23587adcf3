using UnityEngine;

/// <summary>
/// The main camera of a scene. Before the scene is left, DelCamComponent takes off the sound
/// manager that the scene added to the camera, so no sound plays on through the load.
/// </summary>
public class CameraControl : MonoBehaviour {

	public void DelCamComponent()
	{
		SoundManager sound = GetComponent<SoundManager>();
		if (sound != null)
		{
			Destroy(sound);
		}
	}
}
