using UnityEngine;

namespace BattleAI
{
	/// <summary>
	/// The AI seat on a player unit; UnitManager adds it when the unit joins and names the unit.
	/// </summary>
	public sealed class AIComponent : MonoBehaviour
	{
		public UnitBase Unit { get; private set; }

		public void setup( UnitBase unit )
		{
			Unit = unit;
		}
	}
}
