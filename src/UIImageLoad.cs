/*
 * Runs a loading screen. Awake finds the ball and picture objects by name, picks one of four
 * numbered loading images at random, and loads it from the asset bundle or from
 * Resources/Textures/LoadingImage. Update spins the ball every frame.
 */
using System;
using UnityEngine;

public class UIImageLoad : MonoBehaviour
{
	private void Awake()
	{
		this.SetGameObejct();
		// The int overload of Random.Range excludes its maximum, so textnum is 1 to 4.
		this.textnum = UnityEngine.Random.Range(1, 5);
		string text = string.Empty;
		Texture texture = null;
		if (Registry._assetBundleMode)
		{
			text = this.textnum.ToString();
			texture = (Registry._LoadImageRes.Load(text, typeof(Texture)) as Texture);
		}
		else
		{
			text = "Textures/LoadingImage/" + this.textnum.ToString();
			texture = (Resources.Load(text) as Texture);
		}
		this._loadingimage.GetComponent<UITexture>().mainTexture = texture;
	}

	private void Start()
	{
	}

	public void SetGameObejct()
	{
		Transform[] componentsInChildren = base.GetComponentsInChildren<Transform>();
		foreach (Transform transform in componentsInChildren)
		{
			if (transform.gameObject.name == "loadingball")
			{
				this._loadingball = transform.gameObject;
			}
			if (transform.gameObject.name == "LoadAd")
			{
				this._loadingimage = transform.gameObject;
			}
		}
	}

	private void Update()
	{
		if (this._loadingball == null)
		{
			this.SetGameObejct();
		}
		// Only Z is nonzero by default, so (0, 0, -90) times 3 turns the ball 270 degrees per
		// second in the negative Z direction.
		this._loadingball.transform.Rotate(new Vector3(this.rotateX, this.rotateY, -this.rotateZ) * Time.deltaTime * 3f);
	}

	private float rotateX;

	private float rotateY;

	private float rotateZ = 90f;

	private GameObject _loadingball;

	private GameObject _loadingimage;

	private int textnum;
}
