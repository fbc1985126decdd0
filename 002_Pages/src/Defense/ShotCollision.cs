using UnityEngine;

namespace Defense
{
	/// <summary>
	/// ・ショット当たり判定
	/// </summary>
	public class ShotCollision : MonoBehaviour
	{
		/// <summary>
		/// ショットデータ
		/// </summary>
		[SerializeField]
		private Shot shot_;

		/// <summary>
		/// Use this for initialization
		/// </summary>
		void Start ()
		{
			if (null == shot_)
			{
				// Falls back to the parent's Shot, so this collider must sit on a direct child of
				// the shot.
				shot_ = transform.parent.GetComponent<Shot>();
			}
		}

		void OnCollisionEnter(Collision collision)
		{
			if (null != shot_)
			{
				shot_.onHit(collision);
			}
		}
	}
}
