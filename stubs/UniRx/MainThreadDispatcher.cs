// Stand-in for UniRx's UniRx.MainThreadDispatcher: a hidden MonoBehaviour on the frame loop that hosts the
// coroutines of FromCoroutine and tells when the application quits.
using System;
using System.Collections;
using UnityEngine;

namespace UniRx
{
    public sealed class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher instance;
        static Subject<Unit> quit = new Subject<Unit>();

        static MainThreadDispatcher Ensure()
        {
            if (instance == null)
            {
                var go = new GameObject("MainThreadDispatcher");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<MainThreadDispatcher>();
            }
            return instance;
        }

        internal static Coroutine Run(IEnumerator routine) { return Ensure().StartCoroutine(routine); }

        internal static void Stop(Coroutine coroutine)
        {
            if (coroutine != null && instance != null) instance.StopCoroutine(coroutine);
        }

        public static IObservable<Unit> OnApplicationQuitAsObservable()
        {
            Ensure();
            return quit;
        }

        void OnApplicationQuit()
        {
            var s = quit;
            quit = new Subject<Unit>();
            s.OnNext(Unit.Default);
            s.OnCompleted();
        }
    }
}
