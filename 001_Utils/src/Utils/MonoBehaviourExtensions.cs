/*
 * Runs a callback after a delay as a coroutine on the given MonoBehaviour; the returned Coroutine
 * can be passed to StopCoroutine.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Utils
{
    public static class MonoBehaviourExtensions
    {
        public static Coroutine InvokeDelayed(this MonoBehaviour mono, float delay, Action callback, bool ignoreTimeScale = false)
            => mono.StartCoroutine(Delay(callback, delay,ignoreTimeScale));

        private static IEnumerator Delay(Action action, float delay,bool ignoreTimeScale)
        {
            // The realtime wait ignores Time.timeScale, so the callback still fires while
            // timeScale is 0.
            if (ignoreTimeScale)
            {
                yield return new WaitForSecondsRealtime(delay);
            }
            else
            {
                yield return new WaitForSeconds(delay);
            }
            
            action();
        }
    }
}
