using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;



[ExecuteInEditMode]
public class ResourcesDownloader : MonoBehaviour {
	/// <summary>
	/// Keyed by resource name. An entry exists from the first request on, with a null resource
	/// until loading succeeds; a load that fails removes it.
	/// </summary>
	private static Dictionary<string,ResourceInfo> cache=new Dictionary<string,ResourceInfo>();
	public static object GetFromCache(string res_name){
		if(cache.ContainsKey(res_name)){
			return cache[res_name].recource;
		}
		return null;
	}
	/// <summary>
	/// The callback receives the loaded object as sender, or null once the load has failed. An
	/// empty name returns without ever calling it.
	/// </summary>
	public static void Download(string res_name, EResourceType res_type, EventHandler callback){
		if(res_name==string.Empty) return;
		ResourceInfo resInfo=null;

		// A second request for a name that is still loading only queues its callback; no second
		// load starts.
		if(cache.ContainsKey(res_name)){
			if(cache[res_name].recource!=null){
				if(callback!=null){
					callback(cache[res_name].recource, null);
				}
			}
			else{
				cache[res_name].callbacks.Add(callback);
			}
			return;
		}

		// Added to the cache before loading, so requests made while the bundle download runs join
		// this entry.
		resInfo=new ResourceInfo(res_name,res_type,callback);
		cache.Add(res_name,resInfo);
		if(resInfo==null) return;


		DownloadFromResources(resInfo);
		// A static method cannot start a coroutine, so a temporary GameObject hosts the bundle
		// download and destroys itself when done.
		if(resInfo.recource==null)
		{
			GameObject go=new GameObject(res_name + "Res Downloader");
			ResourcesDownloader downloader=go.AddComponent<ResourcesDownloader>();
			downloader.StartDownload(resInfo);
		}
	}
	internal static void DownloadFromResources(ResourceInfo resInfo){
		switch(resInfo.type){
			case EResourceType.texture:
				resInfo.recource=Resources.Load(resInfo.name, typeof(Texture2D)) as Texture2D;
				break;
			case EResourceType.material:
				resInfo.recource=Resources.Load(resInfo.name, typeof(Material)) as Material;
				break;
			case EResourceType.atlas:
				resInfo.recource=Resources.Load("Atlases/"+resInfo.name, typeof(UIAtlas)) as UIAtlas;
				break;
			case EResourceType.sound:
				resInfo.recource=Resources.Load("Music/"+resInfo.name, typeof(AudioClip)) as AudioClip;
				break;
		}
		// When Resources.Load found nothing, callbacks wait for the bundle attempt.
		if(resInfo.recource!=null) resInfo.Notify();
	}
	public void StartDownload(ResourceInfo resInfo){
		StartCoroutine(LoadResource(resInfo));
	}

	IEnumerator LoadResource(ResourceInfo resInfo) {
		string path=Utils.GetPath(resInfo.name);
		var w=new WWW(path);
		yield return w;
		if(w.error == null && w.assetBundle!=null) {
			switch(resInfo.type){
				case EResourceType.texture:
					resInfo.recource= w.assetBundle.Load(resInfo.name, typeof(Texture2D)) as Texture2D;
					break;
				case EResourceType.material:
					resInfo.recource= w.assetBundle.Load(resInfo.name, typeof(Material)) as Material;
					break;
				case EResourceType.atlas:
					resInfo.recource= w.assetBundle.Load(resInfo.name, typeof(UIAtlas)) as UIAtlas;
					break;
				case EResourceType.sound:
					resInfo.recource= w.assetBundle.Load(resInfo.name, typeof(AudioClip)) as AudioClip;
					break;
			}
			resInfo.Notify();
			// Unload(false) drops the bundle but keeps the objects already loaded from it alive.
			w.assetBundle.Unload(false);
		} 
		else {
			Debug.Log("Error load bundle - " + w.error + "  " + resInfo.type);
			resInfo.Notify();
		}
		// A failed load leaves no entry behind, so the next Download for this name tries again.
		if(resInfo.recource==null) cache.Remove(resInfo.name);
		if(w!=null) w.Dispose();
		// The class runs in edit mode, where Destroy is not allowed, hence DestroyImmediate there.
		if(Application.isPlaying)
		{
			Destroy(gameObject);
		}
		else
		{
			DestroyImmediate(gameObject);
		}
		yield return 0;
	}

	/// <summary>
	/// Removing the entry means the next Download for this name loads it again.
	/// </summary>
	public static void Unload(string res_name, EResourceType res_type){
		if(cache.ContainsKey(res_name)){
			cache[res_name].Unload();
			cache[res_name]=null;
			cache.Remove(res_name);
			Resources.UnloadUnusedAssets();
		}
	}
}

public class ResourceInfo{
	public string 			name=string.Empty;
	public EResourceType 	type;
	public bool 			in_theme;
	public object 			recource;
	public List<EventHandler> 	callbacks=new List<EventHandler>();
	public ResourceInfo(string name, EResourceType type, EventHandler callback){
		this.name=name;
		this.type=type;
		callbacks.Add(callback);
	}
	/// <summary>
	/// Only atlas textures and textures are released; other types just drop the entry.
	/// </summary>
	public void Unload(){
		switch(type){
			case EResourceType.atlas:
				UIAtlas atlas=(UIAtlas)recource;
				// Null while the atlas is still loading.
				if(atlas!=null) Resources.UnloadAsset(atlas.spriteMaterial.mainTexture);
				recource=null;
				break;
			case EResourceType.texture:
				Texture2D text=(Texture2D)recource;
				Resources.UnloadAsset(text);
				GameObject.Destroy(text);
				recource=null;
				break;
			default:
				break;
		}
	}
	/// <summary>
	/// Callbacks are kept after notifying, so every Notify call invokes all registered callbacks
	/// again.
	/// </summary>
	public void Notify(){
		foreach(var f in callbacks){
			if(f!=null)f(recource,null);
		}
	}
}
