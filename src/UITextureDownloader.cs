/*
 * Loads a texture by name into the UITexture on the same object, giving it a new material with a
 * transparent or opaque unlit shader. The requested name is kept apart, so OnDestroy unloads what
 * was asked for even if texture_name changed later. OnDestroy also destroys the material. Download
 * repeats the Awake request.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class UITextureDownloader : MonoBehaviour {
	public bool 	in_theme=false;
	public bool 	use_pixel_perfect=false;
	public bool 	use_transition=false;
	public bool		transparent=false;
	public string 	texture_name=string.Empty;
	string requested_name=string.Empty;
	public bool 	unload_on_destroy=true;

	void Awake () {
		if(texture_name!=string.Empty)
		{
			requested_name=texture_name;
			ResourcesDownloader.Download(requested_name, EResourceType.texture, OnDownload);
		}
	}

	internal void Download(){
		Awake();
	}

	void OnDownload(object sender, EventArgs e){
		if(sender!=null){
			UITexture texture=gameObject.GetComponent<UITexture>();
			if(texture!=null){
				texture.material=new Material(Shader.Find(transparent ? "Unlit/Transparent Colored" : "Unlit/Texture"));
				texture.material.mainTexture=(Texture2D)sender;
				if(use_pixel_perfect){
					texture.MakePixelPerfect();
				}
			}
		}
		// This runs whether the load worked or not, so a failed load still ends the transition.
		if(use_transition){
			Transition.Set(false);
		}
	}

	private void OnDestroy(){
		UITexture texture=gameObject.GetComponent<UITexture>();
		if(texture!=null){
			DestroyImmediate(texture.material);
		}
		if(unload_on_destroy){
			ResourcesDownloader.Unload(requested_name, EResourceType.texture);
		}
	}
}
