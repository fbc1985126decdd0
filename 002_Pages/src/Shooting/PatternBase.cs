using UnityEngine;
using Shooting.Unit.Character;

namespace Shooting
{
	/// <summary>
	/// A wave's enemy pattern (found by the wave name): spawns its enemies at offsets from the wave's position.
	/// </summary>
	public class PatternBase : MonoBehaviourEx
	{
		[SerializeField] private ModelInfoEnemy[]	enemies_ = new ModelInfoEnemy[0];
		[SerializeField] private Vector2[]			offsets_ = new Vector2[0];

		public virtual void spawn(Vector3 pos, bool xinvert, bool yinvert)
		{
			for (int i = 0; i < enemies_.Length; ++i)
			{
				var o = (i < offsets_.Length) ? offsets_[i] : Vector2.zero;
				var p = (Vector2)pos + new Vector2(xinvert ? -o.x : o.x, yinvert ? -o.y : o.y);
				Shooting.Instance.GameManager.spawnEnemy(enemies_[i], p, xinvert, yinvert);
			}
		}
	}
}
