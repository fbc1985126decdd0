using UnityEngine;


namespace BattleSnapMode
{
	/// <summary>
	/// Spinning mark shown while the picture is still being rendered, hidden while the user operates.
	/// </summary>
	public sealed class LoadingMark : MonoBehaviourEx
	{
		[SerializeField] private RectTransform	mark_;

		private const float DEG_PER_SEC = 360f;

		private bool	visible_;


		public void begin()
		{
			visible_ = false;
			mark_.localRotation = Quaternion.identity;
			mark_.gameObject.SetActive(false);
		}

		public void setVisible(bool visible)
		{
			visible_ = visible;
		}

		public void update(float dt, bool isOperating)
		{
			bool vis = visible_ && !isOperating;
			if( mark_.gameObject.activeSelf != vis ) {
				mark_.gameObject.SetActive(vis);
			}
			if( vis ) {
				mark_.localRotation *= Quaternion.Euler(0, 0, -DEG_PER_SEC * dt);
			}
		}
	}
}
