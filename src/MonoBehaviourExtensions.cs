/*
 * Runs a callback after a delay in seconds, using a coroutine on the given behaviour, or runs it
 * at once when the delay is zero or negative.
 */
using System;
using System.Collections;
using UnityEngine;


public static class MonoBehaviourExtensions
{
    public static void ExecuteDelayed(this MonoBehaviour mb, float delay, Action callback)
    {
        if (delay > 0f)
        {
            // The coroutine runs on mb, so deactivating or destroying mb's GameObject stops it,
            // and the callback never runs.
            mb.StartCoroutine(RunExecuteDelayed(delay, callback));
        }
        else
        {
            callback();
        }
    }
    
    static IEnumerator RunExecuteDelayed(float delay, Action callback)
    {
        yield return new WaitForSeconds(delay);
        callback();
    }
}
