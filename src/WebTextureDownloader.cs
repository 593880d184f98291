/*
 * Downloads an image from an address on a temporary object and passes the texture to the callback
 * as sender. An empty address or a failed request passes false instead, so callers must check the
 * sender's type. The helper object is destroyed once the result is delivered.
 */
using UnityEngine;
using System.Collections;
using System;

public class WebTextureDownloader : MonoBehaviour {
	public static void Download(string img, EventHandler callback){
		if(string.IsNullOrEmpty(img)){
			if(callback!=null){
				callback(false, null);
			}
			return;
		}

		GameObject go=new GameObject("Web Downloader");
		WebTextureDownloader component=go.AddComponent<WebTextureDownloader>();
		component.StartDownload(img, callback);
	}
	public void StartDownload(string img, EventHandler callback){
		StartCoroutine(StartDownloadImg(img, callback));
	}

	IEnumerator StartDownloadImg(string img, EventHandler callback) {
		var w = new WWW(img);
		yield return w;
		// Read once: each read of w.texture makes a new texture.
		Texture2D texture=w.error == null ? w.texture : null;
		if(texture != null) {
			if(callback!=null){
				callback(texture, null);
			}
		} 
		else {
			if(callback!=null){
				callback(false, null);
			}
			Debug.Log("Error load texture - " + w.error);
		}
		if(w!=null) w.Dispose();	
		Destroy(gameObject);
		yield return 0;
	}
}
