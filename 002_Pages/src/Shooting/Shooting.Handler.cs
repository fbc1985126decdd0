/*
 * Scenario mini-game wrapper that starts the shooting game and exposes wait and stop functions to
 * scenario scripts. setup resets two flags and calls Shooting.create. The create callbacks set
 * isEnd_ when the game object is destroyed and isRequestEnd_ when the exit button asks to leave.
 * The bound coroutines poll these flags every frame, and delete stops the game before the base
 * teardown.
 */
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Scenario.MiniGame;

namespace Shooting
{
    public class Handler : Scenario.MiniGame.Base
    {
        #region 定数

        protected override string BindName
        {
            get { return "SubGame_Shooting"; }
        }

        #endregion // 定数


        #region 変数

        private bool	isRequestEnd_;
        private bool	isEnd_;


        #endregion // 変数


        #region 関数


        /// <summary>
        /// ミニゲーム生成
        /// </summary>
        /// <param name="player">ScenarioPlayer.</param>
        public override void setup(Scenario.ScenarioPlayer player)
        {
            base.setup(player);
            // ここで起動処理
            isRequestEnd_ = false;
            isEnd_ = false;

            // Concealment stays on while the game runs and is turned off again in delete.
            Foreground.Instance.setConcealActive(true);

            // AddTo ties the load subscription to this object's lifetime, so destroying it
            // disposes a pending asset load.
            Shooting.create(()=> {
                isEnd_ = true;
            }, ()=> {
            	isRequestEnd_ = true;
            }).AddTo(gameObject);
        }


        /// <summary>
        /// ミニゲーム終了
        /// </summary>
        public override void delete()
        {
            // Destroying the running instance makes its OnDestroy invoke the stored callback,
            // which sets isEnd_.
            forceStop();
            base.delete();
            Foreground.Instance.setConcealActive(false);
        }

        #endregion // 関数


        #region シナリオバインド

        /// <summary>
        /// シナリオ呼び出し用関数をバインド
        /// </summary>
        /// <param name="binder">Binder.</param>
        protected override void bind(ref FunctionUtil.FunctionBinder binder)
        {
            binder.bindSAE("waitLoadEnd", waitLoadEnd);
            binder.bindSAE("waitRequestEnd", waitRequestEnd);
            binder.bindSAE("waitPlayEnd", waitPlayEnd);

            binder.bind("forceStop", forceStop);
        }

        private IEnumerator waitLoadEnd()
        {
            // Polls once per frame until the destroy callback has set isEnd_.
            while (!isEnd_)
            {
                yield return null;
            }
        }

        private IEnumerator waitRequestEnd()
        {
            // Ends once the exit button has fired the request callback; if a game already existed,
            // create fires it at once.
            while (!isRequestEnd_)
            {
                yield return null;
            }
        }

        private IEnumerator waitPlayEnd()
        {
            while (!isEnd_)
            {
                yield return null;
            }
        }

        private void forceStop()
        {
            Shooting.forceStop();
        }

        #endregion // シナリオバインド
    }
}
