/*
 * Holds a wave's spawn lines as an asset; each Line is parsed from one CSV row that has already
 * been split into fields.
 */
using UnityEngine;

namespace Defense
{
	/// <summary>
	/// ・Waveデータ
	/// </summary>
	[CreateAssetMenu(menuName = "Defense/WaveData")]
	public class WaveData : ScriptableObject {
		public Line[] lineData_;

		/// <summary>
		/// データライン
		/// </summary>
		[System.Serializable]
		public class Line
		{
			public float startAt;
			public int enemyType;
			public float xpos;
			public Vector2 dir;
			public float speed;
			
			public Line(string[] csvLine)
			{
				int i = 0;
				startAt		= float.Parse(csvLine[i++]);
				enemyType	= int.Parse(csvLine[i++]);
				xpos		= float.Parse(csvLine[i++]);
				// Fields are read in order: start time, enemy type, x, angle in degrees, speed.
				// Adding 180 and taking (sin, cos) makes angle 0 point to (0, -1) and angle 90 to
				// (-1, 0).
				float radian = (float.Parse(csvLine[i++]) + 180.0f) * Mathf.Deg2Rad;
				dir = new Vector2(Mathf.Sin(radian), Mathf.Cos(radian)).normalized;
				speed		= float.Parse(csvLine[i++]);
			}
		}

		public static void createWaveData(string filename)
		{
		}
	}
}
