/*
 * Runs queued callbacks in first-in, first-out order from Unity's per-frame Update, at most
 * MaxRequestPerFrame of them each frame, so a burst of work is spread over several frames. Callers
 * queue callbacks with add. The isRunning_ flag gates Update: Start and play set it, and stop
 * clears it. Stopping leaves pending callbacks queued until play resumes them or dropAllRequests
 * discards them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace IO
{
    public sealed class LoadingCallbackQueue : MonoBehaviour
    {
        /// リクエスト最大数
        private const int MAX_REQUEST = 100;
        /// <summary>
        /// Default for maxRequestPerFrame_. For example, 25 queued callbacks run as 10, 10, then 5
        /// over three frames.
        /// </summary>
        private const int MAX_REQUEST_PER_FRAME = 10;

        //--------------------------------------------------
        #region 変数

        /// リクエストキュー
        private Queue<Action> requests_ = new Queue<Action>();
        /// フレームごとの最大リクエスト処理数
        private int maxRequestPerFrame_ = MAX_REQUEST_PER_FRAME;
        /// リクエストを処理するかどうか
        private bool isRunning_ = true;
        #endregion
        //--------------------------------------------------
        #region プロパティ

        /// 要求を処理するかどうか
        public bool IsRuuning { get { return isRunning_; } }
        /// リクエスト数
        public int Count { get { return requests_.Count; } }
        /// <summary>
        /// フレームごとの最大リクエスト処理数
        /// </summary>
        public int MaxRequestPerFrame
        {
            get { return maxRequestPerFrame_; }
            set { maxRequestPerFrame_ = value; }
        }
        #endregion
        //--------------------------------------------------
        #region MonoBehaviourメソッド

        void Start()
        {
            // Because play runs again at Start, a stop() call made before Start is undone.
            play ();
        }

        void Update()
        {
            if (!IsRuuning)
            {
                return;
            }

            // Clamping to the queue length keeps Dequeue off an empty queue. A limit of zero or
            // below gives no iterations, so nothing runs.
            int numRequests = Mathf.Min (requests_.Count, maxRequestPerFrame_);
            int i = 0;
            if(0 < numRequests)
            {
                for (i = 0; i < numRequests; i++)
                {
                    // A callback queued by one of these runs lands behind the count taken above,
                    // so it runs no sooner than the next frame.
                    var request = requests_.Dequeue ();
                    // If a callback throws, it has already been removed, and the rest of this
                    // frame's batch stays queued for later frames.
                    request ();
                }
            }
        }

        #endregion
        //--------------------------------------------------
        #region 再生メソッド

        /// <summary>
        /// 要求の追加
        /// </summary>
        public void add(Action func)
        {
            requests_.Enqueue (func);
        }

        /// <summary>
        /// 要求キューを全て削除する。
        /// </summary>
        public void dropAllRequests()
        {
            // Discards pending callbacks without running them, whether or not the queue is
            // running.
            requests_.Clear ();
        }

        /// <summary>
        /// riquestsを始動する。
        /// </summary>
        public void play()
        {
            isRunning_ = true;
        }

        /// <summary>
        /// 進行中のriquestsがある場合に停止する。
        /// </summary>
        public void stop()
        {
            isRunning_ = false;
        }
        #endregion
    }
}
