/*
 * Reads rows of a table loaded by reset from tableName + ".json", returning names as strings,
 * numbers as float or byte, and one column as an IArray<float> view. Rows are fetched by string
 * key or by uint keyHash through the inherited get. Scalar getters fall back to string.Empty, 0.0f
 * or 0 when no row exists, but both getRegistAry overloads return null in that case. The scalar
 * overloads share uint column constants. The two getRegistAry overloads index the row differently:
 * the string-key form uses the literal "registAry" and the keyHash form uses a uint constant.
 */
using System;
using UniRx;
using PMath;
using ParameterTable;
namespace MsgPackTable
{
	public class ShieldparameterTableAccessorBase : MsgPackTableAccessorBase
	{
		public ShieldparameterTableAccessorBase( string tableName, bool isResources=false )
		{
			reset( tableName + ".json", tableName, isResources );
		}
		public string getId( string key )
		{
			string ret_val = string.Empty;
			Map item = get(key);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0xbf396750]);
			}
			return ret_val;
		}
		/// <summary>
		/// Casts the column to string. A missing row gives string.Empty, and a stored null is
		/// passed through as null.
		/// </summary>
		public string getPrefabName( string key )
		{
			string ret_val = string.Empty;
			Map item = get(key);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x44f4274b]);
			}
			return ret_val;
		}
		public string getEnterEffName( string key )
		{
			string ret_val = string.Empty;
			Map item = get(key);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0xcf1c2dfd]);
			}
			return ret_val;
		}
		public string getExitEffName( string key )
		{
			string ret_val = string.Empty;
			Map item = get(key);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x76f9dc3f]);
			}
			return ret_val;
		}
		/// <summary>
		/// Converts the stored number to float, even though the column's name might suggest a flag.
		/// A missing row gives 0.0f.
		/// </summary>
		public float getInvincible( string key )
		{
			float ret_val = 0.0f;
			Map item = get(key);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0x3b49f9d7]);
			}
			return ret_val;
		}
		/// <summary>
		/// Uses the same float conversion as getInvincible. The stored value is returned as is,
		/// with no clamping to a range.
		/// </summary>
		public float getDamageCutRatio( string key )
		{
			float ret_val = 0.0f;
			Map item = get(key);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0xe7b590e1]);
			}
			return ret_val;
		}
		public float getDamageAbsorbRatio( string key )
		{
			float ret_val = 0.0f;
			Map item = get(key);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0xf5c15394]);
			}
			return ret_val;
		}
		public float getHp( string key )
		{
			float ret_val = 0.0f;
			Map item = get(key);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0xbcf8826c]);
			}
			return ret_val;
		}
		public float getDefence( string key )
		{
			float ret_val = 0.0f;
			Map item = get(key);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0x9167e724]);
			}
			return ret_val;
		}
		/// <summary>
		/// Narrows the stored number to a byte through NumericalConvert. A missing row yields 0,
		/// which is indistinguishable from a stored zero.
		/// </summary>
		public byte getAttribute( string key )
		{
			byte ret_val = 0;
			Map item = get(key);
			if( item != null )
			{
				ret_val = NumericalConvert.ToByte(item[(uint)0xfa7aeffb]);
			}
			return ret_val;
		}
		/// <summary>
		/// Unlike the scalar getters, this returns null when no row is found, so callers must check
		/// before using the result.
		/// </summary>
		public IArray<float> getRegistAry(string key)
		{
			IArray<float> ret_val = null;
			Map item = get(key);
			if( item != null )
			{
				// Indexes the row with the string "registAry" boxed as object, not with a uint
				// column constant. The cast throws if the stored value is not a
				// ParameterTable.Array.
				ParameterTable.Array array = (ParameterTable.Array)(item[(object)"registAry"]);
				// Wraps the row's array in MsgPackArray<float> so callers read it through the
				// IArray<float> interface.
				ret_val = new MsgPackArray<float>( array );
			}
			return ret_val;
		}
		/// <summary>
		/// The keyHash overloads repeat the string-key getters with the same uint column constants,
		/// except for getRegistAry.
		/// </summary>
		public string getId( uint keyHash )
		{
			string ret_val = string.Empty;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0xbf396750]);
			}
			return ret_val;
		}
		public string getPrefabName( uint keyHash )
		{
			string ret_val = string.Empty;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x44f4274b]);
			}
			return ret_val;
		}
		public string getEnterEffName( uint keyHash )
		{
			string ret_val = string.Empty;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0xcf1c2dfd]);
			}
			return ret_val;
		}
		public string getExitEffName( uint keyHash )
		{
			string ret_val = string.Empty;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x76f9dc3f]);
			}
			return ret_val;
		}
		public float getInvincible( uint keyHash )
		{
			float ret_val = 0.0f;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0x3b49f9d7]);
			}
			return ret_val;
		}
		public float getDamageCutRatio( uint keyHash )
		{
			float ret_val = 0.0f;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0xe7b590e1]);
			}
			return ret_val;
		}
		public float getDamageAbsorbRatio( uint keyHash )
		{
			float ret_val = 0.0f;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0xf5c15394]);
			}
			return ret_val;
		}
		public float getHp( uint keyHash )
		{
			float ret_val = 0.0f;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0xbcf8826c]);
			}
			return ret_val;
		}
		public float getDefence( uint keyHash )
		{
			float ret_val = 0.0f;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0x9167e724]);
			}
			return ret_val;
		}
		/// <summary>
		/// Has the same byte conversion and 0 default as the string-key getAttribute.
		/// </summary>
		public byte getAttribute( uint keyHash )
		{
			byte ret_val = 0;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = NumericalConvert.ToByte(item[(uint)0xfa7aeffb]);
			}
			return ret_val;
		}
		/// <summary>
		/// Like the string-key form, this returns null for a missing row, and otherwise wraps the
		/// row's array in MsgPackArray&lt;float&gt;.
		/// </summary>
		public IArray<float> getRegistAry(uint keyHash)
		{
			IArray<float> ret_val = null;
			Map item = get(keyHash);
			if( item != null )
			{
				// Reads the array by a uint constant, where the string-key overload indexes by the
				// literal "registAry".
				ParameterTable.Array array = (ParameterTable.Array)(item[(uint)0xde1ae514]);
				ret_val = new MsgPackArray<float>( array );
			}
			return ret_val;
		}
	}
}
