/*
 * Spawns the blast prefab named blastName_ from AssetData under this object. It tags the blast's
 * BlastInfo with the combo, a new object id and the group id, and destroys each blast once
 * lifeTime_ has run down on Defense.DeltaTime.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Defense
{
	/// <summary>
	/// 爆風の管理: 置いた爆風は敵に当たり, 時間で消える.
	/// </summary>
	public class BlastWindManager : MonoBehaviour
	{
		[SerializeField]
		private string		blastName_ = "blast";

		[SerializeField]
		private float		lifeTime_ = 0.5f;

		private class Blast
		{
			public GameObject obj;
			public float time;
		}

		private List<Blast>	blasts_ = new List<Blast>();


		/// <summary>残っている爆風の数.</summary>
		public int BlastCount
		{
			get { return blasts_.Count; }
		}


		public void init()
		{
			clear();
		}


		public void clear()
		{
			foreach (var blast in blasts_)
			{
				if (null != blast.obj) GameObject.Destroy(blast.obj);
			}
			blasts_.Clear();
		}


		/// <summary>
		/// 爆風を置く. 同じ敵から出た爆風は一つのグループ.
		/// </summary>
		public void create(Vector3 pos, int combo, ObjectId groupId, BlastSequence.BlastDisp info)
		{
			var res = Defense.Instance.assetData.getResource<GameObject>(blastName_);
			if (null == res)
			{
				// With no prefab of that name, nothing is spawned or tracked.
				return;
			}
			var obj = (GameObject)GameObject.Instantiate(res);
			obj.SetActive(true);
			obj.transform.SetParent(transform);
			obj.transform.position = pos;
			if (null != info)
			{
				// Without info, the prefab's own scale is kept.
				obj.transform.localScale = Vector3.one * info.scale;
			}
			var bi = obj.GetComponent<BlastInfo>();
			if (null != bi)
			{
				bi.combo = combo;
				bi.objectId = GameManager.Instance.createObjectId();
				bi.groupId = groupId;
			}
			// Each blast counts down its own lifetime from the moment it is placed.
			blasts_.Add(new Blast { obj = obj, time = lifeTime_ });
		}


		private void Update()
		{
			// Walks backwards so that RemoveAt does not skip the next entry.
			for (int i = blasts_.Count - 1; i >= 0; --i)
			{
				var blast = blasts_[i];
				blast.time -= Defense.DeltaTime;
				// Blasts already destroyed elsewhere are dropped from the list as well.
				if (blast.time <= 0.0f || null == blast.obj)
				{
					if (null != blast.obj) GameObject.Destroy(blast.obj);
					blasts_.RemoveAt(i);
				}
			}
		}
	}
}
