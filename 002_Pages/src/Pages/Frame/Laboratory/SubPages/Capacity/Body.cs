/*
 * Shows how many armaments the user holds against the allowed total. Handler instantiates the
 * display under a given parent and forwards refresh to it.
 */
using UnityEngine;

namespace Pages.Frame.Laboratory.SubPages.Capacity
{
	public class Body : MonoBehaviourEx
	{
		[SerializeField]
		private UI.NumericText.Root cur_;

		[SerializeField]
		private UI.NumericText.Root max_;

		public void refresh()
		{
			var us = UserStatus.Instance;
			this.cur_.setValue( (double)(us.equipmentList.Count + us.weaponList.Count) );
			this.max_.setValue( (double)us.MaxTotalArmamentAmount );

			// The count is weapons plus equipment. Only a count above the max turns both numbers
			// red: 101 of 100 is red, while exactly 100 of 100 stays white.
			if( (us.equipmentList.Count + us.weaponList.Count) > us.MaxTotalArmamentAmount )
			{
				this.cur_.color = Color.red;
				this.max_.color = Color.red;
			}
			else
			{
				this.cur_.color = Color.white;
				this.max_.color = Color.white;
			}
		}
	}

	[AddComponentMenu("Pages/Frame/Laboratory/SubPages/Capacity/Handler")]
	public class Handler : MonoBehaviourEx
	{
		[SerializeField]
		private Body prefab_;

		private Body body_;

		public void setup( RectTransform parent )
		{
			// Instantiates with worldPositionStays false so local layout is kept; refresh needs
			// this to have run first.
			this.body_ = Instantiate( this.prefab_ , parent , false );
		}

		public void refresh()
		{
			this.body_.refresh();
		}
	}
}
