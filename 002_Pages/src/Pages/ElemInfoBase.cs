#if UNITY_EDITOR || DEVELOPMENT_BUILD
#define ENABLE_PROFILER
#endif


using UnityEngine;
using Common;


namespace Pages {
namespace Frame {
namespace QuestTop.SubPages.FestaChapList.Holder {
public abstract class ElemInfoBase
	:
	Common.PageLayout.BaseHolders.ElemInfo
{
	public readonly QuestType	questType;
	public readonly uint		partId;

	// バナーファイル名となるID
	public readonly uint		id;
	// チャップターのID
	public readonly uint		chapId;
	public readonly uint		mapId;

	public readonly bool		isFrontire;
	public readonly bool		isMulti;

	public readonly float		sortPriority;
	public readonly PlayStatus	playStatus;
	public readonly long		expireAt;
	public readonly long		startAt;
	public readonly string		bannerLabel;
	string spriteName_;


	public ElemInfoBase( WebApi.Decoder.CommonQuestChapterType data )
	{
		this.questType	= QuestType.getFromIndex( data.QuestType );
		this.partId		= StrId.cnv( data.PartId );
		this.id			= StrId.cnv( data.ChapterId );
		this.chapId		= this.id;

		this.sortPriority	= questType.ChapTbl.getSortPriority( id );
		this.expireAt	= data.ExpireAt  ?? 0;
		this.startAt	= data.StartAt ?? 0;
		this.bannerLabel = null;
		this.spriteName_	= this.questType.ChapTbl.getListBanner( id );

		switch( data.Status ) {
		case (long)PlayStatus.New:
			playStatus	= PlayStatus.New;
			break;
		case (long)PlayStatus.Played:
			playStatus	= PlayStatus.Played;
			break;
		case (long)PlayStatus.Clear:
			playStatus	= PlayStatus.Clear;
			break;
		case (long)PlayStatus.Complete:
			playStatus	= PlayStatus.Complete;
			break;
		case (long)PlayStatus.PriorNotice:
			playStatus	= PlayStatus.PriorNotice;
			break;
		default:
			Diagnostics.Error.warn( "invalid status:"+data.Status );
			playStatus	= PlayStatus.Played;
			break;
		}

		this.isFrontire	= false;
		this.isMulti	= this.questType == QuestType.MultiEvent;
	}


	/////////////////////////////////////////////////////////////////
	////
	public ElemInfoBase( WebApi.Decoder.CommonFrontierType data )
	{
		this.id			= StrId.cnv( data.FrontierId );
		this.chapId		= StrId.cnv( data.ChapterId );
		this.mapId		= StrId.cnv( data.MapId );
		this.questType	= QuestType.getFromIndex( data.QuestType );

		var frontierTbl		= Singleton<FrontierTableAccessor>.Instance;
		this.sortPriority	= frontierTbl.getSortPriority( id );
		this.expireAt	= data.EndAt   ?? 0;
		this.startAt	= data.StartAt ?? 0;
		this.bannerLabel = data.BannerLabel;
		this.spriteName_	= frontierTbl.getBanner( id );

		switch( data.Status ) {
		case (long)PlayStatus.New:
			this.playStatus	= PlayStatus.Lock;
			break;
		case (long)PlayStatus.Played:
			this.playStatus	= PlayStatus.Played;
			break;
		case (long)PlayStatus.Clear:
			this.playStatus	= PlayStatus.Clear;
			break;
		case (long)PlayStatus.Complete:
			this.playStatus	= PlayStatus.Complete;
			break;
		case (long)PlayStatus.PriorNotice:
			this.playStatus	= PlayStatus.PriorNotice;
			break;
		default:
			Diagnostics.Error.warn( "invalid status:"+data.Status );
			this.playStatus	= PlayStatus.Played;
			break;
		}

		this.isFrontire	= true;
		this.isMulti	= false;
	}


	/////////////////////////////////////////////////////////////////
	////
	protected ElemInfoBase(
			bool isFrontire,
			bool isMulti
	){
		this.isFrontire	= isFrontire;
		this.isMulti	= isMulti;
	}


	/////////////////////////////////////////////////////////////////
	////
	protected ElemInfoBase(
			QuestType	questType,
			uint		id,
			float		sortPriority,
			PlayStatus	playStatus,
			string		spriteName,
			bool		isFrontire,
			bool		isMulti
	){
		this.questType	= questType;
		this.id			= id;
		this.chapId		= id;

		this.sortPriority	= sortPriority;
		this.playStatus		= playStatus;
		spriteName_			= spriteName;
		this.expireAt	= 0;
		this.startAt	= 0;

		this.isFrontire = isFrontire;
		this.isMulti	= isMulti;
	}


	public override string SpriteName{
		get{ return spriteName_; }
	}

	public override string SpriteABName{
		get{ return spriteName_; }
	}

	public override uint CatId{ get{ return 0; }}


	public enum PlayStatus {
		Lock = -1,
		New = 0,
		Played,
		Clear,
		Complete,
		PriorNotice,
	}


	public bool IsNotStart {
		get{
			return
				playStatus	== PlayStatus.Lock ||
				playStatus	== PlayStatus.PriorNotice ||
				Timer.ServerClock.CurrentUTS < startAt;
		}
	}
}


}
}
}
