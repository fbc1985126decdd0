/*
 * Serializable string-to-struct map kept as two parallel arrays. OnEnable builds a key-to-index
 * dictionary, and both lookups go through it. A missing key or an unbuilt dictionary gives
 * default(T) instead of an error.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Container
{
	/// <summary>
	/// マップ情報を持つマップ型のAssetHolderを定義するクラス
	/// </summary>
	public abstract class AssetHolderMap<T> : ScriptableObject where T : struct
    {
		[SerializeField]
        protected string[] keys_ = null;

		[SerializeField]
        protected T[] values_ = null;

		protected Dictionary<string, int> cachedMap_ = null;

		public void OnEnable()
		{
			if (keys_ == null || values_ == null) return;
			if (cachedMap_ == null)
			{
				cachedMap_ = new Dictionary<string, int>(keys_.Length);
				for (int i = 0; i < keys_.Length; ++i)
				{
					// Dictionary.Add throws on duplicate keys, so keys_ must be unique. Index i of
					// keys_ pairs with index i of values_.
					cachedMap_.Add(keys_[i], i);
				}
			}
		}

        public T this[string key]
		{
			get
			{
				// The dictionary stays null when either array was null at OnEnable. Every lookup
				// then returns default(T).
				if (cachedMap_ == null) return default(T);

				int index = 0;
				if (false == cachedMap_.TryGetValue(key, out index)) return default(T);
				
				return values_[index];
			}
		}

        public bool tryGetValue(string key, out T ret)
		{
            ret = default(T);
			if (cachedMap_ == null) return false;

			int index = 0;
			if (false == cachedMap_.TryGetValue(key, out index)) return false;
			
            ret = values_[index];
			return true;
        }
    }
}
