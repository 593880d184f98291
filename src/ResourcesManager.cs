/*
 * Loads one asset bundle from a fixed file under the streaming assets folder and serves prefabs
 * and sounds out of it. StartLoad runs LoadBundle as a coroutine. When the request succeeds, the
 * bundle is kept and the static OnResourcesLoaded action fires, so callers should wait for it.
 * Until then, LoadPrefab and LoadSound return null. Awake publishes the latest instance in the
 * static field.
 */
using UnityEngine;
using System;
using System.Collections;

public class ResourcesManager : MonoBehaviour {
	public static ResourcesManager instance;
	private AssetBundle bundle = null;

	private void Awake() {
		instance=this;
	}

	public void StartLoad(){
		// Started by name, so this string must match the coroutine's method name.
		StartCoroutine("LoadBundle");
	}

	IEnumerator LoadBundle() {
		string path=Application.streamingAssetsPath+"/bundles.u3d";
		if(Application.isEditor){
			path = "file://" + path;
		}

		var www = new WWW(path);
		yield return www;
		
		
		// On error the bundle stays null and OnResourcesLoaded never fires, so every later load
		// returns null.
		if(www.error == null) {
			bundle=www.assetBundle;
			if(OnResourcesLoaded!=null){
				OnResourcesLoaded();
			}
		}
		www.Dispose();
	}

	IEnumerator LoadBundleIOs() {
		
		var path = Application.dataPath + "/Raw/bundles.u3d";
		if (!path.Contains("file://"))
		{
			path = "file://" + path; 
		}
		
		var www = new WWW(path);
		yield return www;
		
		if(www.error == null) {
			bundle=www.assetBundle;
			if(OnResourcesLoaded!=null){
				OnResourcesLoaded();
			}
		}
		www.Dispose();
	}

	public GameObject LoadPrefab(string name){
		if(bundle==null) return null;
		return bundle.Load(name, typeof(GameObject)) as GameObject;
	}

	public AudioClip LoadSound(string name){
		if(bundle==null) return null;
		return bundle.Load(name, typeof(AudioClip)) as AudioClip;
	}

	public static Action OnResourcesLoaded;

}
