using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ReStart : MonoBehaviour
{
    AsyncOperation async;	// An object to keep track of the async.

    void Awake()
    {
    }

    IEnumerator Start()
    {
        // Loads scene 0 on top of the current one. Update removes the old game root only once
        // loading finishes.
        async = Application.LoadLevelAdditiveAsync(0);
        yield return async;
	}

    void Update()
    {
        // If async is not null and isDone is true...
        if (async != null && async.isDone)
        {
            Destroy(GameMng.GameRoot);
            GameMng.GameRoot = null;

            CBaseTree.bLive = false;

            Util.GetInstance().Optimization();

            async = null;
        }
    }
}
