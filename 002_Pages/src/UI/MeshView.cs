/*
 * Draws a `Mesh` with a list of materials through the `CanvasRenderer`. `Awake` caches the
 * renderer and makes per-instance copies of the serialized shared materials. `OnEnable` pushes the
 * mesh and materials, and `OnDisable` clears the renderer. `setMesh` and `setSharedMaterials` can
 * be called while inactive; they store their input and reach the renderer on the next `OnEnable`.
 */
namespace UI
{
	using UnityEngine;
	using System.Linq;


	// メッシュ描画コンポーネント
	// このコンポーネントは必ずRectTransformの子につけること（自身のRectTransformのみレイアウト反映対象されるため）
	[AddComponentMenu("Core/UI/MeshView")]
	[ExecuteInEditMode]
	[RequireComponent(typeof (RectTransform))]
	[RequireComponent(typeof (CanvasRenderer))]
	public sealed class MeshView : MonoBehaviourEx
	{
		[SerializeField]
		//Inspecter上で編集するためにMaterialListだけSerialize
		private Material[] sharedMatList_ = new Material[1];

		private Material[] matList_;

		[SerializeField]
		private Mesh mesh_;


		private CanvasRenderer canvasRenderer_;




		public CanvasRenderer CanvasRenderer {
			get{ return canvasRenderer_; }
		}

		public Mesh Mesh{ get{ return mesh_; } }

		public Material[] SharedMaterials {
			get{ return sharedMatList_; }
		}

		public Material[] Materials {
			get{ return matList_; }
		}



		public void setMesh( Mesh mesh )
		{
			mesh_ = mesh;
			// Cleared even while inactive, so an old mesh never stays drawn after replacement.
			canvasRenderer_.Clear();
			
			if (!gameObject.activeInHierarchy || !enabled)
			{
				return;
			}

			canvasRenderer_.SetMesh(mesh_);
		}



		public void setSharedMaterials( Material[] matList )
		{
			sharedMatList_ = matList;
			// Null or destroyed entries stay null; every other entry is copied so edits leave the
			// shared material untouched.
			matList_ = matList.Select( i => !(bool)i ? null : new Material(i) ).ToArray();
			//Material.Instantiate関数の方は、リストじゃないと使えないみたいなのでnewで
			assignMaterials();
		}

		//ゲームオブジェクトがアクティブになった時点でのhookメソッド
		//ちなみにActiveにした時点では呼ばれないので中でsetMesh呼ぶのは×
		void Awake()
		{
			canvasRenderer_ = GetComponent<CanvasRenderer>();
			setSharedMaterials( sharedMatList_ );
		}

		void OnEnable() {
			setMesh(mesh_);
			assignMaterials();
		}

		void OnDisable() {
			canvasRenderer_.Clear();
		}
	
		private void assignMaterials()
		{
			if (!gameObject.activeInHierarchy || !enabled)
			{
				return;
			}

			if (matList_ == null)
			{
				// No material list means the renderer gets no material slots.
				canvasRenderer_.materialCount = 0;
			}
			else
			{
				canvasRenderer_.materialCount = matList_.Length;
				for (int i = 0; i < matList_.Length; ++i)
				{
					// Null slots keep their index, so later materials stay at matching submesh
					// positions.
					if (matList_[i])
						canvasRenderer_.SetMaterial(matList_[i], i);
				}
			}
		}
	}
}
