using UnityEngine;

namespace BattleUI.KeyBind.Edit.ScrollHolder
{
	/// <summary>
	/// 詳細表示用コンポーネント
	/// </summary>
	public abstract class DetailCompenent : MonoBehaviourEx
	{
		/// <summary>
		/// The indent is set once in setup, before the first reset.
		/// </summary>
		protected float indent_;

		/// <summary>
		/// 再設定
		/// </summary>
		/// <param name="elem">属するセル</param>
		/// <param name="elemInfo">情報</param>
		public abstract void reset(Elem elem, ElemInfo elemInfo);

		/// <summary>
		/// 事前設定
		/// 生成直後の最初に1回のみ呼ばれます
		/// </summary>
		/// <param name="texClusterManager">テクスチャマネージャ</param>
		/// <param name="indent">インデント用の値</param>
		public virtual void setup(TexClusterForImage.ManagerRoot texClusterManager, float indent)
		{
			// Elem calls this on each new instance before reset.
			this.indent_ = indent;
		}

		/// <summary>
		/// セルサイズを取得
		/// </summary>
		/// <returns></returns>
		public virtual Vector2 elemSize()
		{
			// Elem copies this value into the cell size after reset, so subclasses must set their
			// size inside reset.
			return this.rectTransform.sizeDelta;
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="dt">経過時間</param>
		public virtual void update(float dt)
		{
			// no operations
		}

		/// <summary>
		/// コンポーネントのタッチ動作
		/// </summary>
		public virtual void onHoldingBegin()
		{
			// no operations
		}

		/// <summary>
		/// コンポーネントのドラッグ動作
		/// </summary>
		public virtual void onHolding(InputSystem.FingerInput.DraggedParam param)
		{
			// no operations
		}

		/// <summary>
		/// コンポーネントのリリース動作
		/// </summary>
		public virtual void onHoldingEnd()
		{
			// no operations
		}
	}
}
