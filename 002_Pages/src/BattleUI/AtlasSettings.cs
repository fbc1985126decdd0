/*
 * Maps names to sprites by the StrId hash of each name. get builds the lookup from the serialized
 * list on first use if setup has not been called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BattleUI
{
	/// <summary>
	/// アイコン名とスプライトの対応表。名前の StrId ハッシュで引く
	/// </summary>
	public class AtlasSettings : MonoBehaviourEx
	{
		[Serializable]
		public class Data
		{
			public string name;
			public Sprite sprite;
		}

		[SerializeField]
		Data[] datas_ = new Data[0];

		Dictionary<uint, Data> table_ = null;

		public void setup()
		{
			table_ = new Dictionary<uint, Data>();
			foreach ( var data in datas_ ) {
				// A later entry whose name gives the same hash replaces the earlier one.
				table_[StrId.cnv( data.name )] = data;
			}
		}

		public bool get( uint hash, out Data data )
		{
			if ( table_ == null ) {
				setup();
			}
			return table_.TryGetValue( hash, out data );
		}
	}
}
