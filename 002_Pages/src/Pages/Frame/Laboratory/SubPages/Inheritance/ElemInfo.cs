/*
 * Extends an armament list entry with inheritance selection state: whether it is picked, and
 * whether it was picked as base or material. It starts unselected, with the favourite and
 * equipment flags copied from the wrapped entry. isEqual decides whether two entries refer to the
 * same item.
 */
using UnityEngine;

namespace Pages.Frame.Laboratory.SubPages.Inheritance
{
	public class ElemInfo : ArmamentTop.SubPages.ArmamentList.Holder.ElemInfo
	{
		private Main.SelectMode selectMode_;
		private bool isSelected_;

		public ElemInfo( ArmamentTop.SubPages.ArmamentList.Holder.ElemInfo info ) : base( info )
		{
			this.isSelected_ = false;
			this.isSelected = false;

			this.IsFav = info.IsFav;
			this.IsEquipment = info.IsEquipment;
		}

		public Main.SelectMode SelectMode { get { return this.selectMode_ ;} }

		public bool IsSelected { get { return this.isSelected_;} }
		
		public void setSelect( Main.SelectMode mode )
		{
			this.isSelected_ = true;
			this.selectMode_ = mode;
		}
		
		/// <summary>
		/// Only the flag is cleared; SelectMode keeps its last value, which ElemAttachment reads
		/// only while the entry is selected.
		/// </summary>
		public void unSelect()
		{
			this.isSelected_ = false;
		}

		/// <summary>
		/// Categories must match first. Then entries without data compare id and UniId, weapon
		/// entries compare the weapon UniqueId, equipment entries compare the equipment UniqueId,
		/// and anything else counts as unequal.
		/// </summary>
		public bool isEqual( ElemInfo info )
		{
			//1番目のチェック(装備品カテゴリであるかどうか)
			if( this.category != info.category ) return false;

			//２番目、３番目のチェック（各データ別の固有値が等しいかどうか）
			if( this.data == null )
			{
				if( this.id == info.id && this.UniId == info.UniId ) return true;
			}
			else if( this.wepData != null )
			{
				if( this.wepData.UniqueId == info.wepData.UniqueId ) return true;
			}
			else if( this.equipData != null )
			{
				if( this.equipData.UniqueId == info.equipData.UniqueId ) return true;
			}

			return false;
		}
	}
}
