using System.Collections.Generic;
using UnityEngine;

namespace Scenario.MiniGame.TapAction.DOA
{
	/// <summary>
	/// 操作ゲージ結果: the timing of a tap by the borders the script sets (key hash -> range of the
	/// distance from the target); the key found is the grade the character moves with.
	/// </summary>
	public class GaugeResult : MonoBehaviourEx
	{
		private List<KeyValuePair<uint, Vector2>> borders_ = new List<KeyValuePair<uint, Vector2>>();

		public void setup()
		{
			borders_.Clear();
			vis( false );
		}

		public void addBorder( uint key, Vector2 range )
		{
			borders_.Add( new KeyValuePair<uint, Vector2>( key, range ) );
		}

		/// <summary>
		/// The first border whose range holds valueRange, 0 when none does; damage is not graded.
		/// </summary>
		public uint play( float damage, float valueRange )
		{
			foreach( var border in borders_ )
			{
				if( border.Value.x <= valueRange && valueRange <= border.Value.y )
				{
					return border.Key;
				}
			}
			return 0;
		}

		public void vis( bool v )
		{
			gameObject.SetActive( v );
		}
	}
}
