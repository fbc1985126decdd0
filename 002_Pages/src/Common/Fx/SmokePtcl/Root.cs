/*
 * Runs a smoke particle system split across five child meshes of 128 quads each and hands out
 * shots round-robin over all 640 slots. Awake creates the packs and, only in play mode, one
 * material built from the shader and textures that every pack shares. LateUpdate advances each
 * pack: a pack uploads its pending shots once per frame and hides itself when its longest-lived
 * particle should have expired. OnDestroy releases the material and the meshes.
 */
using UnityEngine;

namespace Common.Fx.SmokePtcl
{
	[AddComponentMenu("Common/Fx/SmokePtcl/Root")]
	public sealed class Root : MonoBehaviourEx
	{
		[HideInInspector]
		[SerializeField]
		private Shader shader_ = null;

		[SerializeField]
		private Texture2D smokeTex_ = null;

		[SerializeField]
		private Texture2D gradTex_ = null;

		[SerializeField]
		private int colorTypeCnt = 10;

		private const int PARTICLE_CNT_1MESH = 128;
		private const int MESH_CNT = 5;

		private MeshPack[] meshPacks_;
		private Material mat_;
		private int lastUseIdx_ = -1;

		public void shot(Vector3 pos, Vector3 v, float scale, int colorType, float lifespan)
		{
			// The global slot cycles from 0 to 639, and slot/128 picks the pack, so each pack gets
			// 128 consecutive shots before the next one takes over; each pack keeps its own slot
			// counter.
			lastUseIdx_ = ++lastUseIdx_ % (PARTICLE_CNT_1MESH * MESH_CNT);
			// colorType maps to the centre of its band in 0..1; for example, colorType 2 with 10
			// types gives 2.5/10 = 0.25.
			meshPacks_[lastUseIdx_ / PARTICLE_CNT_1MESH].shot(pos, v, scale, (0.5f + colorType) / colorTypeCnt, lifespan);
		}

		private void Awake()
		{
			meshPacks_ = new MeshPack[MESH_CNT];
			for (int i = 0; i < MESH_CNT; ++i)
			{
				meshPacks_[i] = new MeshPack(transform);
			}
			this.setup();
		}

		private void LateUpdate()
		{
			var dt = Timer.Statics.fixedDeltaT(2f, false);
			foreach (var i in meshPacks_) i.update(dt);
		}

		private void OnDestroy()
		{
			Object.DestroyImmediate(mat_);
			mat_ = null;
			foreach (var i in meshPacks_) Object.DestroyImmediate(i.mesh);
		}

		private void setup()
		{
			if (!UnityEngine.Application.isPlaying)
				return;

			Object.DestroyImmediate(mat_);
			mat_ = new Material(shader_);
			mat_.SetTexture("_SmokeTex", smokeTex_);
			mat_.SetTexture("_GradTex", gradTex_);

			foreach (var i in meshPacks_)
			{
				i.setup(mat_);
			}
		}

		private class MeshPack
		{
			public readonly GameObject gameObject;
			public readonly Mesh mesh;
			public readonly MeshFilter meshFilter;
			public readonly MeshRenderer renderer;
			public readonly MeshBuilder meshBldr;
			public bool IsActive { get; private set; } = true;

			private float _lifespan;
			private bool _need2Build;

			public MeshPack(Transform parent)
			{
				gameObject = new GameObject();
				gameObject.transform.SetParent(parent, false);
				mesh = new Mesh();
				mesh.hideFlags = HideFlags.DontSave;
				meshFilter = gameObject.AddComponent<MeshFilter>();
				meshFilter.sharedMesh = mesh;
				renderer = gameObject.AddComponent<MeshRenderer>();
				meshBldr = new MeshBuilder();
			}

			public void setup(Material mat)
			{
				meshBldr.setup(PARTICLE_CNT_1MESH, mat, mesh, renderer);
				// Packs start hidden until their first shot.
				this.setActive(false);
			}

			public void update(float dt)
			{
				if (!this.IsActive)
					return;

				// The remaining time is checked before it is reduced, so the pack is hidden on the
				// frame after the time drops to zero or below.
				if (_lifespan <= 0)
				{
					setActive(false);
					return;
				}
				_lifespan -= dt;

				// Several shots in one frame set the flag more than once but cause a single
				// upload.
				if (_need2Build)
				{
					_need2Build = false;
					meshBldr.rebuild(mesh);
				}
			}

			public void setActive(bool active)
			{
				if (this.IsActive == active)
					return;
				gameObject.SetActive(active);
				this.IsActive = active;
			}

			public void shot(Vector3 pos, Vector3 v, float scale, float gradPos, float lifespan)
			{
				setActive(true);
				// Keeps the larger of the remaining time and the new lifespan, so the pack stays
				// visible as long as its longest-lived particle.
				_lifespan = Mathf.Max(lifespan, _lifespan);
				meshBldr.shot(pos, v, scale, gradPos, lifespan);
				_need2Build = true;
			}
		}
	}
}
