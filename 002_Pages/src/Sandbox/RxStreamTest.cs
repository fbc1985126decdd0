/*
 * Tests a UniRx pipeline over three button slots, each showing a fruit name from buttonNames_g.
 * Update feeds each slot's Subject<int> its current index every frame. Each stream passes only its
 * first value per 60 frames and only changed values, and CombineLatest joins the three. Once
 * values pause for 100 ms, the combined indexes are written to status_ as a counter and three
 * names. Clicking a button gives that slot a new random index.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UniRx;
using System;
using Restart;

namespace Sandbox
{
    /// <summary>
    /// Rxストリームライン.
    /// </summary>
    public class RxStreamTest : MonoBehaviour
    {
        private static readonly string[] buttonNames_g = new string[]
        {
            "りんご",
            "みかん",
            "バナナ",
            "メロン",
            "すいか",
            "さくらんぼ",
            "キゥイ",
            "パパイヤ",
            "パイナップル",
            "びわ",
            "ざくろ",
        };

        private const int BUTTON_MAX = 3;

        private List<int> msgIndexes_ = null;
        private List<Subject<int>> indexSubject_ = null;
        private string status_ = string.Empty;

        private void Awake()
		{
            msgIndexes_ = new List<int>();
            indexSubject_ = new List<Subject<int>>();
            for (int i = 0; i < BUTTON_MAX; i++)
            {
                msgIndexes_.Add(0);
                indexSubject_.Add(new Subject<int>());
            }

            var inputObservable = indexSubject_.Select(i =>
            {
                return Observable.Create<int>(obs =>
                {
                    // Observable.Create defers subscribing to the filtered subject until
                    // CombineLatest subscribes.
                    return i.ThrottleFirstFrame(60).DistinctUntilChanged().Subscribe(obs);
                });
            }).ToArray();

            int count = 0;
            // CombineLatest emits only after every slot has produced a value; the random OnNext
            // calls below give each slot its first one.
            Observable.CombineLatest(inputObservable)
                .Throttle(TimeSpan.FromMilliseconds(100))
                .Subscribe(i => status_ = string.Format("{0}:{1}-{2}-{3}",   ++count, buttonNames_g[i[0]], buttonNames_g[i[1]], buttonNames_g[i[2]]));

            indexSubject_.ForEach(i => i.OnNext(UnityEngine.Random.Range(0, buttonNames_g.Length - 1)));
        }

        private void Update()
        {
            for (int i = 0; i < indexSubject_.Count; i++)
            {
                indexSubject_[i].OnNext(msgIndexes_[i]);
            }
        }

        private void OnGUI()
        {
            Diagnostics.DefaultGUI.noticeUpdateVariableScreenByOnGUI();

            float btnHeight = 48.0f;

            GUILayout.BeginArea(new Rect(4, 0, 256, 512));
            GUILayout.Label(string.Format("msg:{0}", status_));

            for (int i = 0; i < msgIndexes_.Count; i++)
            {
                int idx = msgIndexes_[i];
                string s = buttonNames_g[idx];
                if (GUILayout.Button(s, GUILayout.MinHeight(btnHeight)))
                {
                    msgIndexes_[i] = UnityEngine.Random.Range(0, buttonNames_g.Length - 1);
                }
            }

            GUILayout.EndArea();
        }
    }
}
