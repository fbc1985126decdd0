/*
 * Result sub-page for a march stage. setup runs the unit and player steps, which are empty, then
 * prepares the score panel and starts its count-up on a delayed timer. It also hooks the next
 * button to the action the caller passes in. The submit button is hidden, and onTappedBackBtnCore
 * returns false.
 */
using System;
using Common.PageLayout;
using Common.UniversalFader;
using Debug = UnityEngine.Debug;
using static Extensions;
using Config;
using Pages.Frame.QuestTop;
using UI;
using UI.NumericText;
using UnityEngine;
using WebApi.Decoder;
using UniRx;
using Color = UnityEngine.Color;
using Constants;
using Object = System.Object;
using PMath;

namespace Pages.Frame.StageResult
{
	namespace SubPages.March
	{
		/// <summary>
		/// マーチの結果ページ。
		/// </summary>
		public sealed class Main : SubPageBaseT<Main, Main.StaticParameters, object, object>
		{

			/// <summary> スコア </summary>
			[SerializeField]
			private MarchScore score_;

			[SerializeField]
			private UIButtonEx nextButton_;
			
			public class StaticParameters : StaticParametersBase
			{
				public override string PrefabName{ get { return "StageResultSubPageMarch"; } }
					
				public override string BgPrefabName{ get { return null; } }

				public override string BgmName{ get { return null; } }
				public override string Title	{ get { return nmlTitle("QUE_SRES"); } }
			}
			// ---------------------------------------------------------------------------

			/// <summary>表示演出の時間</summary>
			public const double FADEIN_TIME = 1.5;

			public override bool IsVisibleSubmitBtn { get { return false; } }

			IDisposable rxHandle_;

			public void setup(Action action){
				
				setupUnit();

				setupPlayer();

				setupScore();

				// The action is captured by the listener and checked for null only when the button
				// is clicked, so passing null gives a button that does nothing.
				nextButton_.onClick.AddListener(()=>{
					if(action != null) action();
				});
				
			}

			public void onExit(){
			}
			
			/// <summary>
			/// ユニットのセットアップ
			/// </summary>
			void setupUnit()
			{}


			/// <summary>
			/// プレイヤーのセットアップ
			/// </summary>
			void setupPlayer()
			{}

			void setupScore()
			{
				score_.setup();
				 // Observable.Return emits one value, delayed here by 1.4 seconds, and then
				 // completes. The value starts the score count-up, and completion clears
				 // rxHandle_.
				 rxHandle_ = Observable.Return(1).Delay (TimeSpan.FromSeconds (1.4f)).Subscribe (_ => {
					score_.countup();
					
				}, () => {
					rxHandle_ = null;
				});
				
			}

			protected override bool onTappedBackBtnCore()
			{
				return false;
			}
		}
	}
}
