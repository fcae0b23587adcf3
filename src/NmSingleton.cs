using UnityEngine;

/// <summary>
/// One shared component of type T: Instance finds it on the object named after T, or makes that
/// object (kept across scene loads) with the component on it.
/// </summary>
public class NmSingleton<T> : MonoBehaviour where T : MonoBehaviour {
	static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = GameObject.Find(typeof(T).Name);
				if (go != null)
				{
					_instance = go.GetComponent<T>();
				}
				if (_instance == null)
				{
					go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<T>();
				}
			}
			return _instance;
		}
	}
}
