/*
 * AssetHolderNodes is a string-to-Vector3 map built on AssetHolderMap. AssetHolderSprite indexes
 * its serialized sprites by the CRC32 of each sprite's name, and string lookups hash the key the
 * same way before searching.
 */
using System.Collections.Generic;
using UnityEngine;
using PMath;

namespace Container
{
	/// <summary>
	/// ノードAssetを保持するクラス
	/// </summary>
	public sealed class AssetHolderNodes : AssetHolderMap<Vector3>
    {
    }

	/// <summary>
	/// Spriteを保持するクラス
	/// </summary>
	public sealed class AssetHolderSprite : ScriptableObject
    {
		[SerializeField]
		UnityEngine.Sprite[] sprites_ = null;

		Dictionary<uint, UnityEngine.Sprite> cachedMap_ = null;

		public void OnEnable()
		{
			if (sprites_ == null) return;
			if (cachedMap_ == null)
			{
				cachedMap_ = new Dictionary<uint, UnityEngine.Sprite>(sprites_.Length);
				for (int i = 0; i < sprites_.Length; ++i)
				{
					// Two sprites with the same name hash to the same key, and Add throws.
					cachedMap_.Add(CRC32.compute(sprites_[i].name, uint.MaxValue), sprites_[i]);
				}
			}
		}

		public UnityEngine.Sprite this[string key]
		{
			get
			{
				return this[CRC32.compute(key, uint.MaxValue)];
			}
		}

		public UnityEngine.Sprite this[uint key]
		{
			get
			{
				// Unlike AssetHolderMap, a missing key throws KeyNotFoundException here, so call
				// contain first. If the array was null at OnEnable, the map is also null.
				return cachedMap_[key];
			}
		}

		public bool contain(string key)
        {
            return contain(CRC32.compute(key, uint.MaxValue));
        }

        public bool contain(uint key)
		{
			return cachedMap_.ContainsKey(key);
        }
    }
}
