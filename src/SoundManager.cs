/*
 * Plays background music and sound effects through a set of AudioSources built from the sound
 * table that Registry exposes. Awake creates one AudioSource per table entry, loads each clip from
 * Resources under Sound/, and records the slots of four named tracks. PlayBGM and the Stop methods
 * use those slots, while Play takes a slot number directly. Because Awake reads
 * Registry._soundTable, this component has to be created after that reference is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;


public class SoundManager : MonoBehaviour
{
	private int sound_total_count_;
	private AudioSource[] audio_sources_;
	private AudioClip[] audio_clipss_;
	/// <summary>
	/// Slots of the lobby, in-game, win and lose tracks. A track whose file name is absent from the
	/// table leaves its slot at 0.
	/// </summary>
	private int _mainindex = 0;
	private int _ingameindex = 0;
	private int _winindex = 0;
	private int _loseindex = 0;


	void Start ()
	{
	}

	void Update ()
	{
	}

	void Awake ()
	{
		sound_total_count_ = Registry._soundTable.GetSoundListCount();
		
		audio_sources_ = new AudioSource[sound_total_count_];
		audio_clipss_ = new AudioClip[sound_total_count_];
		
		for(int i = 0; i < sound_total_count_ ; i++)
		{
			audio_sources_[i] = this.gameObject.AddComponent("AudioSource") as AudioSource;
			audio_sources_[i].Stop();
		}

		int temp = 0;
		// Clips fill slots in the enumeration order of GetSoundInfo, so slot n pairs with the n-th
		// entry, and Play(index) uses the same numbering.
		foreach( KeyValuePair<int, SoundInfo> sound in Registry._soundTable.GetSoundInfo() )
		{
			string str = string.Format("Sound/{0}", sound.Value.filename);
		
			audio_clipss_[temp] = Resources.Load(str, typeof(AudioClip)) as AudioClip;
			switch(sound.Value.filename)
			{
			case "53_Main_THEME":
				_mainindex = temp;
				break;
			case "52_Iceland_THEME":
				_ingameindex = temp;
				break;
			case "50_Win":
				_winindex = temp;
				break;
			case "51_Lose":
				_loseindex = temp;
				break;
			}
			++temp;
		}
		
		for(int i = 0 ; i< sound_total_count_; ++i)
		{
			audio_sources_[i].clip = audio_clipss_[i];
			audio_sources_[i].loop = false;
			audio_sources_[i].playOnAwake = false;
			audio_sources_[i].volume = 1;
		}
	}

	/// <summary>
	/// Loads 3.unity3d from the PatchBundle folder the same way as the ResourceManager loaders,
	/// then calls Unload(false). That frees the bundle but keeps objects already taken from it, and
	/// nothing is taken from it here.
	/// </summary>
	IEnumerator LoadAudioSource() {

		string filename = "3.unity3d";
		string localFilePath		= Application.persistentDataPath + "/PatchBundle/"+filename;
		string localpath = string.Empty;
		
		Debug.Log(localFilePath);
		
		if(System.IO.File.Exists(localFilePath))
		{
			if(Registry._pcorPhone == true)
				localpath = string.Format("file:///{0}", localFilePath);
			else
				localpath = string.Format("file://{0}", localFilePath);
		}		
		
		WWW download = new WWW(localpath);
		yield return download;

		if (download.error != null)
		{
			Debug.Log(" Audio error " + download.error);
		}
		else if (download != null && download.isDone)
		{
			download.assetBundle.Unload(false);
		}
		else
			Debug.Log("Audio Asset Load Fail");
	}

	/// <summary>
	/// Types 0 and 1 loop the lobby and in-game tracks, and 2 and 3 play the win or lose track
	/// once; any other value does nothing. Music is off when Registry._info_bgm is "0". No other
	/// track is stopped here.
	/// </summary>
	public void PlayBGM(int type)
	{
		if(Registry._info_bgm == "0")
			return;
			
		
		if(type == 0)
		{
				audio_sources_[_mainindex].loop = true;
				audio_sources_[_mainindex].Play();
		}
		else if(type == 1)
		{
			audio_sources_[_ingameindex].loop = true;
			audio_sources_[_ingameindex].Play();
		}
		else if(type == 2)
		{
			audio_sources_[_winindex].loop = false;
			audio_sources_[_winindex].Play();
		}
		else if(type == 3)
		{
			audio_sources_[_loseindex].loop = false;
			audio_sources_[_loseindex].Play();
		}
			
	}
	
	public void StopLobbyBGM()
	{
		audio_sources_[_mainindex].Stop();
		
	}
	
	public void StopGameBGM()
	{
		audio_sources_[_ingameindex].Stop();
		
	}
	
	public void StopResultBGM()
	{
		audio_sources_[_winindex].Stop();
		audio_sources_[_loseindex].Stop();
	}
	
	public void StopAllBGM()
	{
		audio_sources_[_mainindex].Stop();
		audio_sources_[_ingameindex].Stop();
		audio_sources_[_winindex].Stop();
		audio_sources_[_loseindex].Stop();
	}
	
	/// <summary>
	/// Skipped when Registry._info_effect is "0". The index is a slot number as assigned in Awake.
	/// </summary>
	public void Play(int index)
	{
		if(Registry._info_effect == "0")
			return;
		audio_sources_[index].Play();
	}
}
