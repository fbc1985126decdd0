/*
 * Festa chapter list sub-page. preLoadingProcess fetches the festa's chapters and frontiers into a
 * static cache, and setup then loads the top banner, wires tap handling and builds the list from
 * that cache. The cache outlives the page, so coming back reuses it unless a reload is forced or a
 * different nonzero festa id is passed. Taps on item rows are routed by expiry, start state and
 * kind to one of the callbacks given to setup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Common;
using static Common.TimeG;
using Sub.UI;
using Sub.UI.SimpleWindow;
using Sub.UI.PlaceableScrollHolder;
using System.Linq;
using WebApi.Decoder;


namespace Pages {
namespace Frame {
namespace QuestTop.SubPages.FestaChapList {


public sealed class Main
	:
	SubPageBaseT<
			Main,
			Main.StaticParameters,
			object/*PreLoadingPrm*/,
			object/*ActivatingPrm*/
	>
{
	[UnityEngine.SerializeField]
	private TexClusterForImage.ImageWithTexCluster	banner_				= null;
	[UnityEngine.SerializeField]
	private Holder.ScrollHolder						holder_				= null;
	
	/// <summary>
	/// Static so the fetched lists and festa id persist across page instances; it is replaced whole
	/// when a new festa id arrives.
	/// </summary>
	static BackableData backableData_g = new BackableData();

	Action	backToFesTop_;

	public class PreLoadingPrm {
		public uint fesId;
	}


	public override bool IsVisibleSubmitBtn { get{ return false; }}




	public void setup(
			Action<uint/*partId*/,uint/*chapId*/>	onSelectedQuest,
			Action<uint>							onSelectedStoryFro,
			Action<uint>							onSelectedEventFro,
			Action<uint,uint>						onSelectedMulti,
			Action									onSelectedStoryQuest,
			Action									backToFesTop
	){
		backToFesTop_ = backToFesTop;
		banner_.setup( texManager_ );
		var banner = Singleton<FestaTableAccessor>.Instance.getTopBanner( backableData_g.fesId );
		banner_.load( banner, banner );
		holder_.setup(
				texManager_,
				info => {
					// Header rows do not react to taps; only item rows do.
					if( info.headerType != Holder.ElemInfo.HeaderType.Item )
						return;

					Sound.Player.playSE( "button_positive" );
					// Expiry is checked before start state, so an expired item opens the ended
					// dialog, with backToFesTop passed to it, even if it never started.
					if( ExpireChecker.isExpire( info.expireAt ) ){
						ExpireChecker.openEndedDiag( backToFesTop, null );
					}else if( info.IsNotStart ){
						if( info.isFrontire && info.questType == QuestType.FrontierQuest ){
							Common.Toast.Root.show(
									Common.Toast.Mode.Normal,
									Configs.getMessageStr( "P_QUESTTOP_MSG_EVENT_FRONTIER_1ST_MAP_NOT_CLEARED" )
							);
						}else{
							Common.Toast.Root.show(
									Common.Toast.Mode.Normal,
									Configs.getMessageStr( "P_QUESTTOP_MSG_EVENT_NOT_START" )
							);
						}
					}else{
						// Frontier is tested before multi and story. A frontier item goes to
						// onSelectedStoryFro only for FrontierQuest and to onSelectedEventFro
						// otherwise. Anything not frontier, multi or story goes to onSelectedQuest
						// with its part and chapter ids.
						if( info.isFrontire ){
							if( info.questType == QuestType.FrontierQuest ){
								onSelectedStoryFro( info.id );
							}else{
								onSelectedEventFro( info.id );
							}
						}else if( info.isMulti ){
							onSelectedMulti(
									info.partId,
									info.id
							);
						}else if( info.isStory ){
							onSelectedStoryQuest();
						}else{
							onSelectedQuest(
									info.partId,
									info.id
							);
						}
					}
				}
		);

		resetupList( 0.0f );
	}



	protected override bool onTappedBackBtnCore()
	{
		FestaTop.Main.forceReloadCheck();
		return true;
	}


	private void resetupList( float viewPos )
	{
		// The list is rebuilt from scratch; because push sorts, headers can be pushed after their
		// items and still land first.
		holder_.removeAll();

		var userStatus  = UserStatus.Instance;

		var supps = Suppression.Instance;

		foreach( var info in backableData_g.chapters ) {
			holder_.push( new Holder.ElemInfo( info ));
		}

		// A section header is added only when at least one chapter of that quest type exists.
		if( backableData_g.chapters.Count( i => i.QuestType == QuestType.SingleEvent.Index ) != 0 ){
			holder_.push( new Holder.ElemInfo( Holder.ElemInfo.HeaderType.Single ));
		}

		if( backableData_g.chapters.Count( i => i.QuestType == QuestType.MultiEvent.Index ) != 0 ){
			holder_.push( new Holder.ElemInfo( Holder.ElemInfo.HeaderType.Multi ));
		}

		// The story entry exists only when the festa has a story banner, as recorded in
		// preLoadingProcess.
		if ( backableData_g.withStory ){
			holder_.push( Holder.ElemInfo.make4Story( backableData_g.fesId ));
			holder_.push( new Holder.ElemInfo( Holder.ElemInfo.HeaderType.Story ));
		}

		// 通常版フロンティアの表示
		if( supps.isEnable(Suppression.Mode.Frontier ) ){
			// cnt counts pushed frontier entries, including the main frontier entry, so the
			// frontier header appears only when at least one entry was pushed.
			int cnt = 0;
			Action<Holder.ElemInfo> h = e => {
				holder_.push( e );
				++cnt;
			};
			foreach( var info in backableData_g.frontier )
				h( new Holder.ElemInfo( info ));

			// The main frontier entry also needs a main frontier banner and frontier progress that
			// differs from "fro_init".
			if( backableData_g.withMainFro &&
				userStatus.tutorialData.CurFroProg.compare( "fro_init" ) != 0 &&
				supps.isEnable(Suppression.Mode.Frontier )
			){
				h( Holder.ElemInfo.make4MainFro( backableData_g.fesId ));
			}

			if( cnt != 0 )
				h( new Holder.ElemInfo( Holder.ElemInfo.HeaderType.Frontier ));
		}

		// An empty list shows a notice whose OK returns to the festa top, instead of positioning
		// the view.
		if( holder_.ElemNum == 0 ){
			SimpleDialog.createOk(
					FramePageController.WindowRoot,
					null,
					Configs.getMessageStr( "P_QUESTTOP_MSG_EVENT_LIST_EMPTY" ),
					a => {
						backToFesTop_();
						return true;
					}
			);
		}else{
			holder_.resetViewPos( viewPos );	
		}
	}
	//
	/////////////////////////////////////////////////////////////////





	/////////////////////////////////////////////////////////////////
	////
	public class StaticParameters
		:
		StaticParametersBase
	{
		private string bgmName_ = null;


		public override string PrefabName { get{ return "QuestSubPageFestaChapList"; }}
		public override string BgPrefabName	{ get{ return null; }}
		public override string BgmName { get{ return bgmName_; }}
		public override string Title { get{ return null; }}
		public override UniRx.IObservable<object/*PreLoadingPrm*/> preLoadingProcess( object obj/*PreLoadingPrm*/ )
		{
			var prm		= (PreLoadingPrm)obj;
			var fesTbl	= Singleton<FestaTableAccessor>.Instance;
			
			// A zero fesId keeps the current cache, so a return with zero reuses the previous
			// festa's data.
			if( prm.fesId != 0 )
			{
				var tmp	= new BackableData();
				tmp.fesId	= prm.fesId;
				backableData_g	= tmp;
			}

			bgmName_	= fesTbl.getBgm( backableData_g.fesId );

			// Skips the request when chapters are already cached and no reload was forced;
			// frontier data is filled in the same callback as chapters.
			if( backableData_g.chapters != null && !forceReload_ )
				return base.preLoadingProcess( null );

			// Cleared before the request, so a later reload happens only if the flag is set again.
			forceReload_ = false;
			var dic = new Dictionary<string, object>();
			dic.Add( "festa_id",	fesTbl.getKeyFromHash( backableData_g.fesId ));

			return WebApi.Caller.api_festa_get_chapters( dic
					).Select<WebApi.Decoder.Api.Festa.GetChapters, object>( ret => {
						backableData_g.chapters = ret.Result.Chapters.ToArray();
						backableData_g.frontier = ret.Result.Frontieres.ToArray();
						backableData_g.withStory = !string.IsNullOrEmpty( fesTbl.getStoryBanner(
								backableData_g.fesId ));

						backableData_g.withMainFro = !string.IsNullOrEmpty( fesTbl.getMainFroBanner(
								backableData_g.fesId ));

						// Emits null; the loaded data reaches the page through backableData_g, not
						// through the observable.
						return null;
					});
		}
	}
	//
	/////////////////////////////////////////////////////////////////
	////
	class BackableData
	{
		public uint		fesId;

		// 戻る時に再利用される情報
		public WebApi.Decoder.CommonQuestChapterType[]	chapters;
		public WebApi.Decoder.CommonFrontierType[]		frontier;

		public bool				withStory = false;
		public bool				withMainFro = false;
	}
	//
	/////////////////////////////////////////////////////////////////
}




}
}
}
