/*
 * Builds sound objects. Each loader creates an inactive child GameObject under trSource with an
 * AudioSource at the given volume. The clip comes from one of three places: an asset path, a file
 * under the cache folder, or Resources. LoadFromPersistent is a coroutine, so it hands its Sound
 * to a SoundLoadCallback instead of returning it.
 */
using System;
using System.Collections;
using UnityEngine;

public class ManagerSound : MonoBehaviour
{
	// delegates
	
	public delegate void SoundLoadCallback(Sound sound);
	
	// types
	
	public class Sound
	{
		public string key;
		public GameObject go;
		public Transform tr;
		public AudioSource audioSource;
	}
	
	// static public
	
	public static Sound LoadFromAsset(string prefix, string name, Transform trSource, float volume)
	{
		Sound sound = new Sound() {
			key = name,
			go = new GameObject(prefix+"_"+name)
		};
		sound.tr = sound.go.transform;
		sound.tr.parent = trSource;
		sound.audioSource = sound.go.AddComponent <AudioSource>();
		sound.audioSource.volume = volume;
		
		string clipPath = "Assets/_GirlsMech2/Artworks/Sound/"+prefix+"/"+prefix+"_"+name+".wav";
		sound.audioSource.clip = (AudioClip)Resources.LoadAssetAtPath<AudioClip>(clipPath);
		
		sound.go.SetActive(false);
		
		return sound;
	}

	public static IEnumerator LoadFromPersistent(string prefix, string name, Transform trSource, float volume, SoundLoadCallback callback)
	{
		Sound sound = new Sound() {
			key = name,
			go = new GameObject(prefix+"_"+name)
		};
		sound.tr = sound.go.transform;
		sound.tr.parent = trSource;
		sound.audioSource = sound.go.AddComponent <AudioSource>();
		sound.audioSource.volume = volume;
		
		string strPath = "file://" + System.IO.Path.Combine(MyApplication.temporaryCachePath, GetPath(prefix.ToLower(), name));
		WWW www = new WWW(strPath);
		
		while(!www.isDone)
		{ 
			yield return null;
		}
		
		AudioClip clip = null;
		// If the download reports an error, clip stays null, and the callback still receives a
		// Sound, but one without a clip.
		if(string.IsNullOrEmpty(www.error))
		{
			clip = www.GetAudioClip(false, false, AudioType.MPEG);
		}
		// Polls once per frame until the clip is ready to play, so the callback receives a clip
		// that can play.
		while(clip != null && !clip.isReadyToPlay)
		{ 
			yield return null; 
		}
		sound.audioSource.clip = clip;
		sound.go.SetActive(false);
		
		if(callback != null)
		{
			callback(sound);
		}
	}
	
	public static Sound LoadFromResource(string prefix, string name, Transform trSource, float volume)
	{
		Sound sound = new Sound() {
			key = name,
			go = new GameObject(prefix+"_"+name)
		};
		sound.tr = sound.go.transform;
		sound.tr.parent = trSource;
		sound.audioSource = sound.go.AddComponent <AudioSource>();
		sound.audioSource.volume = volume;
		sound.audioSource.clip = Resources.Load("Sound/"+prefix+"/"+prefix+"_"+name) as AudioClip;
		
		sound.go.SetActive(false);
		
		return sound;
	}
	
	public static string GetPath(string prefix, string name)
	{
		string sysname = "android";
		string fileExt = "mp3";
		
		// Only this name gets the extra ".2". For example, prefix "bgm" gives
		// "sound/android/bgm/BGM_b10_mechanicalGirl.2.mp3": the folder uses the prefix as passed
		// and the file name uses it in upper case.
		if(name == "b10_mechanicalGirl"){
			name = name + ".2";
		}
				
		return string.Format("sound/{0}/{1}/{2}_{3}.{4}", sysname, prefix, prefix.ToUpper(), name, fileExt);
	}
}
