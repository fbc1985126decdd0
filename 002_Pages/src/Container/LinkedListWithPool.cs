/*
 * Doubly linked list whose removed nodes are recycled. remove and clear push nodes onto a singly
 * linked free pool through their next field, and preAdd pops from that pool before allocating a
 * new Node. Every node keeps its owning list, which lets the static addBefore, addAfter and
 * remove, along with the node's own INode methods, update the owner's first, last and count.
 * isRemoved marks nodes sitting in the pool; because nodes are reused, a handle kept after removal
 * may later refer to a node holding a different value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PMath;

namespace Container{

public class LinkedListWithPool<T> : IEnumerable<T>
{
	/// <summary>
	/// firstNode_ and lastNode_ are both null exactly when the list is empty.
	/// </summary>
	private Node firstNode_;
	private Node lastNode_;
	/// <summary>
	/// Head of the recycled nodes, chained through next; prev is not maintained there.
	/// </summary>
	private Node freeNodePool_;
	private int count_;

	//--------------------------------------
	// アクセス
	//--------------------------------------
	public INode First	{ get{ return firstNode_; } }
	public INode Last	{ get{ return lastNode_; } }
	public int Count	{ get{ return count_; } }
	
	//------------------------------------------------------------
	/// @brief		リストをクリア
	/// @return		なし
	//------------------------------------------------------------
	public void clear()
	{
		// Returns early on an empty list, since the splice below dereferences lastNode_.
		if( count_ == 0 ){ return; }

		for( var it=firstNode_; it!=null; it=it.next )
		{
			it.isRemoved = true;
			it.value = default(T);
			-- count_;
		}

		if( count_ != 0 )
		{
			// The walk should have brought count_ to zero; otherwise Diagnostics.Error.stop is
			// called.
			Diagnostics.Error.stop();
		}

		// Splices the whole chain onto the front of the free pool in one step, because nodes are
		// still linked through next.
		lastNode_.next = freeNodePool_;
		freeNodePool_ = firstNode_;
		
		firstNode_ = lastNode_ = null;
	}

	//------------------------------------------------------------
	/// @brief		リストの先頭に追加
	/// @param[in]	value		リストに登録する変数
	/// @return		登録したノード
	//------------------------------------------------------------
	public INode addFirst(T value)
	{
		Node result	= preAdd( value );
		// preAdd has already counted the node and set its value; only the links are wired here.
		result.next	= firstNode_==null ? null : firstNode_;
		result.prev	= null;
		if( firstNode_ != null )
		{
			firstNode_.prev = result;
		}
		firstNode_	= result;
		
		if( lastNode_ == null )
		{
			lastNode_ = result;
		}

		return result;
	}
	
	//------------------------------------------------------------
	/// @brief		リストの後方に追加
	/// @param[in]	value		リストに登録する変数
	/// @return		登録したノード
	//------------------------------------------------------------
	public INode addLast(T value)
	{
		Node result	= preAdd( value );
		result.next	= null;
		result.prev	= lastNode_;

		if( lastNode_ != null )
		{
			lastNode_.next = result;
		}
		
		lastNode_	= result;
		
		if( firstNode_ == null )
		{
			firstNode_ = result;
		}
		return result;
	}

	//------------------------------------------------------------
	/// @brief		指定したノードの手前に追加
	/// @param[in]	nextNode	この直前に追加
	/// @param[in]	newValue	リストに登録する変数
	/// @return		この関数で生成したノード
	//------------------------------------------------------------
	public static INode addBefore(INode nextNode, T newValue)
	{
		// The node's own parent list is updated, so callers do not pass the list.
		Node node	= nextNode as Node;
		var parent	= node.Parent;
		if( node.isRemoved )
		{
			Diagnostics.Error.stop();
		}

		Node result	= parent.preAdd(newValue);
		result.next		= node;
		result.prev		= node.prev;
		node.prev		= result;

		// A new node before the head becomes the head; otherwise the previous node's next is
		// redirected to it.
		if( parent.firstNode_ == node )
		{
			parent.firstNode_ = result;
		}
		else
		{
			result.prev.next = result;
		}

		return result;
	}

	//------------------------------------------------------------
	/// @brief		指定したノードの後方に追加
	/// @param[in]	prevNode	この直後に追加
	/// @param[in]	newValue	リストに登録する変数
	/// @return		この関数で生成したノード
	//------------------------------------------------------------
	public static INode addAfter(INode prevNode, T newValue)
	{
		Node node	= prevNode as Node;
		var parent	= node.Parent;
		if( node.isRemoved )
		{
			Diagnostics.Error.stop();
		}

		Node result	= parent.preAdd(newValue);
		result.next		= node.next;
		result.prev		= node;
		node.next		= result;

		// A new node after the tail becomes the tail; otherwise the following node's prev is
		// pointed back at it.
		if( parent.lastNode_ == node )
		{
			parent.lastNode_ = result;
		}
		else
		{
			result.next.prev = result;
		}

		return result;
	}

	
	//------------------------------------------------------------
	/// @brief		指定した値のノードを検索
	/// @param[in]	value 検索する値
	/// @return		見つからない場合 null
	//------------------------------------------------------------
	public INode find(T value)
	{
		// Value types are compared through NumericalOperators<T> CompareTo, with 0 counted as a
		// match. Reference types match only the same instance, not Equals, and a null value
		// matches the first null entry.
		if( typeof(T).IsValueType )
		{
			for( var it=firstNode_; it!=null; it=it.next )
			{
				if( NumericalOperators<T>.Instance.CompareTo( it.value, value ) == 0 )
				{
					return it;
				}
			}
		}
		else
		{
			for( var it=firstNode_; it!=null; it=it.next )
			{
				if( (object)it.value == (object)value )
				{
					return it;
				}
			}
		}
		
		return null;
	}
	
	//------------------------------------------------------------
	/// @brief		指定した値のノードを逆順検索
	/// @param[in]	value 検索する値
	/// @return		見つからない場合 null
	//------------------------------------------------------------
	public INode findLast(T value)
	{
		if( typeof(T).IsValueType )
		{
			for( var it=lastNode_; it!=null; it=it.prev )
			{
				if( NumericalOperators<T>.Instance.CompareTo( it.value, value ) == 0 )
				{
					return it;
				}
			}
		}
		else
		{
			for( var it=lastNode_; it!=null; it=it.prev )
			{
				if( (object)it.value == (object)value )
				{
					return it;
				}
			}
		}

		return null;
	}

	//------------------------------------------------------------
	/// @brief		指定した値がリストに登録されているかを調べる
	/// @param[in]	value		検索する値
	/// @return		登録されている場合 trueを返す
	//------------------------------------------------------------
	public bool contains(T value)
	{
		return find( value ) != null;
	}

	//------------------------------------------------------------
	/// @brief		指定した値のノードをリストから除外(最初の一つ目のみ)
	/// @param[in]	value		削除する値
	/// @return		リストから除外できた場合にtrue
	//------------------------------------------------------------
	public bool remove(T value)
	{
		// Only the first match from the head is removed.
		INode find = this.find(value);
		if( find == null )
		{
			return false;
		}
		remove( find );
		return true;
	}

	//------------------------------------------------------------
	/// @brief		指定したノードをリストから除外
	/// @param[in]	node		削除するノード
	/// @return		なし
	//------------------------------------------------------------
	public static void remove(INode node)
	{
		Node it	= node as Node;
		var parent = it.Parent;
		// Removing an already removed node only warns and changes nothing, so count_ is not
		// decremented twice.
		if( it.isRemoved )
		{
			Diagnostics.Error.warn( "the node is already removed!!" );
			return;
		}

		// Unlinks from both neighbours, moving the head or tail when the node sits at an end.
		if( parent.firstNode_ == it ) parent.firstNode_ = it.next;
		else					 it.prev.next = it.next;

		if( parent.lastNode_ == it ) parent.lastNode_ = it.prev;
		else					it.next.prev = it.prev;

		-- parent.count_;

		it.isRemoved = true;
		it.value = default(T);

		// フリーのリストの先頭に入れる
		it.next = parent.freeNodePool_;
		parent.freeNodePool_ = it;
	}
	
	//------------------------------------------------------------
	/// @brief		イテレータ
	/// @return		イテレータ
	//------------------------------------------------------------
	public Enumerator GetEnumerator()
	{
		return new Enumerator(this);
	}

	
	// 先頭に入れる生成処理
	private Node preAdd(T value)
	{
		Node result;
		// Takes a recycled node when one exists and allocates a new one only when the pool is
		// empty; the caller sets next and prev.
		if( freeNodePool_ == null )
		{
			result = new Node(this);
		}
		else
		{
			result = freeNodePool_;
			freeNodePool_ = result.next;
		}

		++ count_;

		result.value = value;
		result.isRemoved = false;

		return result;
	}

	IEnumerator<T> IEnumerable<T>.GetEnumerator()
	{
		return GetEnumerator();
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	/// <summary>
	/// Struct enumerator, so foreach over the concrete type does not allocate.
	/// </summary>
	public struct Enumerator : IEnumerator<T>
	{
		private Node current_;
		private Node next_;
		private LinkedListWithPool<T> parent_;
		public Enumerator( LinkedListWithPool<T> parent )
		{
			current_= null;
			next_	= parent.firstNode_;
			parent_ = parent;
		}
		
		public T Current { get{ return current_.value; } }

		public bool MoveNext()
		{
			// next_ is saved before the current value is returned, so removing the current node
			// during iteration does not break the walk.
			current_ = next_;
			if( current_ == null )
			{
				return false;
			}

			next_ = next_.next;
			return true;
		}

		public void Reset()
		{
			current_ = null;
			next_	= parent_.firstNode_;
		}
		
		object System.Collections.IEnumerator.Current { get{ return this.Current; } }

		void IDisposable.Dispose()
		{
		}
	}


	public LinkedListWithPool()
	{
	}

	public LinkedListWithPool( IEnumerable<T> elemList )
	{
		foreach( var elem in elemList )
		{
			this.addLast( elem );
		}
	}

	public interface INode
	{
		T Value		{ get;set; }
		INode Next	{ get; }
		INode Prev	{ get; }
		
		LinkedListWithPool<T> Parent { get; }
		
		INode addAfterMe( T value );
		INode addBeforeMe( T value );
		void removeMe();
	}

	/// <summary>
	/// Nodes are never released back to the garbage collector by the list; they only move between
	/// the live chain and the free pool.
	/// </summary>
	private class Node : INode
	{
		public T value;
		public Node next;
		public Node prev;
		public bool isRemoved;

		private LinkedListWithPool<T> parent_;
		
		public LinkedListWithPool<T> Parent	{ get{ return parent_; } }

		public Node(LinkedListWithPool<T> parent)
		{
			this.parent_ = parent;
		}
		
		// NodeInterface 実装
		T INode.Value			{ get{ return this.value; } set{ this.value = value; } }
		INode INode.Next		{ get{ return this.next; } }
		INode INode.Prev		{ get{ return this.prev; } }
		INode INode.addAfterMe(T value)		{ return LinkedListWithPool<T>.addAfter(this, value); }
		INode INode.addBeforeMe(T value)	{ return LinkedListWithPool<T>.addBefore(this, value); }
		void INode.removeMe()	{ LinkedListWithPool<T>.remove(this);}
	}
}

}// namespace Container
