/*
 * Hosts the laboratory's subpages (top, strengthen, remodel, inheritance, memoca, sale) and a
 * scenario stage behind them. setup must be called first. It runs the base setupCore, registers
 * back-navigation actions keyed by subpage type, opens the requested first subpage and then starts
 * the main scenario script. Each show method puts up a clear loading effect and removes it in the
 * subpage's completion callback. The stage and background made by playScript belong to this class
 * and are destroyed before a new script starts or when the component is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.Fx;
using Scenario;

namespace Pages.Frame.Laboratory
{
	[AddComponentMenu("Pages/Frame/Laboratory/SubPageRoot")]
	public sealed class SubPageRoot : Common.PageLayout.SubPageRootBase
	{
		/// <summary>
		/// Blur body passed in setup to every subpage except Top.
		/// </summary>
		[SerializeField]
		private Body blur_;

		[SerializeField]
		private ScenarioPlayerLaboratory player_;

		/// <summary>
		/// Scenario script played at the end of setup; a null or empty name skips playScript, so no
		/// stage or background is created.
		/// </summary>
		[SerializeField]
		private string mainScriptName_ ="laboratory_main";

		[SerializeField]
		private RectTransform layouterRoot_;

		[SerializeField]
		private PageCommon.TheaterStage stagePrefab_;

		[SerializeField]
		private GameObject bgPrefab_;

		/// <summary>
		/// Decides which mode the StrengthenRemodel back action reopens: Remodel reopens the
		/// remodel top, and any other value reopens the strengthen top. setup and destroyStage both
		/// reset it to Top.
		/// </summary>
		private FirstPageType back_;

		public PageCommon.TheaterStage Stage  { get; private set;}

		public GameObject Bg  { get; private set;}

		public enum FirstPageType
		{
			Top,
			Strengthen,
			Remodel,
			Inheritance,
			Memoca,
			Sale,
		}

		public void setup( PageBase parentPage, FirstPageType firstSubPageType, TexClusterForImage.ManagerRoot texManager )
		{
			setupCore( parentPage, texManager, null );

			back_ = FirstPageType.Top;
			
			// Going back from the first subpage leaves the laboratory for the party top page.
			this.backFirstPageProc_ = delegate () { FramePageController.transPartyTopPage(); };
			
			// The StrengthenRemodel entry reads back_ when it runs, not when it is registered, so
			// a later setBack still changes where that back action returns.
			this.backSubPageProc_ = new Dictionary<Type, Action>
			{
				{ typeof(SubPages.Top.Main), delegate () { this.showTop(); } },
				{ typeof(SubPages.StrengthenRemodel.Main), delegate () { if( back_ == FirstPageType.Remodel ) showRemodelTop(); else showStrengthenTop(); } },
				{ typeof(SubPages.Sale.Main), delegate () { this.showSale(); } },
				{ typeof(SubPages.Memoca.Main), delegate () { this.showMemoca(); } },
				{ typeof(SubPages.Inheritance.Main), delegate () { this.showInheritance(); } },
			};

			switch( firstSubPageType )
			{
			case FirstPageType.Top:
				this.showTop();
				break;
			case FirstPageType.Strengthen:
				this.showStrengthenTop();
				break;
			case FirstPageType.Remodel:
				this.showRemodelTop();
				break;
			case FirstPageType.Inheritance:
				this.showInheritance();
				break;
			case FirstPageType.Sale:
				this.showSale();
				break;
			case FirstPageType.Memoca:
				this.showMemoca();
				break;
			// Reached only by values outside the named members, such as a cast integer; it warns
			// and falls back to the top subpage.
			default:
				Diagnostics.Error.warn( string.Empty );
				this.showTop();
				break;
			}

			// The script starts after the first subpage has been requested, and the destroyStage
			// call inside playScript sets back_ to Top once more.
			if( !string.IsNullOrEmpty( this.mainScriptName_ ) )
			{
				this.playScript( this.mainScriptName_ );
			}
		}

		public enum BackPage
		{
			Top,
		}

		/// <summary>
		/// For example, Remodel makes back from the strengthen/remodel page show the remodel top;
		/// the next playScript or OnDestroy resets this choice.
		/// </summary>
		public void setBack( FirstPageType back )
		{
			back_ = back;
		}

		/// <summary>
		/// The base class reads these two properties; both stay null until setup assigns them.
		/// </summary>
		protected override Action BackFirstPageProcess { get { return this.backFirstPageProc_; } }
		private Action backFirstPageProc_;
		
		protected override Dictionary<Type, Action> BackSubPageProcesses { get { return this.backSubPageProc_; } }
		private Dictionary<Type,Action> backSubPageProc_;

		/**
		 * タップブロック発動
		 */
		private void tapBlock()
		{
			// The handle is kept so that removeTapBlock can end the effect once the subpage has
			// finished showing.
			this.loadingHandle_ = Common.LoadingEffect.play( Common.LoadingEffect.Type.Clear );
		}

		/**
		 * タップブロック解除
		 */
		private void removeTapBlock()
		{
			// The null-conditional call and the cleared field make a call with no active block, or
			// a repeated call, do nothing.
			this.loadingHandle_?.Dispose();
			this.loadingHandle_ = null;
		}

		private void showTop()
		{
			this.tapBlock();
			// Top gets the other show methods as callbacks, so its buttons open the other subpages
			// through this root with the same tap block. When showing completes, the block is
			// lifted, and the shared transition fader fades in if it currently has a target.
			Common.PageLayout.SubPageBaseT<SubPages.Top.Main, SubPages.Top.Main.StaticParameters,object, object>.showPage( this, null,
				( current,p ) => current.setup( texManager_,this.showStrengthenTop,this.showRemodelTop,this.showInheritance,this.showMemoca,this.showSale), delegate ()
				{
					this.removeTapBlock();

					var trans = Common.UniversalFader.TransitionFade.Instance;
					var fader = trans.Fader;
					if(fader.CurrentTarget)
					{
						trans.fadeIn(null);
					}
				}, true );
		}

		private void showStrengthenTop()
		{
			this.tapBlock();
			// Strengthen mode. Its switch callback removes the current history entry before
			// showing remodel, so toggling between the two modes does not pile up history entries.
			Common.PageLayout.SubPageBaseT<SubPages.StrengthenRemodel.Main, SubPages.StrengthenRemodel.Main.StaticParameters, SubPages.StrengthenRemodel.Main.SetupMode, SubPages.StrengthenRemodel.Main.StaticParameters>.showPage( this, new SubPages.StrengthenRemodel.Main.SetupMode(SubPages.StrengthenRemodel.Main.Mode.Strengthen),
				( current,p ) => current.setup( texManager_,this.blur_, delegate () { subpageHistory_.Last.removeMe(); this.showRemodelTop(); }),
				this.removeTapBlock, true );
		}

		private void showRemodelTop()
		{
			this.tapBlock();
			// Same as showStrengthenTop but in Remodel mode; its callback removes this page and
			// shows the strengthen top.
			Common.PageLayout.SubPageBaseT<SubPages.StrengthenRemodel.Main, SubPages.StrengthenRemodel.Main.StaticParameters, SubPages.StrengthenRemodel.Main.SetupMode, SubPages.StrengthenRemodel.Main.StaticParameters>.showPage( this, new SubPages.StrengthenRemodel.Main.SetupMode(SubPages.StrengthenRemodel.Main.Mode.Remodel),
				(current,p ) => current.setup( texManager_,this.blur_, delegate ()  { subpageHistory_.Last.removeMe(); this.showStrengthenTop(); }),
				this.removeTapBlock, true );
		}

		private void showInheritance()
		{
			this.tapBlock();
			// The inheritance page's callback removes itself from history and then opens the
			// remodel top.
			Common.PageLayout.SubPageBaseT<SubPages.Inheritance.Main, SubPages.Inheritance.Main.StaticParameters, object, object>.showPage( this, null,
				( current, p ) => current.setup( texManager_, this.blur_, delegate () { subpageHistory_.Last.removeMe(); showRemodelTop(); }),
				this.removeTapBlock, true );
		}

		private void showMemoca()
		{
			this.tapBlock();
			// Memoca and Sale get only the texture manager and blur, with no navigation callback.
			Common.PageLayout.SubPageBaseT<SubPages.Memoca.Main, SubPages.Memoca.Main.StaticParameters, object, object>.showPage( this, null,
				( current,p ) => current.setup( this.texManager_,this.blur_ ),
				this.removeTapBlock, true );
		}

		private void showSale()
		{
			this.tapBlock();
			Common.PageLayout.SubPageBaseT<SubPages.Sale.Main, SubPages.Sale.Main.StaticParameters, object, object>.showPage( this, null,
				( current,p ) => current.setup( texManager_, this.blur_ ),
				this.removeTapBlock, true );
		}

		/// <summary>
		/// Disposable of the active loading effect, or null while no tap block is up.
		/// </summary>
		private IDisposable loadingHandle_;

		private void playScript( string scriptName )
		{
			// Clears any earlier stage and background first, so repeated calls leave only one of
			// each.
			this.destroyStage();
			
			this.Stage = UnityEngine.Object.Instantiate( stagePrefab_ ).GetComponent<PageCommon.TheaterStage>();

			player_.setup(this);
			// The background is parented under the leaf of the player node keyed by the CRC32 of
			// "bg", so player_.setup must run before this lookup.
			this.Bg = GameObject.Instantiate( bgPrefab_, this.player_.findNode(PMath.CRC32.compute("bg")).GetComponent<PageCommon.ScenarioNode>().Leaf.transform ) as GameObject;
			// Arguments are passed by name; the script uses Game.TexManager rather than the
			// subpages' texManager_, and uses layouterRoot_ as its layout root.
			this.player_.request( scriptName, onComplete: null, isEndFade: false,  isStopBgm: false,isStopBgmEnd: true,
				texManager: Game.TexManager, scenarioEventNo: string.Empty, onCompleteCallBack: null, layouterRoot: layouterRoot_.gameObject);
		}

		private void destroyStage()
		{
			if( null != this.Bg )
			{
				UnityEngine.Object.Destroy( this.Bg  );
				this.Bg  = null;
			}
			
			if( null != this.Stage )
			{
				UnityEngine.Object.Destroy( this.Stage.gameObject );
				this.Stage = null;
			}
			// Because back_ is reset here, both a new script and destruction drop any earlier
			// setBack choice.
			back_ = FirstPageType.Top;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Base teardown runs first, then the stage and background owned here are destroyed.
			this.destroyStage();
		}
	};
}
