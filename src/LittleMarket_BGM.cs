/*
 * Plays and fades background music on the scene object named "BGM" through static calls. Each
 * public method first stops the instance's running coroutines, so an earlier fade cannot keep
 * changing the volume. It then starts one coroutine that stops, starts or fades the AudioSource
 * returned by GetComponent. Start also adds an AudioSource, kept in the static audioSource, and
 * loads two click clips that other scripts play through it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;


public class LittleMarket_BGM:MonoBehaviour
{
	public static AudioClip soundbutton;
	public static AudioClip soundreturn;
	static LittleMarket_BGM s_Instance;
	/// <summary>
	/// Stays null until Start has run on the BGM object.
	/// </summary>
	public static AudioSource audioSource = null;
	void Start ()
	{
		audioSource = gameObject.AddComponent<AudioSource>();
		soundbutton = chocoUtils.LoadResource<AudioClip> ("SFX/click1");
		soundreturn = chocoUtils.LoadResource<AudioClip> ("SFX/clic_sfx");
		gameObject.GetComponent<AudioSource>().Play();
	}
	public static void StopMusic()
	{
		Debug.Log("Stop Music");
		Instance.StopAllCoroutines();
		Instance.StartCoroutine(Instance.StopCall());
	}
	
	public static void StartMusic()
	{
		Debug.Log("Play Music");
		Instance.StopAllCoroutines();
		Instance.StartCoroutine(Instance.StartCall());
		
		
	}
	
	public static void Pause()
	{
		Instance.StopAllCoroutines();
		// A duration of 0 skips the fade loop, so the volume jumps straight to the target.
		Instance.StartCoroutine(Instance.doFade(0, 0));
	}
	
	public static void Resume()
	{
		Instance.StopAllCoroutines();
		Instance.StartCoroutine(Instance.doFade(0, 1));
	}
	
	public static void FadeIn(float duration = 0.2f)
	{
		Instance.StopAllCoroutines();
		Instance.StartCoroutine(Instance.doFade(duration, 0.7f));
	}
	
	public static void FadeOut (float duration = 0.2f)
	{
		Instance.StopAllCoroutines();
		Instance.StartCoroutine(Instance.doFade(duration, 0));
	}
	
	IEnumerator StopCall()
	{
		
		if(gameObject.GetComponent<AudioSource>().isPlaying)
		{
			gameObject.GetComponent<AudioSource>().Stop();
		}
		
		
		yield return null;
	}
	
	IEnumerator StartCall()
	{
		
		if(!gameObject.GetComponent<AudioSource>().isPlaying)
		{
			gameObject.GetComponent<AudioSource>().Play();
		}
		
		yield return null;
	}
	
	
	/// <summary>
	/// Starts playback if stopped, then eases the volume from its current value to destVolume over
	/// duration seconds; with a duration of 0 it is set at once.
	/// </summary>
	IEnumerator doFade(float duration, float destVolume)
	{
		
		if(!gameObject.GetComponent<AudioSource>().isPlaying)
		{
			gameObject.GetComponent<AudioSource>().Play();
		}
		
		float time = 0;
		float init = gameObject.GetComponent<AudioSource>().volume;
		float delta = destVolume - init;
		
		while (time < duration)
		{
			time += Time.deltaTime;
			// Clamping makes the last eased step land exactly on duration. With 0.2 s and frames
			// of 0.15 s, the second frame gives 0.3, which is clamped to 0.2.
			if(time > duration) time = duration;
			gameObject.GetComponent<AudioSource>().volume = LittleMarket_Tween.SineEaseOut(time, init, delta, duration);
			
			yield return null;
		}
		// This is the only assignment when duration is 0 or negative, since the loop never runs.
		gameObject.GetComponent<AudioSource>().volume = destVolume;
	}
	
	public static LittleMarket_BGM Instance
	{
		get
		{
			// Unity's bool test is false once the cached object is destroyed, so the lookup runs
			// again. The lookup requires an active object named "BGM" carrying this component.
			if (s_Instance)
				return s_Instance;
			
			s_Instance = GameObject.Find("BGM").GetComponent<LittleMarket_BGM>();
			return s_Instance;
		}
	}
}
