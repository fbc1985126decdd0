/*
 * Asset holding the defense minigame's music and sound names, its named resources and its tuning
 * values. getResource finds a resource by a linear scan of the array.
 */
using System;
using UnityEngine;

namespace Defense
{
	/// <summary>
	/// 防衛ミニゲームの素材と調整値.
	/// </summary>
	[CreateAssetMenu(menuName = "Defense/AssetData")]
	public class AssetData : ScriptableObject
	{
		[Serializable]
		public class BgmInfo
		{
			public string titleBgm;
			public string mainBgm;
			public string gameoverBgm;
		}

		[Serializable]
		public class SeList
		{
			public string waveClear;
			public string playerShot;
			public string missileAppear;
			public string hitShot;
			public string blast;
		}

		public BgmInfo bgmInfo = new BgmInfo();
		public SeList seList = new SeList();

		// 名前で引く素材 (敵, 弾, 爆風, 表示).
		public UnityEngine.Object[] resources = new UnityEngine.Object[0];

		public Vector2 enemyScreenRectMargin;
		public float enemyDamageTime = 0.1f;
		public Color enemyDamageColor = Color.red;
		public float enemyDamageColorRatio = 0.5f;
		public float spawnUfoMinY;
		public float spawnUfoMaxY;

		/// <summary>
		/// 名前の素材を取得. 無ければ null.
		/// </summary>
		public T getResource<T>(string name) where T : UnityEngine.Object
		{
			foreach (var res in resources)
			{
				// The first object with the name decides: if it is not a T, the result is null
				// even when a later object of that name would be one. Null entries are skipped.
				if (null != res && res.name == name)
				{
					return res as T;
				}
			}
			return null;
		}
	}
}
