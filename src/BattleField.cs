/*
 * Plays named clips on one Animation component and tracks every clip other than "icesunlight" in a
 * dictionary keyed by a running counter. Each frame, Update scans the tracked clips. For every
 * clip that has stopped, it sends "FieldAniEndRecv" to the clip's return target, restarts
 * "icesunlight" on loop and drops the entry. InitField, run from Start, must create the dictionary
 * before PlayAnimation or Update use it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleField : MonoBehaviour {

	public Animation _animation;


	public struct AniPlay {							//flagment뿌리는 순간 한번에 실행되는거라고 가정하고 진행함.
		public int index;
		public string name;
		public Transform _target;
	};
	private Dictionary<int, AniPlay> _play_fieldani;
	/// <summary>
	/// Next dictionary key; only InitField resets it, so keys stay distinct and Dictionary.Add
	/// never meets a duplicate.
	/// </summary>
	private int _field_play_count;

	// Use this for initialization
	void Start()
	{
		InitField();
	}
	
	// Update is called once per frame
	void Update()
	{
		CheckField_AnimationEnd();
	}

	public void InitField()
	{
		if(_play_fieldani == null)
			_play_fieldani = new Dictionary<int, AniPlay>();
		_play_fieldani.Clear();
		_field_play_count = 0;
		_animation = animation;
	}
	
	public void PlayAnimation(string name, WrapMode mode, Transform returnTarget)
	{
		if(_animation == null)
			return;
		_animation.wrapMode = mode;
		_animation.Play(name);

		// The fallback clip is never tracked, so restarting it after an end is not itself reported
		// as an end.
		if(name == "icesunlight")
			return;

		AniPlay aniplay;
		aniplay.index = _field_play_count;
		aniplay.name = name;
		aniplay._target = returnTarget;
		
		_play_fieldani.Add(aniplay.index, aniplay);
		_field_play_count++;
	}

	public void CheckField_AnimationEnd()
	{
		
		// Finished keys are collected first and removed after the scan, because removing from a
		// Dictionary while enumerating it throws.
		List<int> removeidx = new List<int>();
		if(_play_fieldani.Count > 0)
		{
			foreach (KeyValuePair<int, AniPlay> temp in _play_fieldani)
			{
				string clipname = temp.Value.name;
				if(!_animation.IsPlaying(clipname))
				{
					if(temp.Value._target != null)
					{
						temp.Value._target.SendMessage("FieldAniEndRecv", 0, SendMessageOptions.DontRequireReceiver);
					}
					removeidx.Add(temp.Key);
				}
			}

			if(removeidx.Count > 0)
			{
				PlayAnimation("icesunlight", WrapMode.Loop, null);
			}

			foreach(int index in removeidx)
			{
				_play_fieldani.Remove(index);
			}
			removeidx.Clear();
		}
	}
}
