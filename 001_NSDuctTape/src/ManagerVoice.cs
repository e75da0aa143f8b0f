/*
 * Keeps one loaded voice Sound per DataVoice.content in library and plays copies of it from
 * per-key pools in all, so the same line can overlap itself. Start must run first. It creates the
 * dictionaries and the holder objects under _ManagerCore.tr, adds the component instance that runs
 * the load coroutines, and reads the saved volume. Load fetches each clip once. Play reuses an
 * idle copy or clones a new one, and Stop and SetAllVolume walk the pools.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ManagerVoice : MonoBehaviour
{
	// constants

	private const string prefix = "VOICE";
	private const float VOLUME_PERCENT = 1.0f;
	
	// static members
	
	public static Dictionary<DataVoice.content, ManagerSound.Sound> library;
	private static Dictionary<DataVoice.content, List<ManagerSound.Sound>> all;
	private static Dictionary<DataVoice.content, Transform> allParents;
	private static Transform trSource;
	private static Transform trStock;
	private static ManagerVoice instance;
	public static float volume;
		
	// static public
	
	public static void Start()
	{
		library = new Dictionary<DataVoice.content, ManagerSound.Sound>();
		all = new Dictionary<DataVoice.content, List<ManagerSound.Sound>>();
		allParents = new Dictionary<DataVoice.content, Transform>();
		
		trStock = (new GameObject("_ManagerVOICE")).transform;
		trStock.parent = _ManagerCore.tr;
		instance = trStock.gameObject.AddComponent <ManagerVoice>();

		trSource = (new GameObject("_Source")).transform;
		trSource.parent = trStock;
		
		volume = ManagerPlayerPrefs.VoiceLevelLoad();
	}
	
	public static IEnumerator Load(DataVoice.content content)
	{
		// Keys already in library are skipped. The entry is added only when the load callback
		// runs, so the key is missing until the download finishes.
		if(!library.ContainsKey(content)){
			yield return instance.StartCoroutine(Load(content.ToString(), delegate(ManagerSound.Sound sound){
				library.Add(content, sound);
			}));
		}
	}
	
	static IEnumerator Load(string name, ManagerSound.SoundLoadCallback callback = null)
	{	
		yield return instance.StartCoroutine(ManagerSound.LoadFromPersistent(prefix, name, trSource, volume*VOLUME_PERCENT, callback));	
	}
	
	// the service - any object can request a sound be played with these calls
	
	public static ManagerSound.Sound Play(DataVoice.content key)
	{
		return Play(key, false);
	}

	public static ManagerSound.Sound Play(DataVoice.content key, bool loop)
	{
		ManagerSound.Sound sound = null;
		
		if(library.ContainsKey(key))
		{
			// The first play of a key creates its pool and a parent Transform named after the key.
			// Later plays take the first copy in the pool that is not playing.
			if(all.ContainsKey(key))
			{
				foreach(ManagerSound.Sound _sound in all[key])
				{
					if(!_sound.audioSource.isPlaying)
					{
						sound = _sound;
						break;
					}
				}
			}else{
				Transform tr = (new GameObject(key.ToString())).transform;
				tr.parent = trStock;
				allParents.Add(key, tr);
				all.Add(key, new List<ManagerSound.Sound>());
			}
			
			if(sound == null)
			{
				try{
					sound = new ManagerSound.Sound() {
						key = library[key].key,
						go = new GameObject(library[key].go.name)
					};
				}catch (Exception){
					return null;
				}
				sound.tr = sound.go.transform;
				sound.tr.parent = trStock;
				sound.audioSource = sound.go.AddComponent <AudioSource>();
				sound.audioSource.clip = library[key].audioSource.clip;
				// New copies use the current volume. Copies already in a pool change volume only
				// through SetAllVolume.
				sound.audioSource.volume = volume*VOLUME_PERCENT;
				all[key].Add(sound);
			}
			
			sound.go.name = prefix+"_"+key.ToString();
			sound.go.transform.parent = allParents[key];
			
			sound.audioSource.loop = loop;
			sound.audioSource.Play();

		}else{
			Debug.LogError(key + " wasn't found in the ManagerVoice.library");
		}
		
		return sound;
	}
	
	public static void Stop(ManagerSound.Sound sound)
	{
		sound.audioSource.Stop();
	}

	public static void Stop(DataVoice.content key)
	{
		if(all.ContainsKey(key)){
			foreach(ManagerSound.Sound sound in all[key])
			{
				// Each copy's key is taken from the library entry, which holds content.ToString(),
				// so this test matches every copy in the key's pool.
				if(sound.key == key.ToString())
				{
					sound.audioSource.Stop();
				}
			}
		}
	}
	
	public static void Stop()
	{
		foreach(KeyValuePair<DataVoice.content, List<ManagerSound.Sound>> item in all)
		{
			foreach(ManagerSound.Sound sound in all[item.Key])
			{
				sound.audioSource.Stop();
			}
		}
	}
	
	public static void SetAllVolume(float _volume)
	{
		// Before Start has run, all is null, so the call changes nothing, not even the stored
		// volume.
		if(all != null){
			volume = _volume;
			foreach(KeyValuePair<DataVoice.content, List<ManagerSound.Sound>> item in all)
			{
				foreach(ManagerSound.Sound sound in item.Value)
				{
					sound.audioSource.volume = volume*VOLUME_PERCENT;
				}
			}
		}
	}
}
