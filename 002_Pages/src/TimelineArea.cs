/*
 * Holds a timeline area's scroll speed, player and camera transforms and its child TimelineWave
 * components. It serializes them either to nested dictionaries keyed by wave id or to PHP source
 * text. In the editor it draws gizmos for the player and camera.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TimelineAreaData
{
	public Dictionary<string,object> waveDatas = new Dictionary<string,object>();
}

public class TimelineArea : MonoBehaviour
{
	[SerializeField] float scrlSpeed_;
	[SerializeField] Transform player_;
	[SerializeField] Transform camera_;
	[SerializeField] string description_;

	TimelineWave[] waves_;

	[System.NonSerialized] public float time;
	[System.NonSerialized] public float startTime;
	[System.NonSerialized] public List<TimelineWave> selectedWaves = new List<TimelineWave>();

	public float scrlSpeed { get { return scrlSpeed_; } }
	public Transform player { get { return player_; } }
	public Transform camera { get { return camera_; } }
	public string description { get { return description_; } }
	/// <summary>
	/// Re-queries the child waves on every access, so each loop below scans the hierarchy.
	/// </summary>
	public TimelineWave[] waves{ get{ return waves_ = GetComponentsInChildren<TimelineWave>(); } }

	public Dictionary<string,object> ToJson()
	{
		var dic_root = new Dictionary<string,object>();
		var dic_child = new Dictionary<string,Dictionary<string,object>>();

		foreach( var wave in waves ){
			var wave_data = wave.ToJson();
			// Each wave's data must hold an int under "id". A repeated id replaces the earlier
			// wave.
			int id = (int)wave_data["id"];
			dic_child[ id.ToString() ] = wave_data;
		}

		// An object named "Area1" gives class "Area1Table" and a top-level key "Area1".
		dic_root[ "class" ] = this.name + "Table";
		dic_root[ this.name ] = dic_child;

		return dic_root;
	}

	public string ToPHP()
	{
		// Writes two PHP arrays: the wave rows under the object's name, then the hashed keys under
		// that name plus "_hashed_keys".
		var php = string.Format("<?php\n${0} = array(\n", this.name);
		foreach( var wave in waves ){
			php += wave.ToPHP();
		}
		php += ");\n\n";
		
		php += string.Format("${0}_hashed_keys = array(\n", this.name);
		foreach( var wave in waves ){
			php += wave.ToPHPHash();
		}
		php += ");\n?>\n";

		return php;
	}

	void OnDrawGizmos()
	{
		// Nothing is drawn without a camera, and the gizmo matrix is restored afterwards.
		if( camera_ != null ){
			var currentMatrix = Gizmos.matrix;

			if( player_ != null ){
				Gizmos.color = Color.cyan;
				Gizmos.matrix = Matrix4x4.TRS( player_.localPosition, player.localRotation, Vector3.one );
				Gizmos.DrawWireCube( Vector3.zero, new Vector3( 1f, 2f, 1f ) );
			}

			if( camera_ != null ){
				Gizmos.color = Color.grey;
				Gizmos.matrix = Matrix4x4.TRS( camera_.localPosition, camera_.localRotation, Vector3.one );
				// The frustum uses Camera.main's field of view, clip planes and aspect, placed at
				// camera_'s local pose.
				Gizmos.DrawFrustum( Vector3.zero, Camera.main.fieldOfView, Camera.main.farClipPlane, Camera.main.nearClipPlane, Camera.main.aspect );
			}

			Gizmos.matrix = currentMatrix;
		}

	}
}
