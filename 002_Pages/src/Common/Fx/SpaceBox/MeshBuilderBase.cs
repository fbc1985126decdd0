/*
 * Collects per-builder vertex data and merges several builders into one Mesh. Each subclass stores
 * its arrays through rebuildCore. aplly concatenates the vertices and attributes in builder order,
 * gives each builder a submesh with indices shifted into the merged range, and assigns one
 * material per submesh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Common.Fx.SpaceBox
{
	/**
	 * メッシュビルダの基底。rebuildCore で部分メッシュ（頂点・インデックス・色・法線・UV・マテリアル）を作り、
	 * aplly で複数のビルダを、ビルダごとのサブメッシュを持つ 1 つのメッシュにまとめる。
	 */
	public abstract class MeshBuilderBase
	{
		/**
		 * UV 1 チャンネル分。2 成分でも 4 成分でも渡せる。
		 */
		public sealed class UV
		{
			public readonly Vector4[] values;

			private UV(Vector4[] values)
			{
				this.values = values;
			}

			public static implicit operator UV(Vector2[] values)
			{
				// Two-component UVs are widened to Vector4 with z and w set to 0, so both forms
				// share one channel path.
				return (values == null) ? null : new UV(Array.ConvertAll(values, i => (Vector4)i));
			}

			public static implicit operator UV(Vector4[] values)
			{
				return (values == null) ? null : new UV(values);
			}
		}

		private Vector3[] verts_ = new Vector3[0];
		private int[] idxs_ = new int[0];
		private Color[] colors_;
		private Vector3[] normals_;
		/// <summary>
		/// The initial values let a builder that was never rebuilt go through aplly as zero
		/// vertices, zero indices and no UVs.
		/// </summary>
		private UV[] uvs_ = new UV[4];
		private Material mat_;

		/**
		 * 部分メッシュを作る。null の要素はこのビルダでは持たない。
		 */
		protected void rebuildCore(Vector3[] verts, int[] idxs, Color[] colors = null, Vector3[] normals = null,
			UV uvs0 = null, UV uvs1 = null, UV uvs2 = null, UV uvs3 = null, Material mat = null)
		{
			verts_ = verts;
			idxs_ = idxs;
			colors_ = colors;
			normals_ = normals;
			// All four slots are replaced on every call, so any channel not passed becomes null.
			uvs_ = new UV[] { uvs0, uvs1, uvs2, uvs3 };
			mat_ = mat;
		}

		/**
		 * ビルダを並べた順にサブメッシュとしてまとめ、マテリアルを renderer に渡す。
		 * どれかのビルダが持つ要素は、持たないビルダの頂点では既定値（白、0）で埋める。
		 */
		public static void aplly(Mesh mesh, Renderer renderer, params MeshBuilderBase[] builders)
		{
			var verts = new List<Vector3>();
			foreach (var b in builders) verts.AddRange(b.verts_);

			mesh.Clear();
			mesh.SetVertices(verts);
			// An attribute is written only if some builder has it. For example, builders of 3 and
			// 5 vertices where only the second has colors give 3 whites followed by the 5 given
			// colors.
			if (builders.Any(b => b.colors_ != null))
			{
				mesh.colors = builders.SelectMany(b => b.colors_ ?? Enumerable.Repeat(Color.white, b.verts_.Length)).ToArray();
			}
			if (builders.Any(b => b.normals_ != null))
			{
				mesh.normals = builders.SelectMany(b => b.normals_ ?? new Vector3[b.verts_.Length]).ToArray();
			}
			for (var ch = 0; ch < 4; ++ch)
			{
				if (!builders.Any(b => b.uvs_[ch] != null)) continue;
				// The padding uses verts_.Length, so each given color, normal or UV array is
				// expected to have one entry per vertex of its builder.
				mesh.SetUVs(ch, builders.SelectMany(b => (b.uvs_[ch] != null) ? b.uvs_[ch].values : new Vector4[b.verts_.Length]).ToList());
			}

			mesh.subMeshCount = builders.Length;
			// For example, with builders of 4 and 6 vertices, index 0 of the second builder
			// becomes 4.
			var offset = 0;
			for (var i = 0; i < builders.Length; ++i)
			{
				// Indices are local to each builder, so they move by the vertices placed before it.
				var o = offset;
				mesh.SetTriangles(builders[i].idxs_.Select(j => j + o).ToArray(), i);
				offset += builders[i].verts_.Length;
			}
			mesh.RecalculateBounds();

			// The material order matches the submesh order; a builder without a material leaves a
			// null slot.
			renderer.sharedMaterials = builders.Select(b => b.mat_).ToArray();
		}
	}
}
