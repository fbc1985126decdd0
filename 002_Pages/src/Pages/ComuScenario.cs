/*
 * Holds one festa scenario's unlock and read state. It is built either from a server scenario
 * record or from a prolog id looked up in the scenario table, and prologs start as already read.
 * IsOpen, IsRead and IsNew are all derived from status_. Only readDone and forceOpen change
 * status_ after construction, and each moves it forward only from New or from a closed state.
 */
using WebApi.Decoder;
using Common;


namespace Pages {
namespace Frame {
namespace QuestTop.SubPages.FestaScenaList.EpisodePlayer {
public class ComuScenario
{
	public enum Status {
		Lock,
		New,
		AlreadyRead,

		// この下の値は Lockと等価です
		ShortScenario = (int)Lock + 10,
		ShortFestaPoint = (int)Lock + 60,
		ShortReleaseAt = (int)Lock + 70,
	}


	public readonly uint		scenarioUId;
	public readonly int			requiredPoint;
	public readonly long		releaseAt;
	public readonly bool		isProlog;

	Status	status_;


	public ComuScenario( WebApi.Decoder.CommonFestaScenarioType commonType )
	{
		var tbl = Singleton<Festa_ScenarioTableAccessor>.Instance;

		this.scenarioUId	= StrId.cnv( commonType.ScenarioId );
		this.status_		= (Status)commonType.Status;
		this.requiredPoint	= (int)commonType.RequiredPoint;
		// A missing release time is stored as 0.
		this.releaseAt		= commonType.ReleaseAt ?? 0;
		this.isProlog		= false;
	}


	public ComuScenario( string prologId )
	{
		var tbl = Singleton<Festa_ScenarioTableAccessor>.Instance;

		this.scenarioUId	= StrId.cnv( tbl.getId( prologId ));
		this.status_		= Status.AlreadyRead;
		this.requiredPoint	= 0;
		this.releaseAt		= 0;
		this.isProlog		= true;
	}


	public Status State { get{ return status_; }}
	public bool IsOpen { get{ return status_ != Status.Lock && !IsProgressShortage; }}
	public bool IsRead { get{ return Status.AlreadyRead <= status_ && !IsProgressShortage; }}
	public bool IsNew { get{ return  IsOpen && !IsRead; }}
	public bool IsProgressShortage { get{ return Status.ShortScenario <= status_; }}


	public void readDone()
	{
		if( status_ == Status.New )
			status_ = Status.AlreadyRead;
	}


	public void forceOpen()
	{
		if( !IsOpen )
			status_ = Status.New;
	}
}


}
}
}
