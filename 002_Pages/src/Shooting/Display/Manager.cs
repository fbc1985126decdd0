using UnityEngine;

namespace Shooting.Display
{
	/// <summary>
	/// The shooter's screen: a fixed source resolution, grown on one axis to fit the device's aspect.
	/// </summary>
	public class Manager : MonoBehaviourEx
	{
		[SerializeField]
		private Camera		mainCamera_;
		[SerializeField]
		private Vector2Int	tvResoSrc_ = new Vector2Int(240, 320);

		private Vector2Int	tvResoExpanded_;

		public Camera		MainCamera		{ get { return mainCamera_; } }
		public Vector2Int	TvResoSrc		{ get { return tvResoSrc_; } }
		public Vector2Int	TvResoExpanded	{ get { return tvResoExpanded_; } }

		public void setup()
		{
			update(0.0f);
		}

		public void update(float dt)
		{
			// A screen taller than the source adds rows; a wider one keeps the source rows.
			var rows = (Screen.width > 0) ? Mathf.CeilToInt((float)tvResoSrc_.x * Screen.height / Screen.width) : tvResoSrc_.y;
			tvResoExpanded_ = new Vector2Int(tvResoSrc_.x, System.Math.Max(tvResoSrc_.y, rows));
		}
	}
}
