/*
 * Runs the pipeline minigame: a grid of pipe tiles cut from one texture, which the player
 * rearranges so a walker can travel from the start slot to the end slot. setup wires up the walker
 * and builds the grid. It stops the start tile, the end tile, fixed tiles and the tile under the
 * walker from being dragged or swapped. Test buttons reset, play and shuffle, a held button speeds
 * the walker up, and scenario functions bound with the pipeline_ prefix show, hide and enable the
 * panel.
 */
using System.Collections;
using PMath;
using UI;
using FunctionUtil;
using UnityEngine;
using UnityEngine.UI;

namespace Scenario.MiniGame.DragPuzzle.Pipeline
{
    /// <summary>
    /// パイプライン繋ぎのミニゲーム
    /// </summary>
    public class Body : BodyBase
    {
        [SerializeField]
        private CanvasGroup cg_ = null;
        [SerializeField]
        private RectTransform area_ = null;
        [SerializeField]
        private GridLayoutGroup glg_ = null;
        [SerializeField]
        private Texture tex_ = null;
        [SerializeField]
        private Walker walker_ = null;
        [SerializeField]
        private int startIdx_ = 0;
        [SerializeField]
        private int endIdx_ = 0;
        [SerializeField]
        private UIButtonEx testResetBtn_ = null;
        [SerializeField]
        private UIButtonEx testPlayBtn_ = null;
        [SerializeField]
        private UIButtonEx testShuffleBtn_ = null;
        [SerializeField]
        private UIButtonEx testQuickBtn_ = null;

        [SerializeField]
        private float speed_ = 0.2f;
        [SerializeField]
        private float quickSpeed_ = 1.0f;


        public DragMove.Manager MoveManager { get { return manager_; } }

        public override void setup(ScenarioPlayer player)
        {
            base.setup(player);

            // The walker needs its body before setting, and setting resets the walker onto the
            // start tile, so setupPiece must build the grid in between.
            walker_.setup(this);

            setupPiece( GetComponentInParent<Canvas>());
            walker_.setting(speed_, startIdx_, endIdx_);

            testResetBtn_.onClick.AddListener(() => {
                walker_.reset();
            });
            testPlayBtn_.onClick.AddListener(() =>
            {
                walker_.play();
            });
            testShuffleBtn_.onClick.AddListener(() =>
            {
                // The start and end slots stay in place while the rest are shuffled.
                manager_.elemShuffle( new int[] { startIdx_, endIdx_}, false);
            });
        }

        protected override string BindName { get { return "MiniGame_DragPuzzle_Pipeline"; } }
        protected override string BinderPrefix { get {return "pipeline_"; } }
        
        void setupPiece( Canvas canvas)
        {
            // マネージャーのセットアップ
            var width = ( int)( area_.sizeDelta.x/glg_.cellSize.x);
            var height = (int)(area_.sizeDelta.y / glg_.cellSize.y);
            manager_.setupManager(canvas, width, height);

            var uvRectList = new Rect[ width*height];
            var uvWidth = Statics.divSafe(1.0f, width, 0);
            var uvHeight = Statics.divSafe(1.0f, height, 0);
            var uvPos = 0.0f;
            var uvTop = uvHeight;
            // Slices run left to right and top to bottom, with UV y measured from the texture
            // bottom. For 4 x 3, slot 0 gets (0, 2/3, 0.25, 1/3) and slot 4 starts the next row at
            // y = 1/3.
            for ( var i = 0; i<uvRectList.Length; i++) {
                uvRectList[i] = new Rect(uvPos, 1.0f-uvTop, uvWidth, uvHeight);
                uvPos += uvWidth;
                if ( 1.0f <= uvPos) {
                    uvPos = 0;
                    uvTop += uvHeight;
                }
            }
            manager_.setupElement( uvRectList, tex_);
            // A tile can be picked up only when isCtrlPeice allows it, and a drop is refused when
            // the tile under it is not controllable, so locked tiles cannot be moved by dragging.
            manager_.DragCheckCallback = (elemBase) => {
                return isCtrlPeice((DragMove.Peice)elemBase);
            };
            manager_.DragOutCheckCallback = (current, target, pos) =>
            {
                return isCtrlPeice((DragMove.Peice)target);
            };
            manager_.getElem(startIdx_).Image.color = Color.cyan;
            manager_.getElem(endIdx_).Image.color = Color.yellow;
        }

        bool isCtrlPeice(DragMove.Peice peice) {
            // The tile the walker is on is locked so its path cannot move under it.
            if (walker_.CurrentPeice != null && walker_.CurrentPeice.Index == peice.Index ) {
                return false;
            }
            if ( startIdx_ == peice.Index ) {
                return false;
            }
            if ( endIdx_ == peice.Index ) {
                return false;
            }
            if (!peice.IsCtrlTypeMove ) {
                return false;
            }
            return true;
        }

        void resetParam()
        {
        }

        protected override void update(float dt)
        {
            base.update(dt);
            // 処理テスト
            walker_.setSpeed(testQuickBtn_.IsHolded ? quickSpeed_ : speed_);
        }

        private void setIntaractable (bool b)
        {
            cg_.interactable = b;
            cg_.blocksRaycasts = b;
        }

#region scenario_interface
        protected override void bind(ref FunctionBinder binder)
        {
            base.bind(ref binder);

            binder.bind(BinderPrefix + "reset", reset);
            binder.bind(BinderPrefix + "open", open);
            binder.bind(BinderPrefix + "close", close);
            binder.bindSA(BinderPrefix + "setIntaractable", setIntaractable);
            binder.bindSAE(BinderPrefix + "play", play);
            binder.bindSA(BinderPrefix + "result", result);
        }

        private void reset()
        {
            resetParam();
        }

        private void open()
        {
            cg_.alpha = 1.0f;
        }
        private void close()
        {
            cg_.alpha = 0.0f;
        }
        private void setIntaractable(ScrArg argEnabled)
        {
            setIntaractable(argEnabled.Bool);
        }

        private IEnumerator play()
        {
            yield return null;
        }

        private ScrArg result(ScrArg target)
        {
            return ScrArg.ret(0L);
        }

        #endregion

    }
}
