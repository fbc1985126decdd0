using UnityEngine;

namespace Defense
{
	/// <summary>
	/// ・ステージ情報
	/// </summary>
	[CreateAssetMenu(menuName = "Defense/StageData")]
	public class StageData : ScriptableObject {

		/// <summary> WAVEウェーブアレイ </summary>
		public WaveData[] waveList_;
		/// <summary> ステージクリア時のメッセージ配列 </summary>
		public string[] clearMessage_;
		/// <summary> Gunner復活フラグ </summary>
		public bool isGunnerReborn = true;
		/// <summary> City復活フラグ </summary>
		public bool isCityReborn = true;
		/// <summary> City生存ボーナス </summary>
		public int CityBounus = 1000;

		/// <summary>
		/// Presumably looked up by enemy type; empty entries mark types that have no prefab.
		/// </summary>
		public string[] enemyList_ = new string[]{
			"ene_001_01",
			"ene_001_02",
			"ene_001_03",
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			string.Empty,
			"ene_003_01",
			"ene_004_01",
			"ene_005_01",
			"ene_006_01",
			"ene_007_01",
			"ene_008_01",
		};
	}
}
