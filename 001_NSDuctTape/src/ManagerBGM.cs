/*
 * Loads background music clips into a per-track library and plays copies of them. Before starting
 * a track, Play stops every track. Start must run first: it creates the dictionaries and the
 * _ManagerBGM holder under _ManagerCore.tr, adds a component instance that runs the coroutines,
 * and reads the saved volume. Load fills `library` with a source Sound per track. Play copies that
 * source's clip into its own AudioSource, keeps the copy in `all` under a per-track parent object,
 * and reuses it on later calls. The static `volume` is shared by new copies and by SetAllVolume.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ManagerBGM : MonoBehaviour {
	const string prefix = "BGM";
	const float VOLUME_PERCENT = 1.0f; // 1 being no volume changes

	public static Dictionary<DataBGM.content,ManagerSound.Sound> 			library;
	static Dictionary<DataBGM.content,List<ManagerSound.Sound>> 			all;
	static Dictionary<DataBGM.content,Transform> 							allParents;
	
	static Transform 														trSource;
	static Transform														trStock;
	
	static ManagerBGM														instance;

	public static float volume;

	public static void Start()
	{
		library		= new Dictionary<DataBGM.content,ManagerSound.Sound>();
		all			= new Dictionary<DataBGM.content,List<ManagerSound.Sound>>();
		allParents	= new Dictionary<DataBGM.content,Transform>();
		
		trStock				= new GameObject("_ManagerBGM").transform;
		trStock.parent		= _ManagerCore.tr;
		instance			= trStock.gameObject.AddComponent<ManagerBGM>();

		trSource			= new GameObject("_Source").transform;
		trSource.parent		= trStock;
		
		volume = ManagerPlayerPrefs.BgmLevelLoad();
	}

	public static IEnumerator Load(DataBGM.content content)
	{
		// Tracks already in the library are skipped, and so is OFF; the callback stores the loaded
		// Sound once loading finishes.
		if( !library.ContainsKey(content)  && content != DataBGM.content.OFF )
		{
			yield return instance.StartCoroutine(ManagerBGM.Load(content.ToString(),delegate(ManagerSound.Sound sound) {
				library.Add(content,sound);
				return;
			}));
		}
	}

	static IEnumerator Load(string name,ManagerSound.SoundLoadCallback callback=null)
	{
		yield return instance.StartCoroutine(ManagerSound.LoadFromPersistent(prefix,name,trSource,volume * VOLUME_PERCENT,callback));
	}
	
	//---------------------------------------------------------------
		
	
	
	
	//------------------------------------------------------------
	public static ManagerSound.Sound Play(DataBGM.content key) { return Play(key, true); }
	public static ManagerSound.Sound Play(DataBGM.content key, bool loop)
	{
		ManagerSound.Sound sound = null;

		// OFF works as a stop request: all music stops and null is returned.
		if(key == DataBGM.content.OFF)
		{
			Stop();
			return null;
		}

		if(all.ContainsKey(key))
		{
			// search for an existing instance
			foreach(ManagerSound.Sound sReady in all[key])
			{
				// A track that is already playing is returned as is and not restarted; otherwise
				// the last idle copy in the list is kept for reuse.
				if(sReady.audioSource.isPlaying) return sReady;
				
				sound = sReady;
			}
		}
		else
		{
			Transform parent			= new GameObject(key.ToString()).transform;
			parent.parent				= trStock;

			// The holder and list appear on the first request for a track, before the library
			// lookup below, so they exist even if that lookup fails.
			allParents.Add(key,parent);
			all.Add(key, new List<ManagerSound.Sound>());
		}

		// Every track stops here before the chosen copy plays, so switching tracks cuts off the
		// previous one.
		Stop();
		
		// create a new instance
		if(sound == null)
		{
			// For a track that was never loaded, library[key] throws KeyNotFoundException, which
			// becomes a null return after the music has already been stopped.
			try
			{
				sound = new ManagerSound.Sound{	key 	= library[key].key,
												go 		= new GameObject(library[key].go.name)				};
			} 
			catch(System.Exception)
			{
				return null;
			}
			
			sound.tr				= sound.go.transform;
			// The new object sits under the holder root for a moment and is then moved under the
			// track's parent below, the same step reused copies go through.
			sound.tr.parent			= trStock;
	
			sound.audioSource			= sound.go.AddComponent<AudioSource>();
			sound.audioSource.clip		= library[key].audioSource.clip;
			sound.audioSource.volume	= volume * VOLUME_PERCENT;

			
			// add
			all[key].Add(sound);
		}
		
		
		
		// rename
		sound.go.name				= "BGM_" + key.ToString();
		
		// clear
		sound.go.transform.parent	= allParents[key];
		
		// Play BGM
		sound.audioSource.loop		= loop;
		sound.audioSource.Play();
		return sound;
	}
	//------------------------------------------------------------
	public static void Stop(ManagerSound.Sound sound)
	{
		if(sound != null) sound.audioSource.Stop();
	}
	//------------------------------------------------------------
	public static void Stop(DataBGM.content key)
	{
		if(all.ContainsKey(key))
		{
			foreach(ManagerSound.Sound bgm in all[key])
			{
				// Only copies whose key string equals the enum name are stopped.
				if(bgm.key == key.ToString())  bgm.audioSource.Stop();
			}
		}
	}
	//------------------------------------------------------------
	public static void Stop()
	{
		foreach(KeyValuePair<DataBGM.content,List<ManagerSound.Sound>> element in all)
		{
			foreach(ManagerSound.Sound bgm in all[element.Key])
			{
				bgm.audioSource.Stop();
			}
		}
	}
	
	public static void SetAllVolume(float _volume) 
	{
		// Before Start has run, nothing changes, not even the stored volume.
		if(all != null)
		{
			volume = _volume;
			foreach(KeyValuePair<DataBGM.content,List<ManagerSound.Sound>> element in all)
			{
				foreach(ManagerSound.Sound bgm in element.Value)
				{
					// The level is applied without VOLUME_PERCENT; since that constant is 1, the
					// result equals what Play sets.
					bgm.audioSource.volume = volume;
				}
			}
		}
	}
}
