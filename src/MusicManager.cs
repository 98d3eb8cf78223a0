/*
 * Loops background music: each clip plays once on the object's AudioSource while a coroutine waits
 * its length, then picks a random index into GameManager's song setting and plays that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
	public static MusicManager Instance;
	public List<AudioClip> listMusic;
	public List<String> listNames;
	public delegate void AudioCallback();
	public Text songNameText;
	private Coroutine co;

	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start () {

    }

	public void playMusic()
	{
		gameObject.GetComponent<AudioSource>().Stop();
		if(GameManager.Instance.settingsBgMusic == true)
		{
			PlaySoundWithCallback(listMusic[GameManager.Instance.settingsOnSongNum], AudioFinished);
			// listNames must line up with listMusic by index, since the same song number reads
			// both lists.
			songNameText.text = "Currently playing:\n" + listNames[GameManager.Instance.settingsOnSongNum];
		}
	}

	public void getNextSong()
	{
		// The integer Range excludes its upper bound, so the index runs 0 to Count-1, and the same
		// song can repeat.
		GameManager.Instance.settingsOnSongNum = UnityEngine.Random.Range(0, listMusic.Count);
	}

	public void PlaySoundWithCallback(AudioClip clip, AudioCallback callback)
	{
		// Stopping the earlier timer keeps a previous clip's callback from starting a second song
		// alongside this one.
		if(co != null)
			StopCoroutine(co);

		gameObject.GetComponent<AudioSource>().PlayOneShot(clip, 0.75F);
		co = StartCoroutine(DelayedCallback(clip.length, callback));
	}

	IEnumerator DelayedCallback(float time, AudioCallback callback)
	{
		yield return new WaitForSeconds(time);
		callback();
	}

	void AudioFinished()
	{
		getNextSong();
		playMusic();
	}

	
	// Update is called once per frame
	void Update () {

    }

}
