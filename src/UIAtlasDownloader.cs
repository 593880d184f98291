/*
 * Fills the UIAtlas on its own object with the material and sprites of an atlas requested by name
 * in Awake. OnDestroy releases that atlas again. The callback ignores a null result from a failed
 * load. Replace is separate: it points each UISprite found in the scene that uses find_atlas at
 * replace_atlas.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class UIAtlasDownloader : MonoBehaviour {
	public bool in_theme=false;
	public UIAtlas find_atlas;
	public UIAtlas replace_atlas;
	public string atlas_name=string.Empty;

	private void Awake () {
		ResourcesDownloader.Download(atlas_name, EResourceType.atlas, OnDownload);
	}

	public void Replace(){
		if(find_atlas==null || replace_atlas==null)return;

		UISprite[] sprites=(UISprite[])FindSceneObjectsOfType(typeof(UISprite));
		for(int i=0;i<sprites.Length;i++){
			if(sprites[i].atlas==find_atlas){
				sprites[i].atlas=replace_atlas;
			}
		}
	}

	private void OnDownload(object sender, EventArgs e){
		if(sender!=null){
			UIAtlas atlas=gameObject.GetComponent<UIAtlas>();
			UIAtlas new_atlas=(UIAtlas)sender;

			atlas.spriteMaterial=new_atlas.spriteMaterial;
			atlas.spriteList=new_atlas.spriteList;
		}
	}

	private void OnDestroy(){
		UIAtlas atlas=gameObject.GetComponent<UIAtlas>();
		if(atlas!=null){
			if(atlas.spriteMaterial!=null) atlas.spriteMaterial.mainTexture=null;
			atlas.spriteMaterial=null;
			atlas=null;
			ResourcesDownloader.Unload(atlas_name, EResourceType.atlas);
		}
	}
}
