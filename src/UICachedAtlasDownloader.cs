/*
 * Sets a named sprite from an atlas loaded by name on the UISprite of the same object. The request
 * is made in Awake, or again through Download. Nothing is requested unless both names are set. On
 * success it can make the sprite pixel-perfect and reinitialise a sprite animation.
 */
using UnityEngine;
using System;

public class UICachedAtlasDownloader : MonoBehaviour {
	public bool use_pixel_perfect=false;
	public string atlas_name=string.Empty;
	public string sprite_name=string.Empty;

	void Awake () {
		if(atlas_name!=string.Empty && sprite_name!=string.Empty){
			ResourcesDownloader.Download(atlas_name, EResourceType.atlas, OnDownload);
		}
	}

	internal void Download(){
		Awake();
	}

	void OnDownload(object sender, EventArgs e){
		UISprite sprite=gameObject.GetComponent<UISprite>();
		if(sprite!=null && sender!=null){
			sprite.atlas=(UIAtlas)sender;
			sprite.spriteName=sprite_name;
			if(use_pixel_perfect){
				sprite.MakePixelPerfect();
			}
			if(sprite.GetComponent<UISpriteAnimation>()!=null){
				sprite.GetComponent<UISpriteAnimation>().Reinit();
			}
		}
	}
}
