/*
 * Wake adds one looping AudioSource for music and one for effects, and sets both volumes to 0.5 or
 * 0 from SoundOn; it must run before any play call. Clips load from Resources/Sound. PlayBGM
 * replaces the music, while PlaySound lets effects overlap.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static SoundManager Inst;
	
	AudioSource _bgm;
	AudioSource _sound;
	
	public void Wake()
	{
		Inst = this;
		_bgm = gameObject.AddComponent<AudioSource>();
		_bgm.loop = true;
		_sound = gameObject.AddComponent<AudioSource>();
		
		float v = GameMain.saveData.SoundOn ? 0.5f : 0f;
		SetBgmVolume(v);
		SetSoundVolume(v);
	}
	
	public void PlayBGM(string name)
	{
		_bgm.clip = LoadClip(name);
		_bgm.Play();
	}
	
	public void PlaySound(string name)
	{
		_sound.PlayOneShot(LoadClip(name));
	}
	
	public void SetBgmVolume(float v)
	{
		_bgm.volume = v;
	}
	
	public void SetSoundVolume(float v)
	{
		_sound.volume = v;
	}
	
	AudioClip LoadClip(string name)
	{
		return (AudioClip)Resources.Load("Sound/" + name, typeof(AudioClip));
	}
}
