/*
 * Blocks input while a DOTween sequence plays. Process runs a coroutine on a lazily created helper
 * object. That coroutine disables the EventSystem object and the ESC back key during the forward
 * pass and again during the backward pass, raising onBlockComplete after each. VPause and
 * VSettings use it for their panels.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using System;

public class VDOTweenHelper : MonoBehaviour {

	public static event Action onBlockComplete;

	static VDOTweenHelper _instance;

	static VDOTweenHelper instance
	{
		get
		{
			if(_instance == null)
			{
				// The helper object is not kept across scene loads, so a new one is made the first
				// time Process is called after a load.
				_instance = (new GameObject()).AddComponent<VDOTweenHelper>();
			}

			return _instance;
		}
	}

	GameObject eventSystem;

	public static void Process(Sequence s)
	{
		instance.RunProcess (s);
	}

	Coroutine RunProcess(Sequence s)
	{
		return StartCoroutine (ControlRoutine (s));
	}

	bool isPlaying
	{
		set 
		{
			if(eventSystem == null)
			{
				// The first call needs an EventSystem in the scene; the object found is cached.
				eventSystem = FindObjectOfType<EventSystem>().gameObject;
			}

			eventSystem.SetActive(!value);
			VBack.enableESC = !value;

		}
	}

	IEnumerator ControlRoutine(Sequence s)
	{ 
		isPlaying = true;

		yield return s.WaitForCompletion();

		isPlaying = false;

		if(onBlockComplete != null)
		{
			onBlockComplete();
		}

		// Polls each frame until PlayBackwards is called, as the panels' OnBack does;
		// WaitForRewind then covers the backward pass.
		while(!s.IsBackwards())
		{
			yield return new WaitForEndOfFrame();
		}

		isPlaying = true;

		yield return s.WaitForRewind();

		isPlaying = false;

		if(onBlockComplete != null)
		{
			onBlockComplete();
		}
	}
}
