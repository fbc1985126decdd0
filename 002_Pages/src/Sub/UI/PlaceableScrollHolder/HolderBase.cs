/*
 * Base for lists whose rows can be held. It owns the HoldingMode that every row reads and halts
 * each created row when that mode changes. It also hooks each row's placing callback to
 * onPlacingBegin, which halts the holder's control.
 */
using UnityEngine;


namespace Sub.UI.PlaceableScrollHolder
{
	/***********************************************************/
	public enum HoldingModeType
	{
		NoChange,
		Select,
		Slide,
	}




	public abstract class HolderBase<ElemInfo> : FastScrollHolder.HolderBaseT<ElemInfo> where ElemInfo : ElemInfoBase
	{

		/***********************************************************/
		protected HolderBase()
		{
		}






		/// <summary>
		/// Starts as NoChange, the enum's default value.
		/// </summary>
		public HoldingModeType HoldingMode { get; private set; }
		/// <summary>
		/// Drag distance that a Slide hold must exceed before placing begins.
		/// </summary>
		public virtual float ElemHeight { get { return 100; } }

		public void setHoldingMode(HoldingModeType mode)
		{
			if(HoldingMode == mode) { return; }

			HoldingMode = mode;

			// Walks the linked list of item slots, skipping slots that have no created element
			// object.
			for(var elemData=this.elemDatasFirst_; elemData!=null; elemData=elemData.NextElem) {
				if(elemData.GameObject==null) { continue; }
				((ElementBase<ElemInfo>)elemData.GameObject).halt();
			}
		}




		protected override float ScrollOverLimitMargin { get { return 100; } }






		protected override void elementFirstInitializerBody(FastScrollHolder.ElementBase<ElemInfo> elem)
		{
			base.elementFirstInitializerBody(elem);

			var elem_ = (ElementBase<ElemInfo>)elem;
			elem_.setOnBeginPlacingCore(this.onPlacingBegin);
		}




		protected virtual void onPlacingBegin(MonoBehaviourEx obj, ElemInfo elemInfo)
		{
			this.haltControl();
		}


		protected override void onHoldingBegin(InnerElemData elemData)
		{
			base.onHoldingBegin(elemData);
		}




		protected override void onHoldingEnd(InnerElemData elemData)
		{
			base.onHoldingEnd(elemData);
		}
	}


}
