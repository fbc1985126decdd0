/*
 * Manages the defense game's turrets and cities. init clears fired shots, sets up each Gunner with
 * its own object and revives every city. The other methods count survivors and find the nearest
 * turret that can still fire.
 */
using UnityEngine;

namespace Defense
{
	/// <summary>
	/// 砲台と都市の管理と, 撃った弾の後始末.
	/// </summary>
	public class BulletManager : MonoBehaviour
	{
		[SerializeField]
		private Gunner[]	gunners_ = new Gunner[0];

		[SerializeField]
		private City[]		cities_ = new City[0];

		// 撃った弾の親.
		[SerializeField]
		private Transform	shotRoot_;


		/// <summary>
		/// 初期化: 砲台と都市を全て立て直す.
		/// </summary>
		public void init()
		{
			clear();
			foreach (var gunner in gunners_)
			{
				gunner.setup(gunner.gameObject);
			}
			// Only cities are revived here; turrets are reset through their setup call.
			AllCityReborn();
		}


		/// <summary>
		/// 撃った弾を全て消す.
		/// </summary>
		public void clear()
		{
			if (null == shotRoot_)
			{
				return;
			}
			// Unity destroys objects at the end of the frame, so the child list stays intact
			// during this loop.
			foreach (Transform child in shotRoot_)
			{
				GameObject.Destroy(child.gameObject);
			}
		}


		/// <summary>壊れていない砲台の数.</summary>
		public int getGunnerCount()
		{
			int count = 0;
			foreach (var gunner in gunners_)
			{
				if (!gunner.isBreak) ++count;
			}
			return count;
		}


		/// <summary>残っている都市の数.</summary>
		public int geCitiesCount()
		{
			int count = 0;
			foreach (var city in cities_)
			{
				if (!city.isBreak) ++count;
			}
			return count;
		}


		/// <summary>
		/// 位置に一番近い, 撃てる砲台. 無ければ null.
		/// </summary>
		public Gunner getNearGunner(Vector3 pos)
		{
			Gunner near = null;
			float nearDist = float.MaxValue;
			foreach (var gunner in gunners_)
			{
				// Broken turrets and turrets with no ammo are skipped.
				if (gunner.isBreak || 0 == gunner.getAmmoCount()) continue;

				// Squared distance keeps the same order without a square root.
				float dist = (gunner.transform.position - pos).sqrMagnitude;
				if (dist < nearDist)
				{
					near = gunner;
					nearDist = dist;
				}
			}
			// null when every turret is broken or out of ammo, or when there are none.
			return near;
		}


		public void AllGunnerReborn()
		{
			foreach (var gunner in gunners_)
			{
				gunner.Reborn();
			}
		}


		public void AllCityReborn()
		{
			foreach (var city in cities_)
			{
				city.Reborn();
			}
		}
	}
}
