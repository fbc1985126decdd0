using UnityEngine;

namespace Common.DetailWin
{
	/// <summary>
	/// One part of a detail window's list (a skill, a spec, a label, a gap): the row made for its info's
	/// type sets it up once, resets it with the info, takes its size and passes it the holding gestures.
	/// </summary>
	public abstract class DetailCompenent : MonoBehaviourEx
	{
		protected ScrollHolder.Elem parent_;

		public virtual void setup(TexClusterForImage.ManagerRoot texClusterManager, ScrollHolder.Elem parent)
		{
			parent_ = parent;
		}

		public virtual void reset(ScrollHolder.ElemInfo elemInfo)
		{
		}

		/// <summary>The row takes this size after reset, so a part that sizes itself does so in reset.</summary>
		public virtual Vector2 elemSize()
		{
			return rectTransform.sizeDelta;
		}

		public virtual void onHoldingBegin()
		{
		}

		public virtual void onHolding(InputSystem.FingerInput.DraggedParam param)
		{
		}

		public virtual void onHoldingEnd()
		{
		}
	}
}
