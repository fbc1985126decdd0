/*
 * Collects vertices, up to four UV channels and per-material triangle lists, then writes them into
 * a Mesh and a renderer. Triangle indices are relative to the current vertex count, and each
 * distinct material becomes one submesh, in first-use order.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Ground
{
	public class RawMeshBuilder
	{
		public readonly List<Vector3> posList = new List<Vector3>();
		public readonly List<Vector2> uv0List;
		public readonly List<Vector2> uv1List;
		public readonly List<Vector2> uv2List;
		public readonly List<Vector2> uv3List;
		public readonly List<List<int>> idxList = new List<List<int>>();
		public readonly List<Material> matList = new List<Material>();

		/// <summary>
		/// useUVNum decides how many channels exist, from 0 to 4; a channel left null is skipped
		/// everywhere.
		/// </summary>
		public RawMeshBuilder(int useUVNum)
		{
			uv0List = (1 > useUVNum) ? null : new List<Vector2>();
			uv1List = (2 > useUVNum) ? null : new List<Vector2>();
			uv2List = (3 > useUVNum) ? null : new List<Vector2>();
			uv3List = (4 > useUVNum) ? null : new List<Vector2>();
		}

		public void reset()
		{
			posList.Clear();
			if (uv0List != null) uv0List.Clear();
			if (uv1List != null) uv1List.Clear();
			if (uv2List != null) uv2List.Clear();
			if (uv3List != null) uv3List.Clear();
			// The per-material lists are emptied but kept, so the next build reuses them by index.
			foreach (List<int> i in idxList) i.Clear();
			matList.Clear();
		}

		public void flash(Mesh mesh, MeshRenderer renderer)
		{
			// Vertices go in before the triangle lists, because SetTriangles checks indices
			// against the current vertex count. Empty lists are skipped, and subMeshCount is only
			// ever raised here.
			mesh.vertices = posList.ToArray();
			if (uv0List != null) mesh.uv = uv0List.ToArray();
			if (uv1List != null) mesh.uv2 = uv1List.ToArray();
			if (uv2List != null) mesh.uv3 = uv2List.ToArray();
			if (uv3List != null) mesh.uv4 = uv3List.ToArray();
			for (int i = 0; i < idxList.Count; ++i)
			{
				if (idxList[i].Count == 0) continue;
				if (mesh.subMeshCount <= i) mesh.subMeshCount = i + 1;
				mesh.SetTriangles(idxList[i].ToArray(), i);
			}
			mesh.RecalculateNormals();
			renderer.materials = matList.ToArray();
			reset();
		}

		/// <summary>
		/// Every enabled channel needs its argument; a null value throws when .Value is read.
		/// </summary>
		public void addVert(Vector3 pos, Vector2? uv0 = null, Vector2? uv1 = null, Vector2? uv2 = null, Vector2? uv3 = null)
		{
			posList.Add(pos);
			if (uv0List != null) uv0List.Add(uv0.Value);
			if (uv1List != null) uv1List.Add(uv1.Value);
			if (uv2List != null) uv2List.Add(uv2.Value);
			if (uv3List != null) uv3List.Add(uv3.Value);
		}

		/// <summary>
		/// Indices are relative because posList.Count is added: after seven vertices are added, -7
		/// names the first of them and 0 the next vertex still to come.
		/// </summary>
		public void addTri(Material mat, int idx0, int idx1, int idx2)
		{
			int matIdx = getMatIdx(mat);
			while (idxList.Count <= matIdx)
				idxList.Add(new List<int>());
			idxList[matIdx].Add(posList.Count + idx0);
			idxList[matIdx].Add(posList.Count + idx1);
			idxList[matIdx].Add(posList.Count + idx2);
		}

		/// <summary>
		/// A linear search compares materials with ==; a new material is appended, which fixes its
		/// submesh index.
		/// </summary>
		private int getMatIdx(Material mat)
		{
			for (int i = 0; i < matList.Count; ++i)
				if (matList[i] == mat) return i;
			matList.Add(mat);
			return matList.Count - 1;
		}
	}
}
