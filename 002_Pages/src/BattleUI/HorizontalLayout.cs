/*
 * Lays out the active children of this RectTransform in one row at a fixed step, setting each
 * active child's anchoredPosition along x. LateUpdate and child-list changes both rebuild a
 * bitmask of which children are active. Repositioning runs only when that mask differs from the
 * previous one, so toggling any child's active state reflows the row.
 */
namespace BattleUI
{
	using UnityEngine;

	/// <summary>
	/// 水平並び配置.
	/// </summary>
	[ExecuteInEditMode]
	public class HorizontalLayout : MonoBehaviourEx
	{
		/// <summary>
		/// 開始状態.
		/// </summary>
		private enum StartType
		{
			LeftToRight,		// 左から開始
			RightToLeft,		// 右から開始
			LeftToRightCenter,	// 左から開始（中央合わせ）
		}

		[SerializeField]
		private StartType startType_	= StartType.LeftToRight;

		private int		flags_	= 0;

		[SerializeField]
		private float	fixWidth_	= 100.0f;


		#region Unity events

		/// <summary>
		/// LateUpdate.
		/// </summary>
		void LateUpdate()
		{
			if( updateFlags() )
			{
				reposition();
			}
		}

		/// <summary>
		/// Hierarchy が変化した.
		/// </summary>
		void OnTransformChildrenChanged()
		{
			if( updateFlags() )
			{
				reposition();
			}
		}

		#endregion	// Unity events

		/// <summary>
		/// Activeフラグを見る.
		/// </summary>
		private bool updateFlags()
		{
			int			lastFlags	= flags_;
			flags_	= 0;

			for( int index =0; index < rectTransform.childCount; index ++ )
			{
				Transform	trans	= rectTransform.GetChild( index );
				if( trans.gameObject.activeSelf )
				{
					// Bit n stands for child n, so activating a different child with the same
					// count still changes the mask.
					flags_	|= 1 << index;
				}
			}

			return ( flags_ != lastFlags );
		}

		/// <summary>
		/// 位置を調整する.
		/// </summary>
		private void reposition()
		{
			// RightToLeft uses a negative step; the other modes step rightward from the anchor.
			float	addWidth	= ( startType_ == StartType.RightToLeft ) ? -fixWidth_ : fixWidth_;
			float	anchor		= 0.0f;

			if( startType_ == StartType.LeftToRightCenter )
			{
				// Centering starts at minus half the span: 3 active children at width 100 give
				// anchor -100, placing them at -100, 0 and 100.
				anchor	= -( addWidth * ( getActiveCount() - 1 ) ) / 2.0f;
			}

			foreach( RectTransform child in rectTransform )
			{
				if( child.gameObject.activeSelf )
				{
					child.anchoredPosition = new Vector2( anchor, 0.0f );
					anchor	+= addWidth;
				}
			}
		}

		/// <summary>
		/// 表示項目数を取得する.
		/// </summary>
		private int getActiveCount()
		{
			int	count	= 0;
			for( int index =0; index < rectTransform.childCount; index ++ )
			{
				Transform	trans	= rectTransform.GetChild( index );
				if( trans.gameObject.activeSelf )
				{
					count	++;
				}
			}

			return count;
		}
	}
}
