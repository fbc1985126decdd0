/*
 * Runs a sliding-picture puzzle whose pieces show regions of one texture. setupPiece cuts the
 * texture into grid-cell UV rectangles and hands them to manager_, whose drag-end callback sets
 * isClear_ once every piece is in its own slot. Script commands fade and swap the texture, shuffle
 * the pieces and run play, a coroutine that makes the pieces interactable and waits for isClear_.
 * Two debug buttons force a solved or a shuffled layout.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using UI;

using Scenario.MiniGame.DragPuzzle.DragMove;
using static Configs;
using IO;

using FunctionUtil;
using PMath;

using UniRx;

namespace Scenario.MiniGame.DragPuzzle.Arrange
{
	/// <summary>
	/// ドラッグ並び替えパズル本体
	/// </summary>
	public class Body : BodyBase
	{
		/// <summary>
		/// 表示のON/OFFのみ操作するコンテナ
		/// </summary>
		[SerializeField] private CanvasGroup cg_ = default;
		[SerializeField] private RectTransform area_=default;			 //エリア
		[SerializeField] private GridLayoutGroup glg_=default;	     //マップ管理		  
		[SerializeField] private Texture tex_= default;			 	//表示するテクスチャ
		[SerializeField] private CanvasGroup texCg_ = default;
		[SerializeField] private  UIButtonEx testArrangeBtn_ = default;		//デバッグ用正解ボタン
		[SerializeField] private  UIButtonEx testShuffleBtn_ = default;		//デバッグ用シャッフルボタン

		/// <summary>
		/// Set by the drag-end callback or the arrange debug button; play polls it each frame.
		/// </summary>
		private bool isClear_;										//クリアフラグ
		/// <summary>
		/// One normalized texture rectangle per grid cell, row by row from the top-left; reused
		/// whenever setTexture loads a new texture.
		/// </summary>
		private Rect[] rectList_;									//取得した矩形配列

		public override void setup(ScenarioPlayer player){
			base.setup(player);
			//ピース設定の準備
			setupPiece(GetComponentInParent<Canvas>());

			// デバッグ用正解ボタン
			testArrangeBtn_.onClick.AddListener(() => {
				// Solves the board and marks it clear directly, bypassing the drag-end check.
				manager_.elemArrange();
				isClear_ = true;
			});
			//デバッグ用シャッフルボタン
			testShuffleBtn_.onClick.AddListener(() => {
				manager_.elemShuffle();
			});
		}

		public override void delete()
		{
			tex_ = null;
			base.delete();
		}
	
		protected override string BindName { get { return "MiniGame_DragPuzzle_Arrange"; } }
		protected override string BinderPrefix { get { return "arrange_"; } }

		private void OnDestroy()
		{
			tex_ = null;
		}

		/// <summary>
		/// ピースの下準備
		/// </summary>
		/// <param name="canvas"></param>
		void setupPiece(Canvas canvas)
		{
			manager_.setup(canvas);
			
			//行
			var horizon = (int)(area_.sizeDelta.x / glg_.cellSize.x);
			//列
			var vertical = (int)(area_.sizeDelta.y / glg_.cellSize.y);

			// Example: a 400×200 area with 100×100 cells gives 4 columns and 2 rows, so 8
			// rectangles each 0.25 wide and 0.5 high. A zero count leaves the array empty.
			rectList_ = new Rect[horizon * vertical];

			var staticWidth = Statics.divSafe(1, (float)horizon, 0);
			var staticHeight = Statics.divSafe(1, (float)vertical, 0);
			float x = 0f;
			float y = staticHeight;

			for (int i = 0; i < rectList_.Length; i++)
			{
				// y starts one cell high, and 1 - y flips it so index 0 is the top-left cell: with
				// 2 rows, the first row gets y 0.5 and the second y 0.
				rectList_[i] = new Rect(x, 1f - y, staticWidth, staticHeight);

				x += staticWidth;
				// x wraps to 0 after the last column and y moves down a row; with width 0.25, x
				// reaches 1 after four cells.
				if (x >= 1f)
				{
					x = 0f;
					y += staticHeight;
				}
			}

			manager_.setupElement(rectList_, tex_);

			manager_.DragEndPieceCallback = (elem) =>
			{
				// Counts the leading pieces whose Index matches their position, stopping at the
				// first mismatch. Example: 0,1,3,2 gives 2, not clear; 0,1,2,3 gives 4, clear. An
				// empty list also counts as clear.
				int[] createList = elem.Select(a => a.Index).ToArray();
				int cnt = 0;
				for(int i=0, max=createList.Length; i<max; i++)
				{	
					if(i != createList[i])
					{
						break;
					}

					cnt++;
				}

				if(createList.Length <= cnt) //全部一緒が好ましい
				{
					isClear_ = true;
				}
			};
		}

		#region util
		private void setIntaractable(bool b){
			// Blocking raycasts as well keeps pieces from receiving drags outside play.
			cg_.interactable = b;
			cg_.blocksRaycasts = b;
		}

		private void resetParam()
		{
			setIntaractable(false);
		}

		#endregion util

		protected override void bind(ref FunctionBinder binder)
		{
			base.bind(ref binder);

			binder.bind(BinderPrefix + "reset", reset);
			binder.bind(BinderPrefix + "open", open);
			binder.bind(BinderPrefix + "close", close);
			binder.bindSAE(BinderPrefix + "setTexture", setTexture);
			binder.bindSA(BinderPrefix + "shuffle", shuffle);

			binder.bindSAE(BinderPrefix + "play", play);

			binder.bindSA(BinderPrefix + "result", result);
		}
		
		/// <summary>
		/// リセット処理
		/// </summary>
		private void reset()
		{
			resetParam();
		}

		/// <summary>
		/// openアニメ中処理
		/// </summary>
		private void open()
		{
			cg_.alpha = 1;
		}

		/// <summary>
		/// closeアニメ中処理
		/// </summary>
		private void close()
		{
			cg_.alpha = 0;
		}

		private IEnumerator setTexture(ScrArg argTexName)
		{
			string texName = argTexName.Str;
			bool effect = true; //エフェクト中フラグ

			// The stages run in order: fade out, swap the texture if needed, fade in; each stage
			// starts only when the one before has emitted.
			IObservable<Unit> strm = Observable.ReturnUnit();

			//ジリジリ（背景）非表示
			strm = strm.SelectMany(Observable.Create<Unit>(obs =>
				{
					float time = 0.5f;
					float start = 1.0f;
					float end = 0f;
					return time.tweenAsObservable(start, end, PMath.NTweener.easeIn)
							.Select(a => { var cur = a; texCg_.alpha = cur; return cur; })
							.Select(_ => Unit.Default)
							.Subscribe(
								_ => { },
								() =>
								{
									// Emitting once after the tween completes is what lets the
									// next SelectMany stage run exactly once.
									obs.OnNext(Unit.Default);
									obs.OnCompleted();
								});
				}));

			//すでに再生しているか
			if (null == tex_ || tex_.name != texName)
			{
				// 以前に設定したテクスチャを気軽に消すとブロックノイズが発生する事があるので邪魔にならないタイミングで破棄する
				if (null != tex_)
				{
					// The old reference is dropped only after the fade-out, and resources are
					// unloaded before the new texture loads.
					strm = strm.Do(_ => {
						tex_ = null;
					})
					.SelectMany(_ => RegularGarbageCollector.unloadResources());
				}

				// Names that pass checkAssetPath load from an asset bundle; other names load
				// through SceneResources.
				IObservable<Texture2D> texObservable = AssetPathConverter.checkAssetPath(texName) ?
					AsyncAssetLoader.loadAssetBundleAsync(AssetPathConverter.convertAssetBundlePath(texName))
						.loadAsync<Texture2D>(texName)
					:
					SceneResources.loadAsync<Texture2D>(texName);
				
				strm = strm
					.SelectMany(texObservable)
					.Select(a => tex_ = a)
					.Do(a =>
					{
						// Pieces are rebuilt with the new texture while it is still faded out.
						manager_.setupElement(rectList_, tex_);
					})
					.Select(_ => Unit.Default);
			}

			//ジリジリ（背景）再生
			strm = strm.SelectMany(Observable.Create<Unit>(obs =>
			{
				float time = 0.5f;
				float start = 0f;
				float end = 1f;
				return time.tweenAsObservable(start, end, PMath.NTweener.easeIn)
						.Select(a => { var cur = a; texCg_.alpha = cur; return cur; })
						.Select(_ => Unit.Default)
						.Subscribe(
							_ => { },
							() =>
							{
								obs.OnNext(Unit.Default);
								obs.OnCompleted();
							});
			}));

			strm
			.TakeUntilDestroy(gameObject)
			.Subscribe(
				_ =>
				{
				},
				e =>
				{
					// An error also ends the wait, but the later stages, including the fade-in, do
					// not run.
					effect = false;
				},
				() =>
				{
					// TakeUntilDestroy completes the stream if the object is destroyed, which also
					// ends the wait.
					effect = false;
				});

			while (effect)
			{
				yield return null;
			}
		}

		private void shuffle(ScrArg argImmidiate)
		{
			manager_.elemShuffle ( null, argImmidiate.Bool);
		}

		/// <summary>
		/// 実際の動作
		/// </summary>
		/// <returns>The play.</returns>
		private IEnumerator play ()
		{
			isClear_ = false;
			// Pieces accept drags only from here until the clear; the loop yields until isClear_
			// is set.
			setIntaractable(true);

            while (!isClear_)
            {
                yield return null;
            }

			setIntaractable(false);
		}

		/// <summary>
		/// 結果取得
		/// </summary>
		/// <param name="target"></param>
		/// <returns>The result.</returns>
		private ScrArg result ( ScrArg target )
		{
			// Returns 0 whatever the target argument, since play only ends on a clear.
			return ScrArg.ret( 0 );
		}
	}
}
