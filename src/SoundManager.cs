/*
 * Plays music and effects from the resources bundle. It uses one looping music source, one looping
 * long-effect source, and a short-lived object per short effect. The enable flags are read from
 * PlayerPrefs in Awake and written back by the setters. Turning music on replays the current
 * screen's track. Static entry points reach the instance through get_instance, which creates a
 * SoundManager object if none exists. Short effects are cached by name unless told otherwise.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

[System.Reflection.Obfuscation(Exclude = true)]
public class SoundManager : MonoBehaviour {
	static SoundManager instance;
	private 	AudioSource audioSourceMusic;
	private 	AudioSource audioSourceLongFX;
	internal 	static bool enable_sound=true;
	internal	static bool enable_music=true;

	private static string current_bg_music=string.Empty;
	private float bg_music_volume=1;
	private Dictionary<string,AudioClip> fx_cache=new Dictionary<string,AudioClip>();

	private void Awake () {
		instance=this;

		// Existing audio sources are removed so the two added next are the only ones.
		AudioSource[] audios=gameObject.GetComponents<AudioSource>();
		for(int i=0;i<audios.Length;i++){
			DestroyImmediate(audios[i]);
		}

		audioSourceMusic=gameObject.AddComponent<AudioSource>();
		audioSourceLongFX=gameObject.AddComponent<AudioSource>();

		// A missing key reads as 1, so music and sound default to on.
		enable_music = PlayerPrefs.GetInt("ENABLE_MUSIC", 1) == 1;
		enable_sound = PlayerPrefs.GetInt("ENABLE_SOUND", 1) == 1;

	}

	private void OnApplicationQuit(){
		Destroy(gameObject);
	}

	public static void set_enable_music(bool _enable){
		enable_music=_enable;
		PlayerPrefs.SetInt("ENABLE_MUSIC", _enable ? 1 : 0);
		PlayerPrefs.Save();

		if(_enable){
			// This relies on ScreenManager having a current screen to name the track.
			PlayBackgroundMusic();
		}
		else{
			StopBgMusic();
		}
	}

	public static void set_enable_sound(bool _enable){
		enable_sound=_enable;
		PlayerPrefs.SetInt("ENABLE_SOUND", _enable ? 1 : 0);
		PlayerPrefs.Save();
	}


	private static SoundManager get_instance(){

		if(instance==null){
			GameObject go=new GameObject("SoundManager");
			instance=go.AddComponent<SoundManager>();
		}
		
		return instance;
	}

	public static void PlayFX(string clip_name){
		PlayFX(clip_name, true);
	}
	public static void PlayFX(string clip_name, bool save_to_cache){
		get_instance().play_fx(clip_name, save_to_cache, 1);
	}
	public static void PlayFX(string clip_name, bool save_to_cache, float pitch, float volume=1){
		get_instance().play_fx(clip_name, save_to_cache, pitch, volume);
	}

	public static void LongFXPitch(float pitch){
		get_instance().audioSourceLongFX.pitch=pitch;
	}

	public static void PlayLongFX(string clip_name, float pitch=1){
		get_instance().play_long_fx(clip_name, pitch);
	}

	public static void StopFX(string clip_name){
		get_instance().stop_fx(clip_name);
	}

	public static void StopLongFX(){
		get_instance().stop_long_fx();
	}

	public static void PlayBgMusic(string clipName, float volume){
		// An empty name stops music. The same track still playing only gets the new volume.
		// Anything else unloads the old name's entry from ResourcesDownloader and starts the new
		// track.
		if(clipName==string.Empty){
			StopBgMusic();
		}
		else if(current_bg_music==clipName && get_instance().audioSourceMusic.isPlaying){
			get_instance().audioSourceMusic.volume=volume;
		}
		else{
			ResourcesDownloader.Unload(current_bg_music, EResourceType.sound);
			current_bg_music=clipName;
			get_instance().play_bg_music(clipName, volume);
		}
	}

	public static void PlayBackgroundMusic(){
		string clipName=ScreenManager.get_current_screen().GetBackGroungClipName();
		float volume=ScreenManager.get_current_screen().GetBackGroungVolume();
		PlayBgMusic(clipName, volume);
	}

	public static void SetBgMusicVolume(float volume){
		get_instance().audioSourceMusic.volume=volume;
	}

	public static void SetBgMusicPitch(float pitch){
		get_instance().audioSourceMusic.pitch=pitch;
	}

    public static void StopBgMusic() {
        get_instance().stop_bg_music();
    }

    private void play_fx(string clip_name, bool save_to_cache, float pitch, float volume=1){
		if(enable_sound==false){
			return;
		}

		AudioClip clip=load_fx(clip_name, save_to_cache);
        if (clip != null) {
            // Each short effect gets its own object named after the clip, which is how stop_fx
            // finds it.
            GameObject go = new GameObject(clip_name);
            AudioSource audio = go.AddComponent<AudioSource>();
            audio.volume = volume;
            audio.pitch = pitch;
            audio.clip = clip;
            audio.Play();
            // Lifetime is scaled by pitch: a 2-second clip at pitch 2 is destroyed after 1 second.
            Destroy(go, clip.length / pitch);
        }
	}

	private void play_long_fx(string clip_name, float pitch){
		if(enable_sound==false){
			return;
		}

		AudioClip clip=load_fx(clip_name);
		if(clip!=null && audioSourceLongFX!=null){
			audioSourceLongFX.pitch=pitch;
			audioSourceLongFX.clip=clip;
			audioSourceLongFX.loop=true;
			audioSourceLongFX.Play();
		}
	}

	private void stop_long_fx(){
		if(audioSourceLongFX!=null){
			audioSourceLongFX.Stop();
		}
	}

	private void stop_fx(string clip_name){
		// Find returns a single object, so with overlapping copies of a clip only one is stopped.
		GameObject fx=GameObject.Find(clip_name);
		if(fx!=null)
		{
			Destroy(fx);
		}
	}

	private void play_bg_music(string clip_name, float volume){
		// PlayBgMusic has already stored the name. Because the source is not playing, the next
		// request for the same name still takes the full path.
		if(enable_music==false){
			return;
		}			

		bg_music_volume=volume;
		// The clip is loaded at once from the bundle; a null clip leaves the music source
		// untouched.
		AudioClip clip=ResourcesManager.instance.LoadSound(clip_name);
		OnBgMusicLoaded(clip, null);
	}

	private void OnBgMusicLoaded(object sender, EventArgs e){
		if(sender!=null && sender is AudioClip){
			// Volume is the value passed to PlayBgMusic.
			audioSourceMusic.volume=bg_music_volume;
			audioSourceMusic.loop=true;
			audioSourceMusic.clip=(AudioClip)sender;
			audioSourceMusic.Play();
		}
	}

	private void stop_bg_music(){
		if(audioSourceMusic!=null){
			audioSourceMusic.Stop();
			// Clearing the name means the next PlayBgMusic, whatever its name, loads and plays
			// again.
			Resources.UnloadAsset(audioSourceMusic.clip);
			audioSourceMusic.clip=null;
			current_bg_music=string.Empty;
		}
	}

	private AudioClip load_fx(string clip_name){
		return load_fx(clip_name, true);
	}

	private AudioClip load_fx(string clip_name, bool save_to_cache){
		// A cached clip is returned even when save_to_cache is false.
		if(fx_cache.ContainsKey(clip_name)){
			return fx_cache[clip_name];
		}

		AudioClip clip=ResourcesManager.instance.LoadSound(clip_name);
		if(clip!=null && !fx_cache.ContainsKey(clip_name) && save_to_cache){
			fx_cache.Add(clip_name, clip);
		}
		return clip;
	}
}
