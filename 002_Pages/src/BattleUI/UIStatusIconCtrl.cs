/*
 * Shows buff and debuff icons for a battle unit in a fixed row of sprite slots. A caller gets a
 * Handle from add, and each live Handle holds one count on a shared Status entry. statusList_ is
 * kept with the highest priority first. Creating a handle, and releasing the last count on an
 * entry, both call reposition(true), which drops zero-count entries and redraws from the first
 * page. When the list holds at least as many entries as root_ has slots, Update steps to the next
 * page every two seconds. Handles collected by the GC are stopped through a static queue that any
 * instance drains in Update.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace BattleUI
{
	public class UIStatusIconCtrl : MonoBehaviourEx
	{
		public abstract class Handle : IDisposable
		{
			public abstract void stop();

			protected Handle() {}

			public void Dispose()
			{
				this.stop();
			}

			/// <summary>
			/// The finalizer queues stop for the next Update, so a handle that is dropped without
			/// Dispose still releases its count, but only whenever the GC runs.
			/// </summary>
			~Handle()
			{
				lock( pendingStops_ ){
					pendingStops_.Add( this );
				}
			}
		}

		/// <summary>
		/// stop releases one count and redraws only when del reports the count reached zero. It
		/// then clears both fields, so a second stop does nothing, such as one queued by the
		/// finalizer after Dispose.
		/// </summary>
		private class Handler : Handle
		{
			private UIStatusIconCtrl	ctrl_;
			private Status				status_;

			public Handler( UIStatusIconCtrl ctrl, Status st )
			{
				this.ctrl_ = ctrl;
				this.status_ = st;
				// A null status comes from add when the icon has no atlas sprite; such a handle
				// neither counts nor redraws.
				if( this.status_ != null ){
					this.status_.add();
				}
				if( this.ctrl_ != null && this.status_ != null ){
					this.ctrl_.reposition( true );
				}
			}

			public override void stop()
			{
				bool	isActive = false;
				if( this.status_ != null ){
					isActive = this.status_.del();
				}
				if( isActive && this.ctrl_ != null ){
					this.ctrl_.reposition( true );
				}
				this.status_ = null;
				this.ctrl_ = null;
			}
		}

		/// <summary>
		/// del returns true once the count is zero or below. The count is not clamped, so extra del
		/// calls drive it negative and IsActive stays false.
		/// </summary>
		private class Counter
		{
			private int count_;

			public Counter()
			{
			}

			public bool IsActive
			{
				get{ return 0 < this.count_; }
			}

			public void add()
			{
				++this.count_;
			}

			public bool del()
			{
				--this.count_;
				return this.count_ <= 0;
			}

			public void reset()
			{
				this.count_ = 0;
			}
		}

		private class Status : Counter, IComparable<Status>
		{
            public readonly uint        hash;
            public readonly uint        iconHash;
            public readonly bool        isPositive;
            public readonly int         priority;
            public readonly string      id;

			/// <summary>
			/// Reads the icon id, priority and sign from the icon table for this hash. iconHash,
			/// the atlas key, is derived from the icon id, not from hash.
			/// </summary>
			public Status( uint hash )
			{
				this.hash = hash;
				Battle_Ui_IconTableAccessor accessor = Singleton<Battle_Ui_IconTableAccessor>.Instance;
                id = accessor.getIcon( this.hash );
                iconHash = StrId.cnv( this.id );
                this.priority = accessor.getPriority( this.hash );
                this.isPositive = accessor.getIsPositive( this.hash );
			}

			/// <summary>
			/// Negative when this entry has the higher priority, so a sort with it puts high
			/// priority first, the same order addStatus keeps.
			/// </summary>
			public int CompareTo( Status other )
			{
				return other.priority - this.priority;
			}
		}

		[SerializeField]
        private AtlasSettings atlasSetting_;

        [SerializeField]
        private Sprites.Root root_;

		[SerializeField]
		private bool isShowPositive_ = true;

		[SerializeField]
		private bool isShowNegative_ = true;

		private List<Status>	statusList_ = new List<Status>();

		/// <summary>
		/// Locked because the finalizer runs off the main thread. It is static, so any instance's
		/// Update also stops handles that belong to other instances.
		/// </summary>
		private static readonly List<Handle>	pendingStops_ = new List<Handle>();

		private bool			isInitialize_;
		/// <summary>
		/// Page of the slot row now shown. Page p covers statusList_ entries p*Max through
		/// p*Max+Max-1.
		/// </summary>
		private int				lineIndex_; 
		private float			time_;

		public int Count{ get{ return this.statusList_.Count; } }

		/// <summary>
		/// Reuses the entry for idHash when one exists, so repeated adds share one counter. A new
		/// entry whose sign is filtered out by isShowPositive_ or isShowNegative_ is not listed,
		/// and null is returned.
		/// </summary>
		public Handle add( uint idHash )
		{
			if( !this.isInitialize_ ){
				this.initialize();
			}

			Status st = this.statusList_.Find( (Status s) => { return s.hash == idHash; } );
			if( st == null ){
				st = new Status( idHash );
				if( (this.isShowPositive_ == true && st.isPositive == true) ||
				    (this.isShowNegative_ == true && st.isPositive == false) )
				{
					this.addStatus( st );
				}else{
					return null;
				}
			}

            AtlasSettings.Data	data = null;
			if( this.atlasSetting_ == null ){
				Diagnostics.Error.warn( "*** AtlasSettingが設定されていません ***" );
			}
			bool?	ret = this.atlasSetting_ == null ? (bool?)null : this.atlasSetting_.get( st.iconHash, out data ); // hashで検索

			// Without an atlas sprite the entry is purged again; a brand-new entry still has count
			// zero, so it is removed. The caller then gets a handle bound to nothing.
			if( ret == null || ret.Value == false ){
				this.removeInActiveStatus();
				Diagnostics.Error.warn( "指定アイコンは、専用アイコンではありません。：" + st.id );
				return new Handler( this, null );
			}

			return new Handler( this, st );
		}
		/// <summary>
		/// A string that converts to hash 0 yields null without touching the list.
		/// </summary>
		public Handle add( string id )
		{
            uint    hash = StrId.cnv( id );
			if( hash == 0 ){
				return null;
			}
            return this.add( hash );
		}

		/// <summary>
		/// Handles issued earlier still hold their removed entries. Stopping them changes only
		/// those detached counters, though the last stop on each still triggers a redraw.
		/// </summary>
		public void clear()
		{
			this.statusList_.Clear();
			this.reposition( true );
			this.lineIndex_ = 0;
			this.time_ = 0;
		}

		private void initialize()
		{
			this.isInitialize_ = true;

			if( this.atlasSetting_ == null ){
				Diagnostics.Error.warn( "**** AtlasSettingが設定されていません!!! ****" );
			}
			if( this.atlasSetting_ != null ){
				this.atlasSetting_.setup();
			}

			if( this.root_ == null ){
				Diagnostics.Error.warn( "**** SpritesDrawerが設定されていません！ ****" );
			}
            for( int i = 0; i < this.root_.Max; ++i ){
                this.root_.setSprite( null, i );
            }
		}

		/// <summary>
		/// Inserts before the first entry of strictly lower priority, so equal priorities stay in
		/// arrival order. With priorities [5,3,3], adding 4 gives [5,4,3,3], and adding 3 appends
		/// at the end.
		/// </summary>
		private void addStatus( Status st )
		{
			if( this.statusList_.Count == 0 ){
				this.statusList_.Add( st );
				return;
			}

			for( int i = 0; i < this.statusList_.Count; ++i ){
				Status	ss = this.statusList_[ i ];
				if( ss.priority < st.priority ){
					this.statusList_.Insert( i, st );
					return;
				}
			}
			this.statusList_.Add( st );
		}

		private void removeInActiveStatus()
		{
			this.statusList_ = this.statusList_.FindAll( (Status p) => { return p.IsActive; } );
		}

		/// <summary>
		/// With isReset, the page returns to 0 and zero-count entries are purged; otherwise the
		/// page wraps once it is past the last. The page count is ceil(Count/Max): Count 7 and Max
		/// 3 give (7+2)/3 = 3 pages, so lineIndex_ 3 wraps to 0. Slots past the end of the list get
		/// a null sprite.
		/// </summary>
		private void reposition( bool isReset = false )
		{
			if( this.root_ == null ){
				return;
			}

			if( isReset == true ){
				this.lineIndex_ = 0;
				this.removeInActiveStatus();
			}
			else if( ((this.statusList_.Count + this.root_.Max - 1) / this.root_.Max) <= this.lineIndex_ ){
				this.lineIndex_ = 0;
			}
            
            for( int i = 0, j = lineIndex_ * this.root_.Max; i < this.root_.Max; ++i, ++j ){
                AtlasSettings.Data data = null;
				if( j < this.statusList_.Count ){
					Status st = this.statusList_[j];
					if (st != null) {
						this.atlasSetting_.get (st.iconHash, out data);
					} // ハッシュ値を検索
				}
                this.root_.setSprite( data != null ? data.sprite : null, i );
            }
		}

		/// <summary>
		/// initialize runs here only if an earlier add has not already run it.
		/// </summary>
		private void Start()
		{
			if( this.isInitialize_ == false ){
				this.initialize();
			}
			this.reposition( true );
		}

		private void Update()
		{
			// Queued handles are copied out under the lock and stopped after releasing it, since
			// stop calls reposition and the finalizer thread may add more at any time.
			List<Handle>	pending = null;
			lock( pendingStops_ ){
				if( pendingStops_.Count > 0 ){
					pending = new List<Handle>( pendingStops_ );
					pendingStops_.Clear();
				}
			}
			if( pending != null ){
				foreach( Handle h in pending ){
					h.stop();
				}
			}
			if( this.root_ == null ){
				return;
			}
			// Paging runs only when the list fills the row. With exactly Max entries there is one
			// page, so each two-second step wraps straight back to page 0.
			if( this.statusList_.Count < this.root_.Max ){
				return;
			}

			this.time_ += Common.AppTime.DeltaTime;
			if( this.time_ < 2 ){
				return;
			}
			this.time_ = 0;
			++this.lineIndex_;
			this.reposition();
		}


	}
}
