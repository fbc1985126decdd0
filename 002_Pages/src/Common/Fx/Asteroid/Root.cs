/*
 * Builds one combined mesh of randomly shaped rocks laid out on a 3D grid and shows it through
 * this object's MeshFilter and MeshRenderer. Awake creates the mesh and two builders, then calls
 * rebuild. rebuild, which is also on the context menu, fills one OneRockInfo per grid cell from a
 * generator seeded by randomSeed_. It then rebuilds the rock builder and the bounds builder and
 * hands both to aplly together with the mesh and renderer.
 */
using System.Collections.Generic;
using UnityEngine;
using PMath;
using NaughtyAttributes;
using System;

namespace Common.Fx.Asteroid
{
	// ===========================================================================
	// ===========================================================================
	[ExecuteInEditMode]
	[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
	[AddComponentMenu("Common/Fx/Asteroid/Root")]
	public sealed class Root : MonoBehaviourEx
	{
		/// <summary>
		/// Lower bound of each rock's spin speed as a fraction of rot_: with rot_ 0.5 and this at
		/// 0.4, rotSpd is drawn from 0.2 to 0.5.
		/// </summary>
		[SerializeField, Range(0f,1f)] private float			rotMinRate_			= 0f;		// CaptBoss用. rotの最低レート(0 - 1)
		[SerializeField] private Material						material_			= null;		// テクスチャアトラス使用
		[SerializeField] private uint							randomSeed_			= 0;

		// -------------------------------------------------------
		[System.Serializable] private struct Area
		{
			public int		sizeX, sizeY, sizeZ;
			public float	scale;
		};

		// -------------------------------------------------------
		[SerializeField, Slider(1,4)]				        private int				    divCnt_	    = 1;
		/// <summary>
		/// Each rock's radius is drawn between r_ * rMinRate_ and r_, so the defaults give radii
		/// from 0.96 to 1.2.
		/// </summary>
		[SerializeField] private float				        r_			                = 1.2f;
		[SerializeField, Range(0f, 1f)] private	float       rMinRate_	                = 0.8f;
		/// <summary>
		/// x and y become pressMin and pressMax, copied unchanged into every rock.
		/// </summary>
		[SerializeField, MinMaxSlider(0f, 1f)] private Vector2	press_		                = new Vector2( 0.1f, 0.3f);
		[SerializeField] private float				        rot_		                = 0.5f;
		/// <summary>
		/// Rock counts per axis and the spacing between cell centres; the rock count is sizeX *
		/// sizeY * sizeZ, so any zero size yields no rocks.
		/// </summary>
		[SerializeField] private Area				        area_		                = new Area{ sizeX = 1, sizeY = 1, sizeZ = 1, scale = 2.0f };
		[SerializeField] private int					    colorCnt_	                = 1;

		// -------------------------------------------------------
		private Mesh							    mesh_ 				        = null;
		private MeshFilter						    meshFilter_ 		        = null;
		private MeshRenderer					    renderer_ 			        = null;
		private MeshBuilderRock					    meshBldrRock_ 		        = null;
		private SpaceBox.MeshBuilderExBounds	    meshBldrExBounds_ 	        = null;
		private Dictionary<Camera, Transform>		camTransCache_		        = new Dictionary<Camera, Transform>();
		
		// ===================================================================
		private void Awake()
		{
			// DontSave keeps this runtime mesh out of the saved scene, so OnDestroy has to free
			// it.
			mesh_			    = new Mesh();
			mesh_.hideFlags		= HideFlags.DontSave;
			meshFilter_ 	    = GetComponent<MeshFilter>();
			meshFilter_.sharedMesh 	= mesh_;
			renderer_ 		    = GetComponent<MeshRenderer>();

			meshBldrRock_ 		    = new MeshBuilderRock();
			meshBldrExBounds_ 	    = new SpaceBox.MeshBuilderExBounds();

			// Runs last because rebuild needs the mesh, renderer and both builders assigned above.
			rebuild();
		}
		
		// ---------------------------------------------------
		private void OnDestroy()
		{
			DestroyImmediate( mesh_ );
		}

		// ---------------------------------------------------
		[ContextMenu("rebuild")]
		private void rebuild()
		{
			// When the builders do not exist yet, Awake runs first so every reference used below
			// is set.
			if( meshBldrExBounds_ == null ) {
				Awake();
			}

			// A fresh generator per rebuild makes the same seed and settings give the same rocks;
			// because every draw comes from it in a fixed order, adding or reordering draws shifts
			// all later values.
			var xorshift		    = new Xorshift( randomSeed_ );

			var rockInfos           = new MeshBuilderRock.OneRockInfo[area_.sizeX * area_.sizeY * area_.sizeZ];
			for( int z = 0; z < area_.sizeZ; z++ ) {
				for( int y = 0; y < area_.sizeY; y++ ) {
					for( int x = 0; x < area_.sizeX; x++ ) {
						float r	            = xorshift.range( r_ * rMinRate_, r_ );

						// Each axis is offset by a random factor in [-1, 1] times (scale / 2 - r);
						// with scale 2 and r 0.96 the rock moves at most 0.04 per axis from its
						// cell centre.
						Vector3 ofs		    = new Vector3((float)xorshift.range(-1f,1f), (float)xorshift.range(-1f,1f), (float)xorshift.range(-1f,1f)) * (area_.scale / 2.0f - r);
						// x varies fastest: with sizeX 2 and sizeY 3, cell (1, 2, 1) lands at 1 +
						// 2*2 + 1*6 = 11.
						rockInfos[x + y * area_.sizeX + z * area_.sizeX * area_.sizeY]
							= new MeshBuilderRock.OneRockInfo()
							{
								pos	            = new Vector3( x, y, z) * area_.scale + ofs,
								rMin            = r * 0.8f,
								rMax            = r,
								pressMin        = press_.x,
								pressMax        = press_.y,
								rotAxis         = MeshBuilderRock.getRandomNormal(xorshift),
								rotSpd          = xorshift.range( rot_ * rotMinRate_, rot_),
								colIdx          = xorshift.range( 0, colorCnt_-1),
							};
					}
				}
			}

			// Both builders must be rebuilt before aplly merges them into mesh_.
			meshBldrRock_.rebuild( xorshift, divCnt_, rockInfos, material_, colorCnt_);
			meshBldrExBounds_.rebuild();

			// -----------------------------------------------
			SpaceBox.MeshBuilderBase.aplly(
				  mesh_
				, renderer_
				, meshBldrRock_
				, meshBldrExBounds_
				);
		}
	}
}
