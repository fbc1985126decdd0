using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// One wave of a TimelineArea: its id, the time it starts and the enemies it sends, written out as JSON or PHP.
/// </summary>
public class TimelineWave : MonoBehaviour
{
	[SerializeField] int id_;
	[SerializeField] float time_;
	[SerializeField] string[] enemies_ = new string[0];

	public Dictionary<string,object> ToJson()
	{
		var dic = new Dictionary<string,object>();
		dic[ "id" ] = id_;
		dic[ "time" ] = time_;
		dic[ "enemies" ] = enemies_.ToList();
		return dic;
	}

	public string ToPHP()
	{
		var enemies = string.Join( ", ", enemies_.Select( e => "'" + e + "'" ).ToArray() );
		return string.Format( CultureInfo.InvariantCulture, "\t'{0}' => array( 'id' => {0}, 'time' => {1}, 'enemies' => array( {2} ) ),\n", id_, time_, enemies );
	}

	/// <summary>
	/// The id's key hash (CRC32, seed uint.MaxValue, as the tables hash their keys) mapped to the id.
	/// </summary>
	public string ToPHPHash()
	{
		return string.Format( "\t{0} => '{1}',\n", PMath.CRC32.compute( id_.ToString(), uint.MaxValue ), id_ );
	}
}
