/*
 * Base for ground meshes. It owns a Mesh assigned to the MeshFilter and a RawMeshBuilder sized by
 * the subclass's UV channel count, and setup must run before any build.
 */
using UnityEngine;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Ground
{
	[RequireComponent(typeof(MeshFilter))]
	[RequireComponent(typeof(MeshRenderer))]
	public abstract class MeshBase: MonoBehaviourEx
	{
		protected Mesh body_;
		protected MeshFilter mFilter_;
		protected MeshRenderer renderer_;
		protected RawMeshBuilder rMBldr_;

		public MeshRenderer Renderer { get { return renderer_; } }
		protected abstract int UVDataNum { get; }

		/// <summary>
		/// Places hex cells on a centred XZ grid with row 0 farthest on +z and odd columns raised
		/// half a row. Example: size (3,2), cellR 1, pos (0,0) gives (-1.5, 0, ≈0.43).
		/// </summary>
		public static Vector3 get3DPosFromCellIdx(PMath.Int2 pos, PMath.Int2 size, float cellR)
		{
			pos.y = size.y - 1 - pos.y;
			return new Vector3(
				cellR * 1.5f * (-0.5f * (size.x - 1) + pos.x),
				0,
				cellR * (float)System.Math.Sqrt(3) * (-0.5f * (size.y - 0.5f) + pos.y) +
				(pos.x % 2 != 0 ? cellR * 0.86602540378442691f : 0));
		}

		public virtual void setup()
		{
			body_ = new Mesh();
			mFilter_ = GetComponent<MeshFilter>();
			mFilter_.sharedMesh = body_;
			renderer_ = GetComponent<MeshRenderer>();
			rMBldr_ = new RawMeshBuilder(UVDataNum);
		}
	}
}
