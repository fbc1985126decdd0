using UnityEngine;

namespace Common.OptionWin
{
	/// <summary>
	/// オプションの一行の中身. Elem makes one from the prefab of its row type.
	/// </summary>
	public abstract class DetailCompenent : MonoBehaviourEx
	{
		protected float indent_;

		public abstract void reset(ScrollHolder.Elem elem, ScrollHolder.ElemInfo elemInfo);

		/// <summary>
		/// 生成直後に1回だけ呼ばれる.
		/// </summary>
		public virtual void setup(TexClusterForImage.ManagerRoot texClusterManager, float indent)
		{
			indent_ = indent;
		}

		public virtual Vector2 elemSize()
		{
			return rectTransform.sizeDelta;
		}

		/// <summary>
		/// 行がドラッグされた時: 押している表示を戻す.
		/// </summary>
		public void resetDrag()
		{
			onResetDrag();
		}

		protected virtual void onResetDrag()
		{
		}
	}
}
