/*
 * Reads a row's parameters from a table loaded through reset, whose file name is tableName +
 * ".json". Texture and parameter columns come back as raw strings by direct cast, while the
 * numeric columns are converted to float with NumericalConvert.ToSingle. Every getter exists in a
 * string-key and a uint keyHash form that share column constants. A missing row yields
 * string.Empty or 0.0f, so a zero float cannot be told apart from an absent row.
 */
using UniRx;
using PMath;
using ParameterTable;
namespace MsgPackTable
{
	public class Scenario_PosteffectTableAccessorBase : MsgPackTableAccessorBase
	{
		public Scenario_PosteffectTableAccessorBase( string tableName, bool isResources=false )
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
		/// Returns the column's stored string unchanged. Any resolution of it into a texture is
		/// left to the caller.
		/// </summary>
		public string getPostExLUTTex( string key )
		{
			string ret_val = string.Empty;
			Map item = get(key);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x739f293b]);
			}
			return ret_val;
		}
		/// <summary>
		/// Converts the stored number to float. The result is 0.0f when the row is missing as well
		/// as when the stored value is zero.
		/// </summary>
		public float getBloomThreshold( string key )
		{
			float ret_val = 0.0f;
			Map item = get(key);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0x1a30f33a]);
			}
			return ret_val;
		}
		/// <summary>
		/// Uses the same float conversion and 0.0f default as getBloomThreshold, but reads its own
		/// column constant.
		/// </summary>
		public float getBloomIntensity( string key )
		{
			float ret_val = 0.0f;
			Map item = get(key);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0x18f8613e]);
			}
			return ret_val;
		}
		public float getBloomBlurSize( string key )
		{
			float ret_val = 0.0f;
			Map item = get(key);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0x8b8acb7a]);
			}
			return ret_val;
		}
		/// <summary>
		/// Reads its own column as a float. A missing row returns 0.0f.
		/// </summary>
		public float getVacaVignetting( string key )
		{
			float ret_val = 0.0f;
			Map item = get(key);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0x44108755]);
			}
			return ret_val;
		}
		/// <summary>
		/// Returns 0.0f both for a missing row and for a stored zero.
		/// </summary>
		public float getMotionBlurAmount( string key )
		{
			float ret_val = 0.0f;
			Map item = get(key);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0x6f578f56]);
			}
			return ret_val;
		}
		/// <summary>
		/// Returns the column as a single raw string. Any splitting or parsing of its contents
		/// happens outside this accessor.
		/// </summary>
		public string getDistortionParam( string key )
		{
			string ret_val = string.Empty;
			Map item = get(key);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0xa20a116b]);
			}
			return ret_val;
		}
		/// <summary>
		/// Like getDistortionParam, this hands back the unparsed string, or string.Empty when the
		/// row is missing.
		/// </summary>
		public string getFeedbackBlurParam( string key )
		{
			string ret_val = string.Empty;
			Map item = get(key);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0xab04931f]);
			}
			return ret_val;
		}
		/// <summary>
		/// The keyHash overloads below repeat each string-key getter with the same column
		/// constants.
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
		public string getPostExLUTTex( uint keyHash )
		{
			string ret_val = string.Empty;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0x739f293b]);
			}
			return ret_val;
		}
		public float getBloomThreshold( uint keyHash )
		{
			float ret_val = 0.0f;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0x1a30f33a]);
			}
			return ret_val;
		}
		public float getBloomIntensity( uint keyHash )
		{
			float ret_val = 0.0f;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0x18f8613e]);
			}
			return ret_val;
		}
		public float getBloomBlurSize( uint keyHash )
		{
			float ret_val = 0.0f;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0x8b8acb7a]);
			}
			return ret_val;
		}
		/// <summary>
		/// Has the same float conversion and 0.0f default as the string-key getVacaVignetting.
		/// </summary>
		public float getVacaVignetting( uint keyHash )
		{
			float ret_val = 0.0f;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0x44108755]);
			}
			return ret_val;
		}
		public float getMotionBlurAmount( uint keyHash )
		{
			float ret_val = 0.0f;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = NumericalConvert.ToSingle(item[(uint)0x6f578f56]);
			}
			return ret_val;
		}
		public string getDistortionParam( uint keyHash )
		{
			string ret_val = string.Empty;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0xa20a116b]);
			}
			return ret_val;
		}
		/// <summary>
		/// Ends the mirrored set. It casts the same column as the string-key getFeedbackBlurParam.
		/// </summary>
		public string getFeedbackBlurParam( uint keyHash )
		{
			string ret_val = string.Empty;
			Map item = get(keyHash);
			if( item != null )
			{
				ret_val = (string)(item[(uint)0xab04931f]);
			}
			return ret_val;
		}
	}
}
