using UnityEngine;


namespace Sandbox
{
	/// <summary>
	/// 単純に座標にgizmoで立方体を表示するクラス
	/// </summary>
	public class LeafGizmo : UnityEngine.MonoBehaviour
	{
		public Color color = Color.white;
		
		
		
		// Use this for initialization
		void Start()
		{
			// Renames the GameObject, not the component, in play mode.
			this.name = nameof(LeafGizmo); //クラス名をセットしておく
		}
		
		
		void OnDrawGizmos()
		{
			Gizmos.color = color;
			Gizmos.DrawWireCube(transform.position, transform.localScale);
		}
	}
}
