/*
 * Sets a UITexture's texture from a path. Each Path write marks it dirty, and the load runs at
 * once if the object is active, or on the next OnEnable if it is not. While inactive, the object
 * only calls LateResource.Ready.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class LateTexture : MonoBehaviour {
	
	private string path = null;
	public string Path {
		get { return path; }
		set {
			path  = value;
			dirty = true;
			ChangeTexture();
		}
	}
	
	bool dirty = false;
	
	void ChangeTexture() {
		if( !dirty ) return; // dirty 以外除外
		// Coroutines cannot start on an inactive object, so the path is only prepared and dirty
		// stays set for OnEnable.
		if( !gameObject.activeInHierarchy ) {
			if( string.IsNullOrEmpty(path) == false ) {
				LateResource.Ready( path );
			}
			return;
		}
		dirty = false;
		
		// A null or empty path clears the texture instead of loading.
		if( string.IsNullOrEmpty(path) ) {
			GetComponent<UITexture>().mainTexture = null;
		} else {
			StartCoroutine(_ChangeTexture());
		}
	}
	
	IEnumerator _ChangeTexture() {
		string requested = path;
		LateResource resource = new LateResource( requested );
		yield return StartCoroutine(resource);
		// A load for a path that has since been replaced is discarded.
		if( requested != path ) yield break;
		if(!resource.Complete) yield break;
		
		GetComponent<UITexture>().mainTexture = resource.GetGraphic () as Texture;
		GetComponent<UITexture>().color = Color.white;
	}
	
	void OnEnable() {
		ChangeTexture ();
	}
}
