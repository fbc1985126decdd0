/*
 * Spawns a named effect from the game's asset data under this object, placed and rotated as asked,
 * and destroys it after lifeTime_ seconds. It reads Defense.Instance, so it works only while that
 * is set.
 */
using UnityEngine;

namespace Defense
{
	/// <summary>
	/// 名前のエフェクトを置き, 時間で消す.
	/// </summary>
	public class EffectManager : MonoBehaviour
	{
		[SerializeField]
		private float	lifeTime_ = 1.0f;


		public GameObject createEffect(string name, Vector3 pos, Vector3 euler)
		{
			var res = Defense.Instance.assetData.getResource<GameObject>(name);
			if (null == res)
			{
				return null;
			}
			var effect = (GameObject)GameObject.Instantiate(res);
			effect.SetActive(true);
			effect.transform.SetParent(transform);
			effect.transform.position = pos;
			effect.transform.eulerAngles = euler;
			GameObject.Destroy(effect, lifeTime_);
			return effect;
		}
	}
}
