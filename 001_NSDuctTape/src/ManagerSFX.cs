/*
 * Loads sound effect clips into a library and plays them through pooled AudioSource copies, with
 * one list per effect. Start must run first: it creates the dictionaries and the _ManagerSFX
 * holder under _ManagerCore.tr, adds a component that runs the coroutines, and reads the saved
 * volume. Unlike ManagerBGM, Play leaves other sounds running and picks the first idle copy of the
 * effect, so one effect can overlap itself by gaining copies. SetAllVolume updates the shared
 * `volume` used for new copies and also every existing copy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ManagerSFX : MonoBehaviour {
	const string prefix = "SFX";
	const float VOLUME_PERCENT = 1.0f; // 1 being no volume changes

	public static Dictionary<DataSFX.content,ManagerSound.Sound> 			library;
	static Dictionary<DataSFX.content,List<ManagerSound.Sound>> 			all;
	static Dictionary<DataSFX.content,Transform> 							allParents;
	
	static Transform 								trSource;
	static Transform								trStock;

	static ManagerSFX								instance;
	
	public static float volume;
	
	public static void Start()
	{
		library		= new Dictionary<DataSFX.content,ManagerSound.Sound>();
		all			= new Dictionary<DataSFX.content,List<ManagerSound.Sound>>();
		allParents	= new Dictionary<DataSFX.content,Transform>();

		trStock				= new GameObject("_ManagerSFX").transform;
		trStock.parent		= _ManagerCore.tr;
		instance			= trStock.gameObject.AddComponent<ManagerSFX>();

		trSource				= new GameObject("_Source").transform;
		trSource.parent			= trStock;	
		
		volume = ManagerPlayerPrefs.SfxLevelLoad();
	}
	
	public static IEnumerator Load(DataSFX.content content)
	{
		// Effects already loaded are skipped, and so is OFF; the loaded Sound reaches the library
		// through the callback.
		if( !library.ContainsKey(content)  && content != DataSFX.content.OFF )
		{
			yield return instance.StartCoroutine(ManagerSFX.Load(content.ToString(),delegate(ManagerSound.Sound sound) {
				library.Add(content,sound);
				return;
			}));
		}
	}

	static IEnumerator Load(string name, ManagerSound.SoundLoadCallback callback=null)
	{
		yield return instance.StartCoroutine(ManagerSound.LoadFromPersistent(prefix,name,trSource,volume * VOLUME_PERCENT,callback));
	}
	
	//------------------------------------------------------------
	// Play SFX
	//------------------------------------------------------------
	public static ManagerSound.Sound Play(DataSFX.content key) { return Play(key, false); }
	public static ManagerSound.Sound Play(DataSFX.content key, bool loop)
	{
		ManagerSound.Sound sound = null;

		// An effect that is not loaded yet is logged and null is returned, and no holder or list
		// is created for it.
		if(library.ContainsKey(key))
		{
			if(all.ContainsKey(key))
			{	
				foreach(ManagerSound.Sound sReady in all[key])
				{
					// The first idle copy is reused with its loop flag updated; copies that are
					// still playing are left alone.
					if(!sReady.audioSource.isPlaying){ sound = sReady; sound.audioSource.loop = loop; break; }
				}
			}
			else
			{
				// The first play of an effect creates its parent object and its list.
				Transform parent			= new GameObject(key.ToString()).transform;
				parent.parent				= trStock;
				
				// add
				allParents.Add(key,parent);
				all.Add(key,new List<ManagerSound.Sound>());
			}
			
			
			
			// create a new instance
			if(sound == null)
			{
				// Any exception while building the copy returns null; by that point the key's list
				// and parent already exist.
				try
				{
					sound = new ManagerSound.Sound{	key 		= library[key].key,
													go 			= new GameObject(library[key].go.name)				};
				} 
				catch(System.Exception)
				{
					return null;
				}
				
				// set audioSource
				sound.tr					= sound.go.transform;
				// The copy is parented to the root holder first and moved under the key's parent
				// below, the same step reused copies go through.
				sound.tr.parent				= trStock;

				sound.audioSource			= sound.go.AddComponent<AudioSource>();
				sound.audioSource.clip		= library[key].audioSource.clip;
				sound.audioSource.volume	= volume * VOLUME_PERCENT;
				sound.audioSource.loop		= loop;
				
				all[key].Add(sound);
			}
			
			
			
			// rename
			sound.go.name				= "SFX_" + key.ToString();

			// restore parent
			sound.go.transform.parent	= allParents[key];

			sound.audioSource.Play();
		}
		else
		{
			Debug.LogError(key + " wasn't found in the ManagerSFX.library");
		}
		
		return sound;
	}
	
	//------------------------------------------------------------

	public static void Play(ManagerSound.Sound sound, bool loop)
	{	
		// The current volume and the loop flag are applied before playing, so a copy kept by the
		// caller picks up volume changes made since.
		sound.audioSource.volume = volume * VOLUME_PERCENT;
		sound.audioSource.loop = loop;
		sound.audioSource.Play();
		
	}
	//------------------------------------------------------------
	public static void Stop(ManagerSound.Sound sound)
	{
		sound.audioSource.Stop();
		
	}
	//------------------------------------------------------------
	public static void Stop(DataSFX.content key)
	{
		if(all.ContainsKey(key))
		{
			foreach(ManagerSound.Sound sfx in all[key])
			{
				// Only copies whose key string equals the enum name are stopped.
				if(sfx.key == key.ToString())  sfx.audioSource.Stop();
			}
		}
	}
	
	//------------------------------------------------------------
	public static void Stop()
	{
		foreach(KeyValuePair<DataSFX.content,List<ManagerSound.Sound>> element in all)
		{
			foreach(ManagerSound.Sound sfx in all[element.Key])
			{
				sfx.audioSource.Stop();
			}
		}
	}

	//--------------------------
	public static void SetAllVolume(float _volume) 
	{
		// Before Start has run, nothing changes, not even the stored volume.
		if(all != null)
		{
			volume = _volume;
			foreach(KeyValuePair<DataSFX.content,List<ManagerSound.Sound>> element in all)
			{
				foreach(ManagerSound.Sound sfx in element.Value)
				{
					// Copies without an AudioSource are skipped.
					if(sfx.audioSource!=null)
					{
						sfx.audioSource.volume = volume;
					}
				}
			}
		}
	}
	
}
