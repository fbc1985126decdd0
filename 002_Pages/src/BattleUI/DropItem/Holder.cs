/*
 * Keeps one section of the drop list as a grid. push instantiates an Elem under the element root,
 * places it by index in row-major order and grows the section height. removeAll releases and
 * destroys every element, then shrinks the section back to the header. setup should run before
 * push, because each new Elem receives the stored texture manager.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BattleUI.DropItem
{
	/// <summary>
	/// ドロップアイテム一覧の一区分。要素を列数ごとに折り返して並べ、高さを中身に合わせる
	/// </summary>
	public class Holder : MonoBehaviourEx
	{
		public class ElemInfo
		{
			public readonly uint catId;
			public readonly int amount;
			public readonly int tresureType;

			public ElemInfo( uint catId, int amount, int tresureType )
			{
				this.catId = catId;
				this.amount = amount;
				this.tresureType = tresureType;
			}

			/// <summary>
			/// 宝箱（種類 0 以外）は中身を伏せる
			/// </summary>
			public bool IsMask { get { return tresureType != 0; } }
		}

		[SerializeField]
		Elem elemPrefab_ = null;

		[SerializeField]
		RectTransform elemRoot_ = null;

		[SerializeField]
		Vector2 cellSize_ = new Vector2( 120f, 140f );

		[SerializeField]
		int columns_ = 5;

		[SerializeField]
		float headerHeight_ = 40f;

		readonly List<Elem> elems_ = new List<Elem>();

		TexClusterForImage.ManagerRoot texMngr_ = null;

		public int Count { get { return elems_.Count; } }

		public void setup( TexClusterForImage.ManagerRoot texMngr )
		{
			texMngr_ = texMngr;
		}

		public void removeAll()
		{
			foreach ( var elem in elems_ ) {
				elem.release();
				Destroy( elem.gameObject );
			}
			elems_.Clear();
			resize();
		}

		public void push( ElemInfo info )
		{
			var elem = Instantiate( elemPrefab_, elemRoot_, false );
			int idx = elems_.Count;
			// Position comes from the index before the add. With 5 columns and 120x140 cells,
			// index 7 sits at column 2, row 1, i.e. (240, -140); rows grow downward, hence the
			// negative y.
			elem.rectTransform.anchoredPosition = new Vector2( ( idx % columns_ ) * cellSize_.x, -( idx / columns_ ) * cellSize_.y );
			elem.set( texMngr_, info );
			elems_.Add( elem );
			resize();
		}

		void resize()
		{
			// Ceiling division of count by columns. 0 items give 0 rows (header only, 40); 6 items
			// with 5 columns give 2 rows, height 40 + 280 = 320.
			int rows = ( elems_.Count + columns_ - 1 ) / columns_;
			rectTransform.sizeDelta = new Vector2( rectTransform.sizeDelta.x, headerHeight_ + rows * cellSize_.y );
		}
	}
}
