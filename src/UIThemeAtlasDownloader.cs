/*
 * Sets the UISprite on its object to a delivered atlas and sprite_name, optionally pixel-perfect;
 * a null result is ignored.
 */
using UnityEngine;
using System;

public class UIThemeAtlasDownloader : MonoBehaviour {
	public bool use_pixel_perfect=false;
	public string sprite_name=string.Empty;

	void Awake () {
		ResourcesDownloader.Download(string.Empty, EResourceType.atlas, OnDownload);
	}
	
	void OnDownload(object sender, EventArgs e){
		UISprite sprite=gameObject.GetComponent<UISprite>();
		if(sprite!=null && sender!=null){
			sprite.atlas=(UIAtlas)sender;
			sprite.spriteName=sprite_name;
			if(use_pixel_perfect){
				sprite.MakePixelPerfect();
			}
		}
	}
}
