/*
 * Links two objects to each other in both directions. Each side owns a set typed from its own
 * point of view, LinkedSet<P,T> on one side and LinkedSet<T,P> or LinkedSetMulti<T,P> on the
 * other. connect first breaks any existing link on the affected sides, then records the partner
 * locally through connectCore and makes the partner record this side through callConnectCore.
 * disconnect does the reverse on both sides, so each side's reference is cleared together with its
 * partner's.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Container{
// 内部に[LinkedSetBase型]フィールドを持つので、
// static初期化中のnewはException 導出先のstaticフィールド初期化中のnewも避けた方がいいからNULLのままにしておく
public abstract class LinkedSetBase<ParentType,TargetType> where ParentType:class where TargetType:class
{
	private ParentType parent_;
	
	public LinkedSetBase(ParentType parent)
	{
		parent_ = parent;
	}

	public ParentType Parent{ get{ return parent_; } }
	public abstract void connect(LinkedSet<TargetType,ParentType> target);
	public abstract void disconnect();

	protected abstract void connectCore(LinkedSetBase<TargetType,ParentType> target);
	protected abstract void disconnectCore(LinkedSetBase<TargetType,ParentType> target);
	
	~LinkedSetBase()
	{
		// When this set is finalized, it unlinks itself from its partner or partners.
		disconnect();
	}


	/// <summary>
	/// Routed through the base class so a derived set can invoke the partner's protected core
	/// method.
	/// </summary>
	protected void callConnectCore(LinkedSetBase<TargetType,ParentType> callTarget)
	{
		callTarget.connectCore( this );
	}

	protected void callDisconnectCore(LinkedSetBase<TargetType,ParentType> callTarget)
	{
		callTarget.disconnectCore( this );
	}
}

public sealed class LinkedSet<ParentType, TargetType> : LinkedSetBase<ParentType,TargetType> where ParentType:class where TargetType:class
{
	private LinkedSetBase<TargetType,ParentType> targetLinkedSet_;
	
	public LinkedSet(ParentType parent) : base( parent )
	{
	}

	// Targetの先はUnityEngineのオブジェクトの想定なので、Null比較で[オブジェクトの存在]を調べられるように調整
	public TargetType Target { get { if( targetLinkedSet_==null ){ return null; } return targetLinkedSet_.Parent;} }

	// override and hide
	public override void connect(LinkedSet<TargetType,ParentType> target)
	{
		// Unlinks this side and the target from their old partners before pairing them, so each
		// single set points to at most one partner. Passing null just unlinks.
		disconnect();
		if( target == null )
		{
			return;
		}
		target.disconnect();
		connectCore( target );
		callConnectCore( target );
	}
	public override void disconnect()
	{
		if( targetLinkedSet_ == null )
		{
			return;
		}
		// The partner drops its reference to this set first, then this set drops its own.
		callDisconnectCore( targetLinkedSet_ );
		disconnectCore( targetLinkedSet_ );
	}

	// Core
	protected override void connectCore(LinkedSetBase<TargetType,ParentType> target)
	{
		targetLinkedSet_ = target;
	}
	
	protected override void disconnectCore(LinkedSetBase<TargetType,ParentType> target)
	{
		targetLinkedSet_ = null;
	}
}

public sealed class LinkedSetMulti<ParentType, TargetType> : LinkedSetBase<ParentType,TargetType> where ParentType:class where TargetType:class
{
	private List< LinkedSetBase<TargetType,ParentType> > targetLinkedSets_ = new List< LinkedSetBase<TargetType,ParentType> >();
	
	public LinkedSetMulti(ParentType parent) : base( parent )
	{
	}

	// Targetの先はUnityEngineのオブジェクトの想定なので、Null比較で[オブジェクトの存在]を調べられるように調整
	public IEnumerable<TargetType> Targets { get { return targetLinkedSets_.Select(i=>i.Parent).ToList();} }

	// override and hide
	public override void connect(LinkedSet<TargetType,ParentType> target)
	{
		if( target == null )
		{
			return;
		}
		// Null targets and targets already in the list are ignored, so each target appears at most
		// once.
		if( targetLinkedSets_.FirstOrDefault(i=>(object)i==(object)target) != null )
		{
			return;
		}
		// The target is unlinked from its previous partner before it is added here.
		target.disconnect();
		connectCore( target );
		callConnectCore( target );
	}

	public override void disconnect()
	{
		// Each target clears its reference back to this set, then the list is emptied in one step.
		foreach(var it in targetLinkedSets_)
		{
			callDisconnectCore( it );
		}

		targetLinkedSets_.Clear();
	}

	public void disconnect(LinkedSet<TargetType,ParentType> target)
	{
		if( target == null )
		{
			return;
		}
		// Targets that are not in the list are ignored; otherwise both sides drop their references
		// to each other.
		if( targetLinkedSets_.FirstOrDefault(i=>(object)i==(object)target) == null )
		{
			return;
		}
		callDisconnectCore( target );
		disconnectCore( target );
	}

	// Core
	protected override void connectCore(LinkedSetBase<TargetType,ParentType> target)
	{
		targetLinkedSets_.Add( target );
	}
	
	protected override void disconnectCore(LinkedSetBase<TargetType,ParentType> target)
	{
		targetLinkedSets_.Remove( target );
	}
}

}// namespace Container
