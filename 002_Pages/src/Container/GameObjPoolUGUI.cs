/*
 * Pools UI components under one root transform and keeps them in three collections: objects handed
 * out, standby objects that stay active but sit at an off-screen position, and free objects that
 * are deactivated. Setup, either in one call or spread over frames, creates every object into
 * standby. alloc takes from standby first and only then from the free list, and free returns an
 * object to standby. After that, modifyStanby moves any surplus above the standby cap into the
 * free list. The same LinkedListNode instances move between the collections, so handing objects
 * out and taking them back allocates no new nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;

namespace Container{
public class GameObjPoolUGUI<T> where T: Component
{
	/// <summary>
	/// Lower bound for the root's hierarchyCapacity, which is set on the first creation pass of
	/// each capacity increase.
	/// </summary>
	public const int DEFAULT_CAPACITY_SIZE = 7000;
	
	/// <summary>
	/// Objects currently handed out, in allocation order; free searches this list linearly.
	/// </summary>
	private LinkedList<T> activeList_ = new LinkedList<T>();
	/// <summary>
	/// Returned or freshly created objects that remain active at invisiblePos_; alloc pops from the
	/// end, so the most recent entry is reused first.
	/// </summary>
	private List<LinkedListNode<T>> standbyList_ = new List<LinkedListNode<T>>();
	/// <summary>
	/// Objects moved out of standby by modifyStanby; they are deactivated and are used only when
	/// standby is empty.
	/// </summary>
	private List<LinkedListNode<T>> freeList_ = new List<LinkedListNode<T>>();
	
	/// <summary>
	/// Parent of every pooled object; setupCore recreates it and clear destroys it.
	/// </summary>
	private Transform root_;
	/// <summary>
	/// Total number of objects requested so far; in the async path it is raised before the objects
	/// exist.
	/// </summary>
	private int capacity_;
	/// <summary>
	/// Upper limit on standbyList_ that modifyStanby enforces; it is not applied while objects are
	/// being created.
	/// </summary>
	private int standbyCapacity_;
	private Vector3 invisiblePos_ = new Vector3( -10000, -10000, -10000 );

	public GameObjPoolUGUI()
	{
	}

	// memoryPoolと同じI/Fにあわせる
	public Transform Transform { get{ return root_; } }

	//--------------------------------------------------------------------------
	// アクセス
	//--------------------------------------------------------------------------
	// 割り当てているゲームオブジェクトのリスト
	public LinkedList<T> Actives { get{ return activeList_; } }
	// 総容量
	public int Capacity { get{ return capacity_; } }
	// 待機オブジェクト数
	public int StandbyCapacity
	{
		get{ return standbyCapacity_; }
		set{ standbyCapacity_ = value; }
	}
	// 非表示位置
	public Vector3 InvisblePos
	{
		get{ return invisiblePos_; }
		set{ invisiblePos_ = value; }
	}
	

	//--------------------------------------------------------------------------
	/// @brief		プールのスタート
	/// @param[in]	count		確保する数
	/// @param[in]	initStandby	待機オブジェクト数
	/// @param[in]	src			ゲームオブジェクトを生成するプレハブ
	/// @param[in]	parent		追加先
	/// @return		なし
	//--------------------------------------------------------------------------
	public IObservable<GameObjPoolUGUI<T>> setupAsync(int count, int initStandby, GameObject src, Transform parent, System.Action<T> initializer=null)
	{
		// setupCore and the standby cap take effect as soon as this method is called. Creation
		// starts only when the returned observable is subscribed, because addCapacityAsync is
		// invoked inside Create.
		this.setupCore( parent );
		standbyCapacity_ = initStandby;			// ここではStandbyに入れない(待機オブジェクトが増える)

		return	Observable.Create<GameObjPoolUGUI<T>>(obs=>
		{
			// Emits this pool once, two frames after the last creation batch has finished, and
			// then completes.
			return addCapacityAsync(count, src, initializer)
				.DelayFrame(2)
				.Subscribe(obs)
				;
		});
	}

	//--------------------------------------------------------------------------
	/// @brief		プールのセットアップ
	/// @param[in]	count		確保する数
	/// @param[in]	initStandby	待機オブジェクト数
	/// @param[in]	src			ゲームオブジェクトを生成するプレハブ
	/// @param[in]	parent		追加先
	/// @return		なし
	//--------------------------------------------------------------------------
	public void setup(int count, int initStandby, GameObject src, Transform parent, System.Action<T> initializer=null)
	{
		this.setupCore( parent );

		// Every created object goes to standby even if count is above initStandby; the list is
		// trimmed only when free calls modifyStanby.
		standbyCapacity_ = initStandby;			// ここではStandbyに入れない(待機オブジェクトが増える)
		
		this.addCapacity( count, src, initializer );
	}
	
	//--------------------------------------------------------------------------
	/// @brief		プールの拡張
	/// @param[in]	addSize		追加する数
	/// @param[in]	src			ゲームオブジェクトを生成するプレハブ
	/// @return		なし
	//--------------------------------------------------------------------------
	public IObservable<GameObjPoolUGUI<T>> addCapacityAsync(int addSize, GameObject src, System.Action<T> initializer=null)
	{
		// Capacity is raised at once, before any object is created, so Capacity can be larger than
		// the number of objects that exist until all batches have run.
		freeList_.Capacity	+= addSize;
		capacity_			+= addSize;
		
		// Grows the standby list only by what it cannot already hold. Example: Count 5, Capacity 8
		// and addSize 10 give 7, so Capacity becomes 15; if the result is negative, Math.Max
		// clamps it to 0.
		int creatableCount = standbyList_.Count + addSize - standbyList_.Capacity;		// 生成可能数
		creatableCount = Math.Max(creatableCount, 0);
		standbyList_.Capacity += creatableCount;
		
		bool isFirst = true;
		// Creates one object per call, either a bare GameObject with T added or a clone of src,
		// and parents it under root_ without keeping world position.
		Action f = ()=>
		{
			T val = null;
			if( src == null )
			{
				// Capacity already includes addSize here, so every object created in one batch
				// gets the same number in its name.
				val = new GameObject(Capacity.ToString()).AddComponent<T>();
				val.transform.SetParent( root_, false );
			}
			else
			{
				GameObject obj = GameObject.Instantiate( src, root_, false ) as GameObject;
				obj.name += "_"+Capacity.ToString();
				val = obj.GetComponent<T>();
			}

			// 子供の数を求めて、最初のパスで全体数を大きめに積んで後での初期化操作を回避
			if( isFirst )
			{
				isFirst = false;
				// Reserves room in the root's hierarchy on the first pass of this call, using the
				// child count of the first object times the total capacity, and never less than
				// DEFAULT_CAPACITY_SIZE.
				root_.hierarchyCapacity = Mathf.Max( capacity_ * val.transform.getChildrenCount(), DEFAULT_CAPACITY_SIZE);
			}
			
			// Standby objects remain active and are hidden only by their position.
			val.transform.localPosition = invisiblePos_;		// 待機オブジェクトは非表示用のポジション
			if( initializer != null ){ initializer(val); }
			
			standbyList_.Add( new LinkedListNode<T>(val) );
		};
			
		// NOTE: AttachToCanvas で時間がかかるのでUnitCall回お量に分割
		const int UnitCall = 16;
		// Example: with addSize 40, frameCount is 3 and the frames create 16, 16 and 8 objects.
		// With addSize 32 it is also 3, and the last frame creates none. With addSize 0 there is
		// one empty frame.
		int frameCount = Mathf.Max( 1, addSize/UnitCall + 1 );
		int rest = addSize;
		return	Observable.Create<GameObjPoolUGUI<T>>(obs=>
		{
			// Emits once for each new frame number; after frameCount emissions, Take completes and
			// the completion handler reports the pool to the subscriber.
			return	this.ObserveEveryValueChanged( _ => Time.frameCount )
				.Take( frameCount ).Subscribe(a=>
				{
					// rest is shared by the closure across frames, so each frame creates at most
					// UnitCall objects from what is left.
					int createCount = Mathf.Min(UnitCall, rest);
					rest = Mathf.Max(rest-UnitCall, 0);
					
					for( int i=0; i<createCount; ++i )
					{
						f();
					}
				},()=>
				{
					obs.OnNext(this);
					obs.OnCompleted();
				});
		});
	}

	//--------------------------------------------------------------------------
	/// @brief		プールの拡張
	/// @param[in]	addSize		追加する数
	/// @param[in]	src			ゲームオブジェクトを生成するプレハブ
	/// @return		なし
	//--------------------------------------------------------------------------
	public void addCapacity(int addSize, GameObject src, System.Action<T> initializer=null)
	{
		freeList_.Capacity	+= addSize;
		capacity_			+= addSize;
		
		int creatableCount = standbyList_.Count + addSize - standbyList_.Capacity;		// 生成可能数
		creatableCount = Math.Max(creatableCount, 0);
		standbyList_.Capacity += creatableCount;
		
		bool isFirst = true;
		// Creates all addSize objects synchronously in this frame; the loop index is not used.
		for( int i=addSize-1; i>=0; --i )
		{
			T val = null;
			if( src == null )
			{
				val = new GameObject(Capacity.ToString()).AddComponent<T>();
				val.transform.SetParent( root_, false );
			}
			else
			{
				GameObject obj = UnityEngine.Object.Instantiate( src, root_, false ) as GameObject;
				obj.name += "_"+Capacity.ToString();
				val = obj.GetComponent<T>();
			}

			// 子供の数を求めて、最初のパスで全体数を大きめに積んで後での初期化操作を回避
			if( isFirst )
			{
				isFirst = false;
				root_.hierarchyCapacity = Mathf.Max( capacity_ * val.transform.getChildrenCount(), DEFAULT_CAPACITY_SIZE);
			}
			
			val.transform.localPosition = invisiblePos_;		// 待機オブジェクトは非表示用のポジション
			if( initializer != null ){ initializer(val); }
			
			standbyList_.Add( new LinkedListNode<T>(val) );
		}
	}
	
	//--------------------------------------------------------------------------
	/// @brief		ゲームオブジェクトの強制的な割り当て
	/// @param[in]	src				ゲームオブジェクトを生成するプレハブ
	/// @param[in]	isChangeActive	引き出し時にアクティブ化するか
	/// @return		割り当てたゲームオブジェクト
	//--------------------------------------------------------------------------
	public T forceAlloc(GameObject src, bool isChangeActive, System.Action<T> initializer=null)
	{
		T result = alloc(isChangeActive);
		// If standby and free are both empty, alloc returns null, and the pool grows by exactly
		// one object that lands in standby, so the second alloc finds it.
		if( result != null )
		{
			return result;
		}

		addCapacity( 1, src, initializer );
	
		return alloc(isChangeActive);
	}

	//--------------------------------------------------------------------------
	/// @brief		ゲームオブジェクトの割り当て
	/// @param[in]	isChangeActive	引き出し時にアクティブ化するか
	/// @return		割り当てたゲームオブジェクト
	//--------------------------------------------------------------------------
	public T alloc(bool isChangeActive)
	{
		List<LinkedListNode<T>> body = null;

		// Standby objects are used first because they are still active; the free list is used only
		// when standby is empty.
		if( standbyList_.Count == 0 )
		{
			body = freeList_;
		}
		else
		{
			body = standbyList_;
		}

		// Null here means the pool is exhausted; forceAlloc relies on this to grow the pool.
		if( body.Count == 0 ){ return null; }
	
		// Takes from the end of the list, so removal does not shift elements and the pool works as
		// a stack.
		int topIndex = body.Count-1;
		LinkedListNode<T> top = body[ topIndex ];

		body.RemoveAt( topIndex );

		// The node itself moves into activeList_, so no new node is allocated.
		activeList_.AddLast( top );

		// Objects taken from the free list were deactivated by modifyStanby and stay inactive
		// unless isChangeActive is true; either way the object is then moved to the local origin.
		if( isChangeActive )
		{
			top.Value.gameObject.SetActive( true );
		}

		(top.Value).transform.localPosition = Vector3.zero;
		
		return top.Value;
	}



	//--------------------------------------------------------------------------
	/// @brief		ゲームオブジェクトの割り当て解除
	/// @param[in]	val			割り当てを解除するゲームオブジェクト
	/// @return		なし
	//--------------------------------------------------------------------------
	public void free(T val)
	{
		if( val == null ){ return; }

		// Linear search using the default equality of T. Objects that are not active in this pool,
		// including ones already freed, are ignored.
		var findNodeValue = activeList_.Find(val);
		if( findNodeValue == null )
		{
			return;
		}

		activeList_.Remove(findNodeValue);
		// The node is detached from activeList_ above, which lets it be stored in the standby
		// list.
		standbyList_.Add( findNodeValue );

		(findNodeValue.Value).transform.localPosition = invisiblePos_;

		// Trims standby back to standbyCapacity_ right after the return.
		modifyStanby();
	}

	public void freeAll()
	{
		// Copies the list first, because free removes nodes from activeList_ while the loop runs.
		var actives = activeList_.ToArray();
		foreach( var it in actives )
		{
			this.free(it);
		}
	}
	
	//--------------------------------------------------------------------------
	/// @brief		システズムの終了
	/// @return		なし
	//--------------------------------------------------------------------------
	public void clear()
	{
		// Exceptions raised while destroying are swallowed; the finally block still empties all
		// three collections.
		try
		{
			// オブジェクトの削除
			if( activeList_ != null )
			{
				foreach( T it in activeList_ ){
					if( it == null ){ continue; }
					var go = it.gameObject;
					if( go != null ) UnityEngine.Object.Destroy( go );
				}
			}
			
			if( standbyList_ != null )
			{
				for( int i=0; i<standbyList_.Count; ++i )
				{
					LinkedListNode<T> it = standbyList_[i];
					if( it == null ){ continue; }
					GameObject go = it.Value.gameObject;
					if( go != null ) UnityEngine.Object.Destroy( go );
				}
			}
			
			if( freeList_ != null )
			{
				for( int i=0; i<freeList_.Count; ++i )
				{
					LinkedListNode<T> it = freeList_[i];
					if( it == null ){ continue; }
					GameObject go = it.Value.gameObject;
					if( go != null ) UnityEngine.Object.Destroy( go );
				}
			}
		}
		catch
		{
		}
		finally
		{
			// メモリ解放
			if( freeList_ != null )
			{
				freeList_.Clear();
			}
			if( standbyList_ != null )
			{
				standbyList_.Clear();
			}

			if( activeList_ != null )
			{
				activeList_.Clear();
			}
		}
		
		// Destroying the root also removes any children left under it; root_ is then null until
		// the next setupCore.
		if( root_ != null && root_.gameObject != null )
		{
			UnityEngine.Object.Destroy( root_.gameObject );
			root_ = null;
		}
	
		capacity_			= 0;
		standbyCapacity_	= 0;
	}

	//--------------------------------------------------------------------------
	/// @brief		待機オブジェクトの数を調整
	/// @return		なし
	//--------------------------------------------------------------------------
	public void modifyStanby()
	{
		// Example: a cap of 3 with 5 standby entries moves the last 2 into the free list. A zero
		// or negative offset moves nothing.
		int standbyOffset = standbyList_.Count - standbyCapacity_;
		for( int i=0; i<standbyOffset; ++i )
		{
			int idx = standbyList_.Count - 1;
			LinkedListNode<T> it = standbyList_[idx];

			standbyList_.RemoveAt( idx );

			T obj = it.Value;
			// Free-list objects are kept inactive; alloc reactivates them only when asked.
			obj.gameObject.SetActive( false );

			freeList_.Add( it );
		}
	}
	
	//--------------------------------------------------------------------------
	/// @brief		デストラクタ
	/// @return		なし
	//--------------------------------------------------------------------------
	~GameObjPoolUGUI()
	{
	}
	

	private void setupCore(Transform parent)
	{
		// Calling setup again first destroys every object from the previous pool.
		clear();
		
		GameObject rootObject = new GameObject( "GameObjectPoolUGUI."+typeof(T).Name );
		root_ = rootObject.transform;
		
		root_.SetParent( parent, false );

		// When the parent is a RectTransform, the root gets a RectTransform stretched over the
		// parent: anchors 0 to 1 and sizeDelta zero. root_ is then pointed at that component.
		if( parent is RectTransform )
		{
			// サイズを親に合わせる rootのみで他は習慣付け(同じアタッチするとフレーム生成に影響されるのか整列化が狂う)
			RectTransform rect = rootObject.AddComponent<RectTransform>();
			rect.anchorMin = Vector2.zero;
			rect.anchorMax = Vector2.one;
			rect.sizeDelta = Vector2.zero;
			root_ = rect;
		}
	}
}

}// namespace Container
