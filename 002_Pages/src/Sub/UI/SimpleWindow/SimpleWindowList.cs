/*
 * Shows a queue of windows one at a time. add queues functions that each open a window, and play
 * arms the queue. Each update call runs the next function only while no window is held. Once the
 * queue is empty and nothing is held, update runs the finish callback once and stops playback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sub.UI.SimpleWindow
{
	public class SimpleWindowList : IDisposable
	{
		private readonly Queue< Func<SimpleWindow> > list_ = new Queue< Func<SimpleWindow> >();
		private SimpleWindow	window_;
		private Action			callback_;
		/// <summary>
		/// Set only by play; update does nothing until then.
		/// </summary>
		private bool			isPlaying_;
		
		public SimpleWindowList()
		{
		}
		
		public int Count { get { return list_.Count; } }
		public bool IsFinish { get { return window_ == null && list_.Count == 0; } }
		
		public void setFinishCallback( Action callback )
		{
			callback_ = callback;
		}
		
		public void add( Func<SimpleWindow> playFunc )
		{
			list_.Enqueue( playFunc );
		}
		
		public void play()
		{
			isPlaying_ = true;
		}
		
		/// <summary>
		/// Playback stops without a callback unless doCallback is set. Without it, callback_ is
		/// kept, so a later play can still fire it.
		/// </summary>
		public void forceClose( bool doCallback = false )
		{
			isPlaying_ = false;
			if( window_ != null )
			{
				window_.close( false );
				window_ = null;
			}
			if( doCallback )
			{
				if( callback_ != null ) callback_();
				callback_ = null;
			}
		}
		
		public void update()
		{
			if( !isPlaying_ ) return;
			if( window_ == null )
			{
				if( 0 < list_.Count )
				{
					var func = list_.Dequeue();
					// A null function, or one that returns null, leaves window_ empty, so the next
					// update moves on to the following entry.
					window_ = ( func != null ) ? func() : null;
				}
				else
				{
					// The callback is cleared after it runs, so it fires at most once per
					// setFinishCallback.
					if( callback_ != null ) callback_();
					callback_ = null;
					isPlaying_ = false;
				}
			}
		}
		
		public void forceClear()
		{
			// While playing, this call is ignored; call forceClose first to clear a running queue.
			if( isPlaying_ ) return;
			
			if( window_ != null )
			{
				window_.close( false );
				window_ = null;
			}
			list_.Clear();
			
			isPlaying_ = false;
		}
		
		public void Dispose()
		{
			dispose( true );
		}
		~SimpleWindowList()
		{
			dispose( false );
		}
		
		
		private void dispose( bool isDispose )
		{
			isPlaying_ = false;
			list_.Clear();
			forceClose();
		}
	}
}
