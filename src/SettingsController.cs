/*
 * Binds two checkboxes to the sound settings. Their start state is read from SoundManager in
 * Awake, and each toggle message writes the new value back through SoundManager, which saves it.
 */
using UnityEngine;

[System.Reflection.Obfuscation(Exclude = true)]
public class SettingsController : MonoBehaviour {
	public UICheckbox checkboxMusic;
	public UICheckbox checkboxSound;

	private void Awake () {
		checkboxMusic.startsChecked=SoundManager.enable_music;
		checkboxSound.startsChecked=SoundManager.enable_sound;
	}


	[System.Reflection.Obfuscation(Exclude = true)]
	void OnCheckMusic(bool isChecked){
		SoundManager.set_enable_music(isChecked);
	}

	[System.Reflection.Obfuscation(Exclude = true)]
	void OnCheckSound(bool isChecked){
		SoundManager.set_enable_sound(isChecked);
	}
}
