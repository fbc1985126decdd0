/*
 * Base for the window's chunks: setup stores the owning Body, and OnDestroy clears that reference.
 */
using UnityEngine;

namespace Common.SortFilterWin
{
	/// <summary>
	/// フィルターウィンドウのコンポーネント。
	/// </summary>
	public abstract class ChunkBase : MonoBehaviourEx
	{
		protected Body	parent_;

		protected void setup(Body parent)
		{
			this.parent_ = parent;
		}

		private void OnDestroy()
		{
			this.parent_ = null;
		}
	}
}
