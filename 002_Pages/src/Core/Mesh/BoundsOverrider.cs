/*
 * Once Start runs, replaces the bounds of the object's shared mesh with a box centred on the local
 * origin and sized by size_, which affects every renderer using that mesh.
 */
using UnityEngine;

namespace Core.Mesh
{
	/// <summary>
	/// このComponentがアタッチ者オブジェクトのmeshを占有することに注意
	/// </summary>
	[AddComponentMenu("Core/Mesh/BoundsOverrider")]
	[ExecuteInEditMode]
	[RequireComponent( typeof( MeshFilter ), typeof( MeshRenderer ) )]
	public class BoundsOverrider : MonoBehaviourEx
	{
		#region field

		private MeshFilter meshFilter_;
		private UnityEngine.Mesh mesh_;

		[SerializeField]
		private Vector3 size_ = Vector3.one;

		#endregion

		#region function

		// Use this for initialization
		void Start()
		{
			this.updateCore();
		}

		private void updateCore()
		{
			if ( this.meshFilter_ == null )
			{
				this.meshFilter_ = this.GetComponent<MeshFilter>();
			}
			if ( this.mesh_ == null )
			{
				this.mesh_ = this.meshFilter_.sharedMesh;
			}
			// If the MeshFilter has no mesh, the bounds are left alone; the references are cached
			// once, so a mesh assigned later is not picked up.
			if ( this.mesh_ == null ) return;
			this.mesh_.bounds = new Bounds( new Vector3( 0, 0, 0 ), this.size_ );
		}
		#endregion
	}
}
