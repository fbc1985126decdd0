using UnityEngine;

namespace Defense
{
	/// <summary>
	/// 敵に当たる物 (弾, 爆風, 砲台) の連鎖情報.
	/// </summary>
	public class BlastInfo : MonoBehaviour
	{
		// 連鎖数. 負なら HP を無視して破壊する.
		public int combo;
		public ObjectId objectId;
		// 同じグループは一体に一度だけ当たる.
		public ObjectId groupId;
	}
}
