/*
 * Reuses popup elements. get pops a hidden one or instantiates the prefab under this transform,
 * shows it, resets it to the id and wraps it in a pack. release hides the element and pushes it
 * back, then clears Body so a second release does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Pages.Frame.QuestTop.COPView.DictioTree
{
	/// <summary>
	/// 辞書ポップアップ（TreeElem）の置き場. get で借りて（id の内容に reset して）、release で非表示にして返す.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/COPView/DictioTree/TreeElemPool")]
	public sealed class TreeElemPool : MonoBehaviourEx
	{
		public interface IElemPack
		{
			TreeElem Body { get; }
			void release();
		}

		private sealed class Pack : IElemPack
		{
			private readonly TreeElemPool pool_;
			public TreeElem Body { get; private set; }

			public Pack(TreeElemPool pool, TreeElem body)
			{
				pool_ = pool;
				Body = body;
			}

			public void release()
			{
				if (Body == null) return;
				Body.gameObject.SetActive(false);
				pool_.free_.Push(Body);
				Body = null;
			}
		}

		[SerializeField] private TreeElem prefab_ = null;

		private readonly Stack<TreeElem> free_ = new Stack<TreeElem>();

		public IElemPack get(uint id)
		{
			var elem = free_.Count > 0 ? free_.Pop() : Instantiate(prefab_, rectTransform, false);
			elem.gameObject.SetActive(true);
			elem.reset(id);
			return new Pack(this, elem);
		}
	}
}
