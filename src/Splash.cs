/*
 * Plays the title music, yields once, stores Time.time under the StartTime PlayerPrefs key, then
 * loads scene index 1 additively and destroys this object once that load reports done.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Collections;

public class Splash : MonoBehaviour
{
	AsyncOperation async;
	
	public Splash()
	{
	}

	void Awake()
	{
	}

	IEnumerator Start()
	{
		SoundMng.GetInstance().PlayMusic("title");
		yield return new WaitForSeconds(0.0f);
		PlayerPrefs.SetFloat("StartTime",Time.time);
		async = Application.LoadLevelAdditiveAsync(1);
		yield return async;
	}
	
	void Update()
	{
		if (async != null && async.isDone)
		{
			Destroy(gameObject);
		}
	}
}
