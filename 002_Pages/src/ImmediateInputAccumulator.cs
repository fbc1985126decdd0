using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// Collects every touch event (down, move, up) per finger as it arrives, so MouseCtrl can read the events of the
/// frame instead of only the last polled state. reset() empties it once the frame's input has been read.
/// </summary>
public sealed class ImmediateInputAccumulator : IDisposable
{
	public struct Param
	{
		public int			fingerId;
		public Vector2		pos;
		public float		time;
		public TouchPhase	phase;
	}

	private	List<Param>		params_		= new List<Param>();
	private	IDisposable		collector_;

	public bool IsEnable { get; set; }

	public int Count { get { return params_.Count; } }

	public ImmediateInputAccumulator()
	{
		collector_	= Observable.EveryUpdate().Subscribe( _ => collect() );
	}

	private void collect()
	{
		if( !IsEnable ) {
			return;
		}
		Touch[] touches	= Input.touches;
		for( int i = 0; i < touches.Length; i++ ) {
			params_.Add( new Param { fingerId = touches[i].fingerId, pos = touches[i].position, time = Time.realtimeSinceStartup, phase = touches[i].phase } );
		}
	}

	public void reset()
	{
		params_.Clear();
	}

	/// <summary>
	/// The first event of the finger still touching (a negative id takes any finger).
	/// </summary>
	public Param? getTouch( int fingerId )
	{
		return find( fingerId, false, p => p.phase != TouchPhase.Ended && p.phase != TouchPhase.Canceled );
	}

	public Param? getTouchLast( int fingerId )
	{
		return find( fingerId, true, p => true );
	}

	public Param? getDown( int fingerId )
	{
		return find( fingerId, false, p => p.phase == TouchPhase.Began );
	}

	public Param? getUpLast( int fingerId )
	{
		return find( fingerId, true, p => p.phase == TouchPhase.Ended || p.phase == TouchPhase.Canceled );
	}

	private Param? find( int fingerId, bool last, Func<Param, bool> match )
	{
		Param? found	= null;
		for( int i = 0; i < params_.Count; i++ ) {
			Param p	= params_[i];
			if( ( fingerId < 0 || p.fingerId == fingerId ) && match( p ) ) {
				found	= p;
				if( !last ) {
					break;
				}
			}
		}
		return found;
	}

	public void Dispose()
	{
		if( null != collector_ ) {
			collector_.Dispose();
			collector_	= null;
		}
		params_.Clear();
	}
}
