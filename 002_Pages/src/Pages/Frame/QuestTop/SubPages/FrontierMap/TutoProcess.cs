/*
 * Decides whether a frontier map needs tutorial dialogue and builds the stream that plays it. The
 * constructor marks the tutorial frontier by comparing its id with the CRC32 of a fixed map key.
 * `isNeedTuto` checks the same conditions that `tutoSt` acts on: scripted tutorial progress steps,
 * pending lab guides, and the map's hitokoe and tips entries. `tutoSt` returns a function intended
 * for `SelectMany` that reads the user's tutorial state only when it is invoked. On the tutorial
 * map at a scripted step, it returns only that step's sequence. Otherwise it chains the guides,
 * the hitokoe and the tips, in that order.
 */
using System.Linq;
using System;
using UnityEngine;
using UI;
using UniRx;
using TexClusterForImage;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap
{
	public class TutoProcess
	{
		private Main parent_;
		private RootAnim rootAnim_;
		private bool isTutoMap_;

		public TutoProcess( Main parent, RootAnim rootAnim, uint froId )
		{
			this.parent_ = parent;
			this.rootAnim_ = rootAnim;
			this.isTutoMap_ = froId == PMath.CRC32.compute( "fro_std_001" );
		}

		public bool IsTutoMap { get { return this.isTutoMap_; } }

		/// <summary>
		/// The result is built by OR-ing the conditions together. A table id of 0 means the map has
		/// no entry of that kind.
		/// </summary>
		public bool isNeedTuto( uint mapId )
		{
			var td = UserStatus.Instance.tutorialData;

			bool isNeed =  false;
			if ( this.isTutoMap_ )
			{
				isNeed =
				(
					td.CurFroProg.compare( "fro_1stHex" ) == 0 ||
					td.CurFroProg.compare( "fro_2ndHex" ) == 0 ||
					td.CurFroProg.compare( "fro_3rdHex" ) == 0 ||
					td.CurFroProg.compare( "fro_4thHex" ) == 0 ||
					td.CurFroProg.compare( "fro_goalHex1" ) == 0 ||
					td.CurFroProg.compare( "fro_ending" ) == 0 ||
					(
						( td.isFinishedFlag( "labo_inheri_unlock" ) && !td.isFinishedFlag( "labo_inheri_guide" ) ) ||
						( td.isFinishedFlag( "labo_mmc_unlock" ) && !td.isFinishedFlag( "labo_mmc_guide" ) )
					)
				);
			}

			var hitokoeId = Singleton<Frontier_MapTableAccessor>.Instance.getHitokoeId( mapId );
			if ( hitokoeId != 0 )
			{
				var hitokoeTipId = Singleton<Tutorial_HitokoeTableAccessor>.Instance.getTutoFlagId( hitokoeId );
				// An entry with no tutorial flag to check always counts as needed.
				if ( hitokoeTipId == 0 )
				{
					isNeed |= true;
				}
				else
				{
					isNeed |= !UserStatus.Instance.tutorialData.isFinishedFlag( hitokoeTipId );
				}
			}

			var frontierTipsId = Singleton<Frontier_MapTableAccessor>.Instance.getTutoTipsId( mapId );
			if ( frontierTipsId != 0 )
			{
				var tutoTipsId = Singleton<Tutorial_TipsTableAccessor>.Instance.getTutorialFlagId( frontierTipsId );
				// Same rule as for hitokoe: a tip with no flag is always needed.
				if ( tutoTipsId == 0 )
				{
					isNeed |= true;
				}
				else
				{
					isNeed |= !UserStatus.Instance.tutorialData.isFinishedFlag( tutoTipsId );
				}
			}

			return isNeed;
		}

		public Func<Unit, IObservable<Unit>> tutoSt( uint mapId )
		{
			return _ =>
			{
				var td = UserStatus.Instance.tutorialData;
				var tutoM = Common.TutorialMask.Root.Instance;

				// A scripted step returns early, so the guides, hitokoe and tips are not played on
				// that call.
				if ( this.isTutoMap_ )
				{
					if ( td.CurFroProg.compare( "fro_1stHex" ) == 0 )
					{
						// `blockWaitSt` yields a step function, which is applied at once to
						// `Unit.Default` to get the stream.
						return tutoM.blockWaitSt( 0.5, () => tutoM.showHitokoe_OLD( "cbase_026_02", "FRONTIER_KOE_50_1" ) )(
							Unit.Default );
					}
					else if ( td.CurFroProg.compare( "fro_2ndHex" ) == 0 )
					{
						return tutoM.blockWaitSt( 0.5, () => tutoM.showHitokoe_OLD( "cbase_026_02", "FRONTIER_KOE_60_1" ) )(
							Unit.Default );
					}
					else if ( td.CurFroProg.compare( "fro_3rdHex" ) == 0 )
					{
						return tutoM.blockWaitSt( 0.5,
							() => tutoM.showHitokoe_OLD( "cbase_026_02",
								new string[]{ "FRONTIER_KOE_70_1", "FRONTIER_KOE_70_2", "FRONTIER_KOE_70_3" } )
						)(
							Unit.Default );
					}
					else if ( td.CurFroProg.compare( "fro_4thHex" ) == 0 )
					{
						return tutoM.blockWaitSt( 0.5,
							() => tutoM.showHitokoe_OLD( "cbase_026_02",
								new string[]{ "FRONTIER_KOE_80_1", "FRONTIER_KOE_80_2" } )
						)(
							Unit.Default );
					}
					else if ( td.CurFroProg.compare( "fro_goalHex1" ) == 0 )
					{
						return tutoM.blockWaitSt( 0.5,
							() => tutoM.showHitokoe_OLD( "cbase_026_02", "FRONTIER_KOE_90_1" )
								.Do( __ => tutoM.advanceFroTutoStep().Subscribe() )
						)( Unit.Default );
					}
					else if ( td.CurFroProg.compare( "fro_ending" ) == 0 )
					{
						// Hides the root, plays the scenario, advances the tutorial step, then
						// shows the root again.
						return tutoM.blockWaitSt( 0.5,
							() => rootAnim_.hide()
								.SelectMany( __ =>
									parent_.Parent.ParentPage.playScenarioStream(
										scriptName: "frontier_scr0003",
										isClear: false,
										tipsId: PMath.CRC32.compute( "story1" ),
										beginAPIStream: null, endAPIStream: null, getOptionParam: null
										)
								).Select( __ => Unit.Default )
								.Do( __ => tutoM.advanceFroTutoStep().Subscribe() )
								.SelectMany( __ => rootAnim_.show( false ) )
						)( Unit.Default );
					}
				}

				// Starts as a single unit, and each `SelectMany` appends one more block in order.
				var strm = Observable.ReturnUnit();

				if( this.isTutoMap_ )
				{
					if( td.isFinishedFlag( "labo_inheri_unlock" ) && !td.isFinishedFlag( "labo_inheri_guide" ) ||
						td.isFinishedFlag( "labo_mmc_unlock" ) && !td.isFinishedFlag( "labo_mmc_guide" ) )
					{
						// Each call appends another block to `strm`. The guide flag is marked
						// finished when the block runs, not when it is queued. Both guides can be
						// queued, inheritance first.
						Action< string[], string > playGuide = ( mesId, guideFlag ) =>
						{
							strm = strm.SelectMany(
								tutoM.blockWaitSt( 0.5,
									() =>
									{
										td.finishFlag( guideFlag );
										return tutoM.showHitokoe_OLD( "cbase_004_01", mesId );
									}
								)
							);
						};
						if( td.isFinishedFlag( "labo_inheri_unlock" ) && !td.isFinishedFlag( "labo_inheri_guide" ) )
						{
							playGuide( new string[]{ "LABO_INHERI_UNLOCK_KOE_10_1", "LABO_INHERI_UNLOCK_KOE_10_2" }, "labo_inheri_guide" );
						}
						if( td.isFinishedFlag( "labo_mmc_unlock" ) && !td.isFinishedFlag( "labo_mmc_guide" ) )
						{
							playGuide( new string[]{ "LABO_MMC_UNLOCK_KOE_10_1", "LABO_MMC_UNLOCK_KOE_10_2" }, "labo_mmc_guide" );
						}
					}
				}

				var hitokoeId = Singleton<Frontier_MapTableAccessor>.Instance.getHitokoeId( mapId );
				if ( hitokoeId != 0 )
				{
					// The map's hitokoe plays after any lab guides.
					strm = strm.SelectMany( tutoM.blockWaitSt( 0.5, () => tutoM.showHitokoe( hitokoeId ) ) );
				}

				var tutoTipsId = Singleton<Frontier_MapTableAccessor>.Instance.getTutoTipsId( mapId );
				if ( tutoTipsId != 0 )
				{
					// The tips window's callback is wrapped as an observable so the stream waits
					// for it; it is appended last.
					strm = strm.SelectMany( __ => RxEx.makeFromCB(
						cb => Common.TutorialTipsWin.Handler.tryOpen( tutoTipsId, cb ), null ) );
				}
				return strm;
			};
		}
	}
}
