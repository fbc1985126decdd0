/*
 * Keeps a fixed pool of particle nodes in two intrusive doubly linked lists, free and active, and
 * draws all active nodes as one mesh of quads. setup builds the mesh and creates maxNum_ nodes,
 * whose constructors link themselves into the free list. spawnCore moves a free node to the active
 * list. update lets the subclass step each active node, frees those it rejects, then has
 * rebuildVert rewrite the vertex and UV arrays. setup must run before update or spawning, since
 * the arrays, mesh and pool are created there.
 */
using System;
using UnityEngine;

namespace Shooting.ParticleBase
{
	[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
	public abstract class Manager <Info> : MonoBehaviourEx
		where Info : ModelInfo
	{
		[SerializeField]
		private Material	mat_;
		[SerializeField]
		int					maxNum_ = 100;

		/// <summary>
		/// Heads of the free and active lists; nodes are linked through prev/next and move between
		/// these lists instead of being allocated per spawn.
		/// </summary>
		private ElemNode<Info>	poolFree_;
		private ElemNode<Info>	poolAct_;

		private MeshRenderer	renderer_;
		private MeshFilter		filter_;

		private Mesh			mesh_;
		
		private Material		matInst_;
		
		private Vector3[]		posAry_;
		private Vector2[]		uvAry_;


		public ElemNode<Info> ActiveNodes
		{
			get{ return poolAct_; }
		}


		public void setup()
		{
			// The renderer gets a copy of mat_, which OnDestroy destroys.
			matInst_ = new Material(mat_);

			renderer_ = GetComponent<MeshRenderer>();
			filter_ = GetComponent<MeshFilter>();
			mesh_ = new Mesh();


			// Each particle owns four vertices and six indices, plus one extra quad at the end;
			// with maxNum_=100 this gives 404 vertices and 606 indices.
			posAry_ = new Vector3[maxNum_ * 4 + 4];
			int[] triAry = new int[maxNum_ * 6 + 6];
			uvAry_ = new Vector2[maxNum_ * 4 + 4];

			for (int i = 0; i < maxNum_; i++)
			{
				// Two triangles per quad, (0,1,2) and (2,1,3), matching the corner order
				// bottom-left, bottom-right, top-left, top-right that SpriteData uses.
				triAry[i * 6 + 0] = i * 4 + 0;
				triAry[i * 6 + 1] = i * 4 + 1;
				triAry[i * 6 + 2] = i * 4 + 2;

				triAry[i * 6 + 3] = i * 4 + 2;
				triAry[i * 6 + 4] = i * 4 + 1;
				triAry[i * 6 + 5] = i * 4 + 3;
			}

			// The extra quad spans ±half of float.MaxValue, but its triangles repeat a vertex,
			// (0,1,0) and (2,3,2), so they have zero area; these vertices widen the mesh's extent
			// while drawing nothing.
			posAry_[maxNum_ * 4 + 0] = new Vector2(float.MaxValue * 0.5f, float.MaxValue * 0.5f);
			posAry_[maxNum_ * 4 + 1] = new Vector2(float.MaxValue * 0.5f, -float.MaxValue * 0.5f);
			posAry_[maxNum_ * 4 + 2] = new Vector2(-float.MaxValue * 0.5f, float.MaxValue * 0.5f);
			posAry_[maxNum_ * 4 + 3] = new Vector2(-float.MaxValue * 0.5f, -float.MaxValue * 0.5f);
			triAry[maxNum_ * 6 + 0] = maxNum_ * 4 + 0;
			triAry[maxNum_ * 6 + 1] = maxNum_ * 4 + 1;
			triAry[maxNum_ * 6 + 2] = maxNum_ * 4 + 0;
			triAry[maxNum_ * 6 + 3] = maxNum_ * 4 + 2;
			triAry[maxNum_ * 6 + 4] = maxNum_ * 4 + 3;
			triAry[maxNum_ * 6 + 5] = maxNum_ * 4 + 2;

			mesh_.vertices = posAry_;
			mesh_.triangles = triAry;
			mesh_.uv = uvAry_;
			filter_.mesh = mesh_;


            renderer_.sharedMaterial = matInst_;

			// Each new node links itself onto the free list in its constructor, so the return
			// value is not needed here.
			for (int i = 0; i < maxNum_; i++)
			{
				newElemNode(this);
			}

			// With render false every quad slot is parked far away and the mesh gets its first
			// vertex and UV data.
			rebuildVert(false);
		}


		public void update(float dt)
		{

			// The successor is read before attachMeFree relinks the node; otherwise the walk would
			// continue into the free list.
			var p = poolAct_;
			while (p != null)
			{
				if (!updateOne(dt, p))
				{
					var temp = p;
					p = p.next;

					temp.attachMeFree();
				}
				else
				{
					p = p.next;
				}
			}


			//表示エリアに合わせて
			var dManager = Shooting.Instance.DisplayManager;
			// Scale is the source-to-expanded vertical resolution ratio, capped at 1: a source
			// height of 720 over an expanded height of 960 gives 0.75.
			var vResoScal = System.Math.Min((float)dManager.TvResoSrc.y / (float)dManager.TvResoExpanded.y, 1.0f);
			transform.localScale = new Vector3(vResoScal, vResoScal, 1.0f);


			rebuildVert();
		}

		public void removeAll()
		{
			// attachMeFree unlinks the head, so poolAct_ advances on each pass until the list is
			// empty.
			while (poolAct_ != null)
			{
				var temp = poolAct_;

				temp.attachMeFree();
			}
		}


		private void OnDestroy()
		{
			DestroyImmediate(matInst_);
		}

		protected ElemNode<Info> spawnCore(Info info)
		{
			// Pool exhausted: callers get null and must skip the spawn.
			if (poolFree_ == null)
			{
				return null;
			}
			var elem = poolFree_;
			// The node is pushed to the front of the active list before begin sets its info.
			elem.attachMeActive();
			elem.begin(info);

			return elem;
		}

		private void rebuildVert(bool render = true)
		{
			var dManager = Shooting.Instance.DisplayManager;

			// pixelScale is world units per source pixel: an orthographic size of 5 and a source
			// height of 1000 give 10/1000 = 0.01.
			var vertW = dManager.MainCamera.orthographicSize*2.0f;
			var pixelScale = vertW / dManager.TvResoSrc.y;

			

			int i = 0;
			if (render)
			{
				for (var elem = poolAct_; elem != null; elem = elem.next)
				{
					// Hidden nodes are skipped without using a quad slot, so visible quads stay
					// packed from slot 0.
					if (!elem.visible)
					{
						continue;
					}

					var info = elem.renderImage;


					// Position is truncated toward zero to a whole source pixel, so with
					// pixelScale 0.01 an x of 0.057 draws at 0.05.
					var p = new Vector2((int)(elem.pos.x/pixelScale), (int)(elem.pos.y/pixelScale)) * pixelScale;

					posAry_[i * 4 + 0] = p + info.vertAry[0];
					posAry_[i * 4 + 1] = p + info.vertAry[1];
					posAry_[i * 4 + 2] = p + info.vertAry[2];
					posAry_[i * 4 + 3] = p + info.vertAry[3];

					uvAry_[i * 4 + 0] = info.uvAry[0];
					uvAry_[i * 4 + 1] = info.uvAry[1];
					uvAry_[i * 4 + 2] = info.uvAry[2];
					uvAry_[i * 4 + 3] = info.uvAry[3];

					i++;
				}
			}

			// Every slot after the last visible node gets all four corners on one far point,
			// giving zero-area quads.
			for (; i < maxNum_; i++)
			{
				posAry_[i * 4 + 0] = new Vector2(10000.0f, 10000.0f);
				posAry_[i * 4 + 1] = new Vector2(10000.0f, 10000.0f);
				posAry_[i * 4 + 2] = new Vector2(10000.0f, 10000.0f);
				posAry_[i * 4 + 3] = new Vector2(10000.0f, 10000.0f);
			}

			// Only vertices and UVs are reassigned; the index buffer from setup stays valid
			// because slot layout never changes.
			mesh_.vertices = posAry_;
			mesh_.uv = uvAry_;
		}



		protected abstract ElemNode<Info> newElemNode(Manager<Info> parent);

		protected abstract bool updateOne(float dt, ElemNode<Info> elem);




		/// <summary>
		/// Base of every pooled node. The constructor pushes the node onto the parent's free list,
		/// and each attach method unlinks the node from whichever list holds it and pushes it to
		/// the front of the target list.
		/// </summary>
		public abstract class ElemNodeCoreBase
		{
			public		ElemNodeCoreBase(Manager<Info> parent)
			{
				parent_ = parent;


				next = parent_.poolFree_;
				prev = null;
				if (next != null)
				{
					next.prev = (ElemNode<Info>)this;
				}

				parent_.poolFree_ = (ElemNode<Info>)this;
			}


			public ElemNode<Info>	prev;


			public ElemNode<Info>	next;


			public virtual void	attachMeFree()
			{
				removeMe();

				next = parent_.poolFree_;
				prev = null;
				if (next != null)
				{
					next.prev = (ElemNode<Info>)this;
				}

				parent_.poolFree_ = (ElemNode<Info>)this;
			}
			public void			attachMeActive()
			{
				removeMe();

				next = parent_.poolAct_;
				prev = null;
				if (next != null)
				{
					next.prev = (ElemNode<Info>)this;
				}

				parent_.poolAct_ = (ElemNode<Info>)this;
			}
			private void		removeMe()
			{
				if (prev != null)
				{
					prev.next = next;
				}
				if (next != null)
				{
					next.prev = prev;
				}

				// A head node has no prev neighbour to relink, so the owning list's head pointer
				// must move to next here.
				if ((ElemNode<Info>)this == parent_.poolAct_)
				{
					parent_.poolAct_ = next;
				}
				if ((ElemNode<Info>)this == parent_.poolFree_)
				{
					parent_.poolFree_ = next;
				}
			}


			private Manager<Info> parent_;
		}
	}
}
