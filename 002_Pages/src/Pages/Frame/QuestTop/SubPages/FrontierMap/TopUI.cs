/*
 * Runs the top HUD of a frontier map: map name, hex progress counts, hint bar, key ring, taken-key
 * popups, the accumulation gauge, the quit/next-map button and march score. `setup` stores the
 * callbacks and configures the child widgets, and must come first, since `reset` uses `texMngr_`,
 * `onTapped_` and `getKeyCount_`. `reset` rebinds everything for one map and returns a stream
 * whose completion clears `isLoading_`. Until that happens, the per-frame `update` does nothing.
 * `calcHex` caches the cleared and total hex counts in `lastClearCnt_` and `lastTotalCnt_`; the
 * map-info and quit-button callbacks read those cached values when they fire.
 */
using System;
using System.Linq;
using UnityEngine;
using UniRx;
using TexClusterForImage;
using UI;
using Pages.Frame.QuestTop.SubPages.FrontierMap.TakenKeyPopup;
using Pages.Frame.QuestTop.SubPages.FrontierMap.AccumGauge;
using Pages.Frame.QuestTop.SubPages.FrontierMap.QuitMapBtn;
using Pages.Frame.QuestTop.SubPages.FrontierMap.MarchScore;
using Common;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap
{
	public class TopUI : MonoBehaviourEx
	{
		[SerializeField] private UITextEx mapName_;
		[SerializeField] private UITextEx marchDifficulty_;
		[SerializeField] private UIButtonEx mapInfoBtn_;
		[SerializeField] private QuitMapBtn.Handler quitMapBtn_;
		[SerializeField] private UITextEx doneHexCnt_;
		[SerializeField] private UITextEx totalHexCnt_;

		[SerializeField] private HintBar.Handler hintBar_;
		[SerializeField] private KeyringView.Handler keyringView_;
		[SerializeField] private TakenKeyPopup.Root takenKeyPopup_;
		[SerializeField] private AccumGauge.Handler accumGauge_;
		[SerializeField] private LeftUI.Body leftUI_;
		[SerializeField] private MarchScore.Body marchScore_;

		/// <summary>
		/// Only one of these two offsets is passed to the gauge in `setup`, depending on whether
		/// the map is in march mode.
		/// </summary>
		[SerializeField] private float nextMapBtnOfs_ = -100.0f;
		[SerializeField] private float resetMapBtnOfs_ = -100.0f;

		/// <summary>
		/// `update` ANDs this with the detail-window state to decide whether the hint bar is
		/// visible.
		/// </summary>
		public bool forceHideHintBar;

		private TexClusterForImage.ManagerRoot texMngr_;
		private uint mapId_;
		private System.Action<bool> onMapSkip_;
		private System.Action onTapped_;
		private System.Func<HexData[,]> getHexDatas_;
		private System.Func<long[]> getKeyCount_;
		/// <summary>
		/// Seconds accumulated since the last `calcHex`; `update` resets it to zero each time the
		/// threshold is crossed.
		/// </summary>
		private float lastHexCntTCnt_;
		/// <summary>
		/// -1 can never equal a real count (counts are zero or more), so the first `calcHex` after
		/// `reset` always writes both labels.
		/// </summary>
		private int lastTotalCnt_ = -1;
		private int lastClearCnt_ = -1;
		private bool isClear_;
		/// <summary>
		/// True from `reset` until the keyring stream emits; `update` returns early the whole time.
		/// </summary>
		private bool isLoading_;

		/// <summary>
		/// Returns the key ring's own array, which `calcOwnedKeyNum` overwrites in place.
		/// </summary>
		public long[] OwnedKeyNum
		{
			get { return keyringView_.ownedKeyNum; }
		}

		/// <summary>
		/// March mode means `marchData` is non-null. It selects the gauge offset and which of
		/// `onNextMap` or `onResetMap` the quit button will run; the other callback is discarded.
		/// `mapId` and `newsId` are only forwarded to the left UI.
		/// </summary>
		public void setup(
				TexClusterForImage.ManagerRoot texMngr,
				System.Action<bool> onMapSkip,
				System.Action onNextMap,
				System.Action onResetMap,
				System.Func<HexData[,]> getHexDatas,
				System.Func<long[]> getKeyCount,
				CamController.CamData camData,
				int festaUnreadCnt,
				March.Data marchData,
				uint mapId,
				string newsId
			)
		{
			this.texMngr_ = texMngr;
			this.onMapSkip_ = onMapSkip;
			this.getHexDatas_ = getHexDatas;
			this.getKeyCount_ = getKeyCount;

			var isMarch = marchData != null;
			this.leftUI_.setup( this.texMngr_, festaUnreadCnt, isMarch, mapId, newsId );

			var nextOrReset = !isMarch ? nextMapBtnOfs_ : resetMapBtnOfs_;
			this.onTapped_ = !isMarch ? onNextMap : onResetMap;

			this.takenKeyPopup_.setup( texMngr );
			this.accumGauge_.setup( camData, nextOrReset );
		}

		/// <summary>
		/// `cur` and `max` are applied at once; the rising animation plays only for a nonzero
		/// `add`.
		/// </summary>
		public void refreshAccumGauge( int cur, int max, int add = 0, Vector3? gndPos = null )
		{
			accumGauge_.refresh( cur, max );
			if ( add != 0 ) { accumGauge_.playRaising( add, gndPos ); }
		}

		/// <summary>
		/// The gauge is set to the value before the gain, and the gain is then animated. Example:
		/// CurrentPoint 120, AdditionalPoint 30, NeedPoint 200 gives a 90/200 gauge plus a rise of
		/// 30. A missing Addition gives `add` 0, so no animation plays.
		/// </summary>
		public void refreshAccumGauge( WebApi.Decoder.CommonFrontierAccumBonusType data, Vector3? gndPos = null )
		{
			var add =
				(int)( data.Addition?.AdditionalPoint ?? 0 )
				;
			var cur = (int)data.CurrentPoint - add;
			var max = (int)data.NeedPoint;
			refreshAccumGauge( cur, max, add, gndPos );
		}

		/// <summary>
		/// `level` indexes the table's label array directly, so it must be within that array's
		/// range.
		/// </summary>
		public void setMarchDifficultyLabel( uint mapId, int level )
		{
			var tbl = Singleton<March_MapTableAccessor>.Instance;
			this.marchDifficulty_.text =
				string.Format( Configs.getMessageStr( "P_QUESTTOP_MSG_MARCH_DIFFICULTY_LABEL" ),
					tbl.getDifficultLabel( mapId )[level] )
					;
		}

		public void refreshMarchScore( March.Data data, int lv = -1 )
		{
			this.marchScore_.reset( data, lv );
		}

		/// <summary>
		/// The cached counts are reset to -1 before `calcHex` so the labels refresh for the new
		/// map, and `isClear_` is cleared so `calcHex` recomputes it. The returned stream must be
		/// subscribed; otherwise `isLoading_` stays true and `update` never runs.
		/// </summary>
		public IObservable<Unit> reset(
			uint mapId, long? expireAt,
			WebApi.Decoder.CommonRewardType[] clearRwds,
			WebApi.Decoder.CommonRewardType[] compRwds,
			March.Data marchData
			)
		{
			this.isLoading_ = true;
			this.mapId_ = mapId;

			this.isClear_ = false;
			var isMarch = ( marchData != null );
			this.marchScore_.reset( marchData );

			var tbl = Singleton<FroMessageTableAccessor>.Instance;

			this.hintBar_.show( null );

			this.lastClearCnt_ = -1;
			this.lastTotalCnt_ = -1;
			this.calcHex();
			this.mapName_.text = tbl.getMessage( MapTbl.getName( mapId ), mapId );

			// Clearing first stops listeners from stacking up across repeated `reset` calls.
			this.mapInfoBtn_.onClick.RemoveAllListeners();
			this.mapInfoBtn_.onClick.AddListener(
				() =>
				{
					// `isMarch`, `expireAt` and the reward arrays are captured for this reset.
					// `isClear_`, the cached counts and the key counts are read when the button is
					// clicked, so they reflect the latest `calcHex`.
					if ( isMarch )
					{
						Windows.MapInfoWin.Body.createMarch(
							texMngr: this.texMngr_,
							mapId: mapId,
							expireAt: expireAt,
							clearRwds: marchData.ClearRwds,
							onMapSkip: this.onMapSkip_,
							canSkip: ( this.isClear_ || ( marchData.ClearCount > 0 ) ),
							ownedKeyNum: this.getKeyCount_()
							);
					}
					else
					{
						Windows.MapInfoWin.Body.create(
							texMngr: this.texMngr_,
							mapId: mapId,
							expireAt: expireAt,
							clearRwds: clearRwds,
							compRwds: compRwds,
							onMapSkip: this.onMapSkip_,
							isClear: this.isClear_,
							canSkip: ( this.lastTotalCnt_ <= this.lastClearCnt_ ),
							ownedKeyNum: this.getKeyCount_()
							);
					}
				} );

			// Full setup happens only on the first `reset`. Later resets pass only the tap
			// callback and the clear state, and the completion predicate from the first setup
			// keeps reading the current fields.
			if ( quitMapBtn_.IsInitialized )
			{
				quitMapBtn_.resetup( onTapped_, isClear_ );
			}
			else
			{
				this.quitMapBtn_.setup( onTapped_,
					() => this.lastTotalCnt_ == this.lastClearCnt_,
					isClear_, isMarch
				);
			}

			if ( isMarch )
			{
				this.setMarchDifficultyLabel( this.mapId_, marchData.Level );
				// The button is disabled during Briefing and switches to reset mode once the march
				// is Finished.
				this.quitMapBtn_.setIsValid( marchData.CurProgressState != March.Data.ProgressState.Briefing );
				this.quitMapBtn_.setParam( new QuitMapBtn.ExitMarch.Body.Param()
				{
					isResetMode = marchData.CurProgressState == March.Data.ProgressState.Finished,
				} );
			}
			else
			{
				// Normal maps have no difficulty label, so its parent container is hidden.
				this.marchDifficulty_.gameObject.transform.parent.gameObject.SetActive( false );
				var isFinalMap = Singleton<Frontier_MapTableAccessor>.Instance.getIsFinalMap( this.mapId_ );
				// A final map has no next map, so the quit button is hidden and the gauge is told
				// not to apply the next-map button offset.
				if ( isFinalMap ) { this.quitMapBtn_.gameObject.SetActive( false ); }
				this.accumGauge_.setNextMapBtnOfs( !isFinalMap );
			}

			// Runs once the keyring has loaded: key counts are copied, then animated rather than
			// snapped, and only then is `update` unlocked.
			return keyringView_.reset( this.texMngr_, mapId )
				.Do( _ =>
				{
					this.calcOwnedKeyNum();
					this.keyringView_.apllyKeyNumVis( isImmediate: false );
					this.isLoading_ = false;
				} );
		}

		public void update( float dt, bool detailWinVisible )
		{
			// Also returns if `setup` has not yet supplied the hex source.
			if ( isLoading_ ) { return; }
			if ( getHexDatas_ == null ) { return; }

			this.lastHexCntTCnt_ += dt;

			// Throttles hex counting to roughly ten runs per second instead of once per frame.
			if ( lastHexCntTCnt_ > 0.1f )
			{
				this.lastHexCntTCnt_ = 0.0f;
				this.calcHex();
			}

			this.hintBar_.visible = !detailWinVisible && !this.forceHideHintBar;
			this.hintBar_.update();
			this.accumGauge_.update( dt );

			// `ownedKeyNum` is null until the keyring has loaded.
			if ( keyringView_.ownedKeyNum != null )
			{
				this.calcOwnedKeyNum();
				this.keyringView_.update( dt );
			}

			this.takenKeyPopup_.update( dt );
		}

		public void setEnableQuitMapBtn( bool valid )
		{
			this.quitMapBtn_.setIsValid( valid );
		}

		public void setParamQuitMapBtn( QuitMapBtn.Base.ParamBase param )
		{
			this.quitMapBtn_.setParam( param );
		}

		/// <summary>
		/// The delta is read before the counts are applied, because applying them changes what the
		/// delta would be. Nothing runs until the result is subscribed. When not immediate, one
		/// popup is shown per key type with a nonzero delta, each followed by 0.1 s. Example: delta
		/// {0,2,0,1} shows index 1 ×2, waits, then index 3 ×1, waits.
		/// </summary>
		public IObservable<Unit> apllyKeyNumVis( bool isImmediate )
		{
			var deltaKeyNum = keyringView_.getDeltaKeyNum();

			var res = Observable.ReturnUnit()
				.Do( _ => keyringView_.apllyKeyNumVis( isImmediate ) );

			if ( isImmediate ) { return res; }

			res = res
				.Do( _ => Sound.Player.playSE( "p_fro_taken_key_popup" ) );

			for ( int i = 0; i < deltaKeyNum.Length; ++i )
			{
				if ( deltaKeyNum[i] == 0 ) { continue; }

				// Per-iteration copies are needed because a C# `for` variable is shared by every
				// lambda that captures it; without them each popup would see the final value of
				// `i`.
				var capI = (byte)i;
				var capAmount = deltaKeyNum[i];
				res = res
					.Do(_ => takenKeyPopup_.show( mapId_, capI, capAmount ))
					.Delay( TimeSpan.FromSeconds( 0.1 ) );
			}

			return res;
		}

		private static Frontier_MapTableAccessor MapTbl
		{
			get { return Singleton<Frontier_MapTableAccessor>.Instance; }
		}

		/// <summary>
		/// Counts every non-null cell and the cleared ones. `isClear_` comes from the End hex (the
		/// last one scanned if there are several) and is left unchanged if there is none. `mapId_`
		/// 0 means no map has been set, so nothing is counted.
		/// </summary>
		private void calcHex()
		{
			if ( mapId_ == 0 ) { return; }

			int clearCnt = 0;
			int hexCnt = 0;
			var hexDatas = this.getHexDatas_();
			var sizeX = hexDatas.GetLength( 0 );
			var sizeY = hexDatas.GetLength( 1 );
			for ( int x = 0; x < sizeX; ++x )
			{
				for ( int y = 0; y < sizeY; ++y )
				{
					var hex = hexDatas[x, y];
					if ( hex == null ) { continue; }
					if ( hex.termType == Frontier_HexTableAccessor.TermType.End )
					{
						isClear_ = ( hex.CurStatus == HexData.Status.Clear );
					}

					++hexCnt;
					if ( hex.CurStatus == HexData.Status.Clear )
					{
						++clearCnt;
					}
				}
			}

			if ( lastClearCnt_ != clearCnt )
			{
				this.doneHexCnt_.text = clearCnt.ToString();
				// Hint priority is complete, then cleared, then first. Example: 12 of 12 hexes
				// cleared gives the complete hint; 5 of 12 cleared with the End hex cleared gives
				// the clear hint.
				if ( hexCnt == clearCnt )
				{
					this.hintBar_.show( MapTbl.getHintMesIdComplete( mapId_ ) );
				}
				else if ( isClear_ )
				{
					this.hintBar_.show( MapTbl.getHintMesIdClear( mapId_ ) );
				}
				else
				{
					this.hintBar_.show( MapTbl.getHintMesIdFirst( mapId_ ) );
				}
			}
			if ( lastTotalCnt_ != hexCnt )
			{
				// The total is shown when the table allows it or when everything is cleared;
				// otherwise a hidden-count message is shown.
				if ( MapTbl.getShowTotalHexNum( mapId_ ) || clearCnt == hexCnt )
				{
					this.totalHexCnt_.text = hexCnt.ToString();
				}
				else
				{
					this.totalHexCnt_.text =
						Configs.getMessageStr( "P_QUESTTOP_MSG_FRONTIER_RESEARCHED_HIDDEN" );
				}
			}

			// These are stored even when unchanged, so the next call compares against this scan.
			lastClearCnt_ = clearCnt;
			lastTotalCnt_ = hexCnt;
		}

		/// <summary>
		/// Copies into the existing array without replacing it. Extra slots are zeroed and a null
		/// source zeroes every slot. Example: source {4,1,7} into a view of length 5 gives
		/// {4,1,7,0,0}. A longer source is truncated.
		/// </summary>
		private void calcOwnedKeyNum()
		{
			var n = this.getKeyCount_();
			for ( int i = 0; i < Math.Min( n?.Length ?? 0, keyringView_.ownedKeyNum.Length ); ++i )
			{ keyringView_.ownedKeyNum[i] = n[i]; }
			for ( int i = n?.Length ?? 0; i < keyringView_.ownedKeyNum.Length; ++i )
			{ keyringView_.ownedKeyNum[i] = 0; }
		}
	}
}
