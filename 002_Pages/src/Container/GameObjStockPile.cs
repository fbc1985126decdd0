/*
 * Keeps components in a stack for reuse. store deactivates an object and adds it to the free list,
 * alloc moves the most recently added free node into the active list, and free moves it back. The
 * same LinkedListNode travels between the two collections. Neither alloc nor free changes whether
 * the object is active, so activation after alloc is left to the caller.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Container{

//--------------------------------------------------
/// @brief GameObject activate ON/OFF 管理する積層クラス
//--------------------------------------------------
public class GameObjStockPile<T> where T : Component
{
	//----------------------------------------------------------------------
	/// @brief アクセス
	//----------------------------------------------------------------------
	/// 総容量
	public int Capacity { get; private set; }
	/// 使用数
	public int Count	{ get{ return activeList_.Count; } }

	///----------------------------------------------------------------------
	/// @brief 格納する
	/// @attention 後で取れるように、アクティブをFalseにする
	///----------------------------------------------------------------------
	public void store( T obj )
	{
		// Deactivated when stored; Capacity counts every stored object, whether or not it is
		// currently handed out.
		obj.gameObject.SetActive( false );
		freeList_.Add( new LinkedListNode<T>(obj) );

		++ Capacity;
	}
	
	//----------------------------------------------------------------------
	/// @brief		システムの終了
	/// @return		なし
	//----------------------------------------------------------------------
	public void clear()
	{
		try
		{
			// オブジェクトの削除
			foreach( T it in activeList_ ){
				if( it == null ){ continue; }
				var go = it.gameObject;
				// Both active and free objects are destroyed; errors are swallowed, and the lists
				// are emptied in the finally block.
				if( go != null ) GameObject.Destroy( go );
			}

			for( int i=0; i<freeList_.Count; ++i )
			{
				LinkedListNode<T> it = freeList_[i];
				if( it == null ){ continue; }
				var val = it.Value;
				if( val == null ){ continue; }
				var obj = val.gameObject;
				if( obj != null ) GameObject.Destroy( obj );
			}
		}
		catch
		{
		}
		finally
		{
			// メモリ解放
			if( activeList_ != null ) activeList_.Clear();
			if( freeList_ != null ) freeList_.Clear();
		}

		Capacity = 0;
	}
	
	//----------------------------------------------------------------------
	/// @brief 登録されているゲームオブジェクトの引き出し
	/// @return ゲームオブジェクト
	//----------------------------------------------------------------------
	public T alloc()
	{
		// Returns null when every stored object is handed out; the pool never grows by itself.
		if( freeList_.Count == 0 ){ return null; }
	
		int topIndex = freeList_.Count-1;
		LinkedListNode<T> top = freeList_[ topIndex ];

		freeList_.RemoveAt( topIndex );

		activeList_.AddLast( top );

		return top.Value;
	}

	//------------------------------------------------------------------
	/// @brief		ゲームオブジェクトの解放
	/// @param[in]	val		解放するゲームオブジェクト
	/// @return		なし
	//------------------------------------------------------------------
	public void free( T val )
	{
		if( val == null ){ return; }
		// Linear search; values not currently handed out by this pile are ignored.
		var node = activeList_.Find(val);
		if( node == null )
		{
			return;
		}
		activeList_.Remove(node);
		freeList_.Add(node);
	}

	//----------------------------------------------------------------------
	/// @brief フィールド
	//----------------------------------------------------------------------
	private LinkedList<T> activeList_	= new LinkedList<T>();
	private List<LinkedListNode<T>> freeList_	= new List<LinkedListNode<T>>();
}

}// namespace Container
