/*
 * Rebinds the skinned meshes of several parts onto one shared skeleton, can merge them into a
 * single skinned mesh with a packed texture atlas, and can build avatars and baked static combined
 * meshes. Bones are matched by name hash. For each part, a per-mesh map turns a bone index into
 * its name hash, and a skeleton map turns that hash into the index in the skeleton's transform
 * list. A bone weight index therefore goes old index → name hash → new index. The async merge runs
 * the same steps as the synchronous one spread over frames, does the weight conversion on the
 * thread pool, and falls back to the synchronous merge if any step fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UniRx;

namespace Core.Mesh
{
	public static class SkinMeshUtility
	{
		/// <summary>
		/// Wraps the coroutine in Observable.Create so work starts only on subscription, and each
		/// subscriber gets its own coroutine on the Update frame loop. The observable emits the
		/// mesh sequence once and completes, or completes with no value if the skeleton was
		/// destroyed meanwhile.
		/// </summary>
		public static UniRx.IObservable<IEnumerable<RelocatedSkinMeshObj>> mergeSkinnedMeshesAsync( IEnumerable<RelocatedSkinMeshObj> meshes, GameObject skeleton, bool isHumanoidAvatar, Dictionary<string,string> boneNames = null )
		{		
			return UniRx.Observable.Create<IEnumerable<RelocatedSkinMeshObj>>(
				obs => {
					return UniRx.Observable.FromMicroCoroutine<IEnumerable<RelocatedSkinMeshObj>>( 
						( obs2, cancel ) => mergeSkinnedMeshesAsyncProcess( obs2, cancel, meshes, skeleton, isHumanoidAvatar, boneNames ), UniRx.FrameCountType.Update ).Subscribe( obs );
				} );
		}

		/// <summary>
		/// Each block after a yield return null runs one frame later. Each re-checks cancellation,
		/// and re-checks the skeleton because it can be destroyed between frames.
		/// </summary>
		static IEnumerator mergeSkinnedMeshesAsyncProcess( UniRx.IObserver<IEnumerable<RelocatedSkinMeshObj>> obs, UniRx.CancellationToken cancel
		                                                  , IEnumerable<RelocatedSkinMeshObj> meshes, GameObject skeleton, bool isHumanoidAvatar, Dictionary<string,string> boneNames )
		{
			// Assigned in later frames but captured by the thread-pool closures, so both must be
			// set before the tasks are built.
			Dictionary<int,int> newIdxMap = null;
			System.Func<RelocatedSkinMeshObj.BoneWeight, Dictionary<int,int>, BoneWeight> conv = null;

			List<Dictionary<int,int>> oldIdxMapList = new List<Dictionary<int, int>>();
			foreach( var obj in meshes )
			{
				// Maps each bone index of this part to its name hash; for example BoneNames
				// ["Hips","Spine"] gives {0: hash("Hips"), 1: hash("Spine")}.
				oldIdxMapList.Add( obj.BoneNames.Select(( name, idx ) => new KeyValuePair<int, int>( name.GetHashCode(), idx )).ToDictionary(i=>i.Value,i=>i.Key) );
			}

			Transform[] bones = null;
			Matrix4x4[] bindPoses = null;
			yield return null;
			{
				if( cancel.IsCancellationRequested )
				{
					yield break;
				}
				// Unity's == treats a destroyed object as null, so this also catches a skeleton
				// destroyed after the call began.
				if( null == skeleton || null == skeleton.gameObject )
				{
					obs.OnCompleted();
					yield break;
				}

				// Includes inactive transforms and the root itself, so every transform under the
				// skeleton gets an index.
				bones = skeleton.transform.GetComponentsInChildren<Transform>(true).ToArray();
				// ToDictionary throws if two transforms have the same name (or names with equal
				// hashes), since the key is the name hash.
				newIdxMap = bones.Select( ( bone, idx ) => new KeyValuePair<int, int>(bone.name.GetHashCode(),idx )).ToDictionary(i=>i.Key,i=>i.Value);

				// Bones that no part references keep the identity bind pose.
				bindPoses = bones.Select( i => Matrix4x4.identity).ToArray();
			}

			yield return null;
			{
				if( cancel.IsCancellationRequested )
				{
					yield break;
				}
				if( null == skeleton || null == skeleton.gameObject )
				{
					obs.OnCompleted();
					yield break;
				}

				int meshId = 0;
				foreach( var m in meshes )
				{
					for( int idx = 0; idx < m.BoneNames.Length; ++idx )
					{			
						int oldIdx = oldIdxMapList[meshId][idx];
						// Throws KeyNotFoundException if a part's bone name is absent from the
						// skeleton; when several parts share a bone, the last part's bind pose
						// wins.
						int newIdx = newIdxMap[ oldIdx ];
						bindPoses[newIdx] = m.BindPoses[idx];
					}

					meshId++;
				}
			}

			yield return null;
			{
				if( cancel.IsCancellationRequested )
				{
					yield break;
				}
				if( null == skeleton || null == skeleton.gameObject )
				{
					obs.OnCompleted();
					yield break;
				}
				// If any lookup fails, the exception is swallowed: the slots remapped before the
				// failure keep new indices and the rest keep their old ones.
				conv = (w, oldIdMap) => {
					try {
						w.boneIndex0 = newIdxMap[oldIdMap[w.boneIndex0]];
						w.boneIndex1 = newIdxMap[oldIdMap[w.boneIndex1]];
						w.boneIndex2 = newIdxMap[oldIdMap[w.boneIndex2]];
						w.boneIndex3 = newIdxMap[oldIdMap[w.boneIndex3]];
					}
					catch {}
					return w.UnityBoneWeight;
				};
			}
			

			int meshId2 = 0;
			var ctrl = new UniRx.MultipleAssignmentDisposable();

			var tasks = new UniRx.IObservable<UniRx.Unit>[meshes.Count()];
			foreach( var mesh in meshes )
			{			
				var skin = mesh.Skin;
				if( null == skin.sharedMesh)
				{
					// A finished placeholder keeps tasks aligned with mesh order for WhenAll.
					tasks[meshId2] = UniRx.Observable.Return( UniRx.Unit.Default );
					meshId2 ++;
					continue;
				}

				// Edits go to a copy so the original mesh asset is left untouched; the renderer is
				// pointed at the copy.
				var orgMesh = UnityEngine.Object.Instantiate( skin.sharedMesh );
				skin.sharedMesh = orgMesh;
				// The action held by ctrl runs only if cancellation is seen after the tasks.
				ctrl.Disposable = UniRx.Disposable.Create( () => {
					if( null != orgMesh )
					{
						UnityEngine.Object.Destroy( orgMesh );
					}
				});

				// A per-iteration copy, so each closure keeps its own mesh index instead of the
				// shared counter.
				int _meshId = meshId2;
				var originalBoneWight = mesh.OriginalBoneWight;
				// Read here on the main thread; only the plain weight data is handed to the thread
				// pool.
				var weightCount = orgMesh.boneWeights.Length;

				tasks[_meshId] = UniRx.Observable.Start( () => {
					// Take trims extra weights so the array is not longer than the mesh's vertex
					// weights.
					return originalBoneWight
						.Select( i => conv( i, oldIdxMapList[_meshId] ))
						.Take( weightCount )
						.ToArray();
				}, UniRx.Scheduler.ThreadPool).ObserveOnMainThread().Select(w => {
					// Runs on the main thread after ObserveOnMainThread, because Mesh and renderer
					// members are set here.
					if (null == skeleton || null == skeleton.gameObject)
					{
						return UniRx.Unit.Default;
					}
					orgMesh.boneWeights = w;

					skin.bones = bones;

					skin.sharedMesh.bindposes = bindPoses;
					// Bounds are fixed to a box centred on the local origin with extents 3, so 6
					// units per side, whatever the geometry.
					var bounds = skin.sharedMesh.bounds;
					bounds.center = UnityEngine.Vector3.zero;
					bounds.extents = new Vector3( 3.0f, 3.0f, 3.0f );
					skin.sharedMesh.bounds = bounds;
					skin.localBounds = bounds;
					return UniRx.Unit.Default;
				});

				meshId2 ++;
			}


			// Polled once per frame. Passing cancel lets the yield instruction stop when
			// cancellation is requested.
			var ins = UniRx.Observable.WhenAll( tasks ).ToYieldInstruction( cancel );
			while( false == ins.IsDone )
			{
				yield return null;
			}
			if( cancel.IsCancellationRequested )
			{
				ctrl.Dispose();
				yield break;
			}
			// On any task error the whole merge is redone synchronously. Processed renderers
			// already hold the copy made above, so that copy is copied again.
			if( ins.HasError )
			{
				try {
					var r = SkinMeshUtility.mergeSkinnedMeshes( meshes, skeleton, isHumanoidAvatar, boneNames);
					obs.OnNext(r);
					obs.OnCompleted();
				}
				catch (System.Exception e) {
					obs.OnError(e);
				}

			}
			else
			{
				if (null == skeleton || null == skeleton.gameObject){
					obs.OnCompleted();
					yield break;
				}

				obs.OnNext(meshes);
				obs.OnCompleted();
			}
		}

		/// <summary>
		/// Runs the same remapping as the async path in one call. Exceptions from the bone maps
		/// propagate to the caller. It returns the same sequence after changing its renderers in
		/// place.
		/// </summary>
		public static IEnumerable<RelocatedSkinMeshObj> mergeSkinnedMeshes( IEnumerable<RelocatedSkinMeshObj> meshes, GameObject skeleton, bool isHumanoidAvatar, Dictionary<string,string> boneNames = null )
		{
			List<Dictionary<int,int>> oldIdxMapList= new List<Dictionary<int,int>>();
			foreach( var obj in meshes )
			{
				oldIdxMapList.Add( obj.BoneNames.Select(( name, idx ) => new KeyValuePair<int, int>( name.GetHashCode(), idx )).ToDictionary(i=>i.Value,i=>i.Key) );
			}

			// create new skeleton.
			var bones = skeleton.GetComponentsInChildren<Transform>(true).ToArray();

			Dictionary<int,int> newIdxMap = bones.Select( ( bone, idx ) => new KeyValuePair<int, int>(bone.name.GetHashCode(),idx )).ToDictionary(i=>i.Key,i=>i.Value);


			var bindPoses = bones.Select( i => Matrix4x4.identity).ToArray();
			{
				int meshId = 0;
				foreach( var m in meshes )
				{
					for( int idx = 0; idx < m.BoneNames.Length; ++idx )
					{			
						int oldIdx = oldIdxMapList[meshId][idx];
						int newIdx = newIdxMap[ oldIdx ];
						bindPoses[newIdx] = m.BindPoses[idx];
					}

					meshId ++;
				}
			}

			var conv = new System.Func<RelocatedSkinMeshObj.BoneWeight, Dictionary<int,int>, BoneWeight>( (w, oldIdMap) => {
				try {
					w.boneIndex0 = newIdxMap[oldIdMap[w.boneIndex0]];
					w.boneIndex1 = newIdxMap[oldIdMap[w.boneIndex1]];
					w.boneIndex2 = newIdxMap[oldIdMap[w.boneIndex2]];
					w.boneIndex3 = newIdxMap[oldIdMap[w.boneIndex3]];
				}
				catch {}
				return w.UnityBoneWeight;
			});


			int meshId2 = 0;
			foreach( var mesh in meshes )
			{			
				var skin = mesh.Skin;

				if( null == skin.sharedMesh)
				{
					meshId2 ++;
					continue;
				}

				var orgMesh = UnityEngine.Object.Instantiate( skin.sharedMesh );
				skin.sharedMesh = orgMesh;
				var count = orgMesh.boneWeights.Length;
				// ToArray runs the query at once, so meshId2 still holds this mesh's index when
				// the lambda reads it.
				orgMesh.boneWeights = mesh.OriginalBoneWight
					.Select( i => conv( i, oldIdxMapList[meshId2] ))
					.Take( count )
					.ToArray();

				skin.bones = bones;
				skin.sharedMesh.bindposes = bindPoses;
				var bounds = skin.sharedMesh.bounds;
				bounds.center = UnityEngine.Vector3.zero;
				bounds.extents = new Vector3( 3.0f, 3.0f, 3.0f );
				skin.sharedMesh.bounds = bounds;
				skin.localBounds = bounds;
				meshId2 ++;
			}

			return meshes;
		}

		// チェック処理
		public static bool validateSkinnedMeshe( RelocatedSkinMeshObj mesh )
		{
			if( null == mesh )
			{
				return true;
			}

			var skin = mesh.Skin;
			if(skin == null)
			{
				return true;
			}

			var weightCount = skin.sharedMesh.boneWeights.Length;
			if( weightCount != mesh.OriginalBoneWight.Length )
			{
				return false;
			}

			var dstWeight = skin.sharedMesh.boneWeights;
			var srcWeight = mesh.OriginalBoneWight;
			for( int i = 0; i < weightCount; ++i )
			{
				if( srcWeight[i].equal( ref dstWeight[i] ) )
				{
					continue;
				}
				return false;
			}

			return true;
		}

		static bool isTrueColorFormat( TextureFormat format )
		{
			// True only for the four uncompressed 8-bit-per-channel formats listed.
			return ( TextureFormat.RGB24 == format )
				|| ( TextureFormat.ARGB32 == format )
				|| ( TextureFormat.RGBA32 == format )
				|| ( TextureFormat.BGRA32 == format );
		}

		// 結合して１つのMeshにする
		public static SkinnedMeshRenderer mergeSkinnedMeshesCombine( IEnumerable<RelocatedSkinMeshObj> meshes, GameObject skeleton, bool isHumanoidAvatar, Dictionary<string,string> boneNames = null, int maxTextureSize = 2048 )
		{		
			// 古いインデックスマップ作成
			var oldIdxMapList= new List<Dictionary<int,int>>();
			foreach( var obj in meshes )
			{
				oldIdxMapList.Add( obj.BoneNames.Select(( name, idx ) => new KeyValuePair<int, int>( name.GetHashCode(), idx )).ToDictionary(i=>i.Value,i=>i.Key) );
			}

			// create new skeleton.
			var bones = skeleton.GetComponentsInChildren<Transform>(true).ToArray();

			Dictionary<int,int> newIdxMap = bones.Select( ( bone, idx ) => new KeyValuePair<int, int>(bone.name.GetHashCode(),idx )).ToDictionary(i=>i.Key,i=>i.Value);


			var bindPoses = bones.Select( i => Matrix4x4.identity).ToArray();
			int meshId = 0;
			{
				foreach( var m in meshes )
				{
					for( int idx = 0; idx < m.BoneNames.Length; ++idx )
					{			
						int oldIdx = oldIdxMapList[meshId][idx];
						int newIdx = newIdxMap[ oldIdx ];
						bindPoses[newIdx] = m.BindPoses[idx];
					}

					meshId ++;
				}
			}

			// ユニークしたシェーダーを集計する
			var shaderList = meshes.SelectMany( i => i.Skin.materials.Select( r => new CompareHolder<Shader>(r.shader) )).ToList();
			// Distinct uses CompareHolder's IEquatable, so shaders with the same name count as
			// one.
			var oprtShaderList = shaderList.Distinct().ToList();
			// For each material in mesh-then-material order, the index of its shader in the
			// distinct list; materials using shaders [A,B,A] give [0,1,0].
			var shaderIdxTbl = shaderList.Select(i=>oprtShaderList.FindIndex( r => r.Hash == i.Hash )).ToList();

			// ユニークしたテクスチャーを集計する
			var textureList = meshes.SelectMany( i => i.Skin.materials.Select( r => new CompareHolder<Texture2D>((r.mainTexture as Texture2D) ?? Texture2D.whiteTexture) )).ToList();
			// Textures are also made distinct by name; a material without a 2D main texture counts
			// as the white texture.
			var oprtTextureList = textureList.Distinct().ToList();


			// テクスチャーはウィドス降順にしないとパッキング処理が綺麗に敷き詰められない
			oprtTextureList.Sort( ( a, b ) => {
				// Sorts textures widest first. A material without a 2D main texture was gathered as
				// the white texture, so no Value is null here.
				return b.Value.width - a.Value.width;
			} );

			// テクスチャのIDテーブル作成
			var oprtTextureIdxTmp = textureList.Select( i=> oprtTextureList.FindIndex( r => r.Hash == i.Hash )).ToList();


			// 使用しているフォーマットのうち一つ目を使ってテクスチャを作る
			var compressTmp = new Texture2D( 64, 64, oprtTextureList.Select( i => i.Value.format).Distinct().First(), false );
			// テクスチャをパッキングする
			Rect[] oprtTextureTileTmp = compressTmp.PackTextures( oprtTextureList.Select(i=>i.Value).ToArray(), 0, maxTextureSize );

			// PackTextures resized compressTmp into the atlas itself. Its rects are in 0..1 UV
			// space, with no padding, one per distinct texture in the sorted order.
			var compressTexture = compressTmp;
			compressTmp = null;

			// メッシュリロケート情報

			// 頂点コピー
			// ボーンウェイトコピー
			// バインドポーズコピー
			System.Func<RelocatedSkinMeshObj.BoneWeight, Dictionary<int,int>, BoneWeight> conv = (w, oldIdMap) => {
				// As in the other merges, a failed lookup leaves later slots with their old
				// indices.
				try {
					w.boneIndex0 = newIdxMap[oldIdMap[w.boneIndex0]];
					w.boneIndex1 = newIdxMap[oldIdMap[w.boneIndex1]];
					w.boneIndex2 = newIdxMap[oldIdMap[w.boneIndex2]];
					w.boneIndex3 = newIdxMap[oldIdMap[w.boneIndex3]];
				}
				catch {}
				return w.UnityBoneWeight;
			};



			// Reset so it again indexes oldIdxMapList per mesh.
			meshId = 0;
			// インデックスバッファ
			int combinedMeshId = 0;
			// Running start position in the concatenated index list; together with vertCount it
			// keeps sub-ranges aligned with optIndexBuffers.
			int nextTriIndrBase = 0;
			int vertCount = 0;

			var optWeights = new List<BoneWeight>();
			var optVertices = new List<Vector3>();
			var optNormal = new List<Vector3>();
			var optTangents = new List<Vector4>();
			var optColors = new List<Color>();



			var optIndexBuffers = new List<int>();

			// One list of index ranges per distinct shader, later turned into that shader's
			// submesh.
			var combinedMeshTriIndBaseList = oprtShaderList.Select( i=>new List<MeshGroup>()).ToList();

			var optTCoords = new List<Vector2>();

			foreach( var mesh in meshes )
			{			
				var skin = mesh.Skin;

				var orgMesh = skin.sharedMesh;
				// A mesh with no shared mesh adds nothing; meshId still advances so later meshes
				// use their own bone maps.
				if( null == orgMesh )
				{
					meshId ++;
					continue;
				}

				// テクスチャのパッキング座標を反映する
				var optText = new Vector2[orgMesh.uv.Length];
				// Mesh.triangles joins all submeshes in order; offsetting by vertCount points into
				// the merged vertex list, so index 5 of a mesh after 100 vertices becomes 105.
				optIndexBuffers.AddRange( orgMesh.triangles.Select( i => i + vertCount ));
				int subMeshCount = orgMesh.subMeshCount;
				for( int subMeshIdx = 0; subMeshIdx < subMeshCount; ++subMeshIdx )
				{
					var srcIndexBuffer = orgMesh.GetTriangles(subMeshIdx);
					var optUV = orgMesh.uv;

					// combinedMeshId advances once per submesh and indexes the per-material
					// tables, so submesh i of a mesh is paired with its material i.
					var optTile = oprtTextureTileTmp[ oprtTextureIdxTmp[combinedMeshId] ];
					for( int idx = 0; idx < srcIndexBuffer.Length; ++idx )
					{
						// Maps a 0..1 UV into the tile: tile x 0.5..1 with u 0.2 gives 0.6.
						// Mathf.Lerp clamps, so tiling UVs outside 0..1 are clamped to the tile
						// edge.
						float globalUVx = Mathf.Lerp( optTile.xMin, optTile.xMax, optUV[ srcIndexBuffer[idx] ].x);
						float globalUVy = Mathf.Lerp( optTile.yMin, optTile.yMax, optUV[ srcIndexBuffer[idx] ].y);
						optText[ srcIndexBuffer[idx] ] = new Vector2( globalUVx, globalUVy );
					}


					// 結合するサブメッシュを抽出
					int triCount2 = srcIndexBuffer.Length;
					// count is a number of indices, three per triangle, starting at
					// nextTriIndrBase in the concatenated list.
					combinedMeshTriIndBaseList[shaderIdxTbl[combinedMeshId]].Add( new MeshGroup( nextTriIndrBase, triCount2 ) );
					
					nextTriIndrBase += triCount2;
					combinedMeshId++;
				}

				// Converted with this mesh's own bone map. Unlike the other merges there is no
				// Take, so the count follows OriginalBoneWight.
				optWeights.AddRange(mesh.OriginalBoneWight.Select( i => conv(i, oldIdxMapList[meshId])));
				optTCoords.AddRange( optText );


				var mtx = skin.transform.localToWorldMatrix;


				optVertices.AddRange( orgMesh.vertices );
				// Missing or mismatched normals and tangents are zero-filled so every attribute
				// list stays aligned with the vertex list.
				optNormal.AddRange( ( orgMesh.normals.Length == orgMesh.vertexCount )
					? orgMesh.normals
					: Enumerable.Repeat( Vector3.zero, orgMesh.vertexCount ));
				optTangents.AddRange( ( orgMesh.tangents.Length == orgMesh.vertexCount )
					? orgMesh.tangents
					: Enumerable.Repeat( Vector4.zero, orgMesh.vertexCount ));
				// 頂点カラー
				// 初期値は全部１にしておかないと正しく表示されない
				optColors.AddRange( ( orgMesh.colors.Length != 0 )
					? orgMesh.colors
					: Enumerable.Repeat( Color.white, orgMesh.vertices.Length ));


				// Advances the offset used for the next mesh's indices.
				vertCount += orgMesh.vertices.Length;
				meshId ++;
			}

			// 新しいメッシュ
			var newMesh = new UnityEngine.Mesh();

			// 新しいスキン
			var newSkin = new GameObject( "newSkin" ).AddComponent<SkinnedMeshRenderer>();
			newSkin.sharedMesh = newMesh;
			newSkin.receiveShadows = false;
			newSkin.useLightProbes = false;

			// Bone2 limits skinning to two bone influences per vertex.
			newSkin.quality = SkinQuality.Bone2;

			// Vertices are set before triangles so the indices have vertices to refer to.
			newSkin.sharedMesh.vertices = optVertices.ToArray();
			newSkin.sharedMesh.normals = optNormal.ToArray();
			newSkin.sharedMesh.tangents = optTangents.ToArray();
			newSkin.sharedMesh.colors = optColors.ToArray();
			newSkin.sharedMesh.uv = optTCoords.ToArray();
			newSkin.sharedMesh.boneWeights = optWeights.ToArray();
			// First stored as one submesh, then read back below and split per shader.
			newSkin.sharedMesh.triangles = optIndexBuffers.ToArray();


			// インデックスバッファを積む
			var triArrayList = newSkin.sharedMesh.triangles;
			var optIndexBufferList = combinedMeshTriIndBaseList.Select( i => new List<int>() ).ToList();
			// For shader A with ranges (0,36) and (90,12), submesh 0 gets indices 0–35 followed by
			// 90–101.
			newSkin.sharedMesh.subMeshCount = combinedMeshTriIndBaseList.Count;
			for( int matId = 0; matId < combinedMeshTriIndBaseList.Count; ++matId)
			{
				var triIndList = combinedMeshTriIndBaseList[matId];
				for( int triIndBaseIdx = 0; triIndBaseIdx < triIndList.Count; ++triIndBaseIdx )
				{
					var triBase = triIndList[triIndBaseIdx];
					optIndexBufferList[matId].AddRange( triArrayList.Skip(triBase.startIdx).Take(triBase.count) );
				}
			}


			for( int idx = 0; idx < optIndexBufferList.Count; ++idx )
			{
				newSkin.sharedMesh.SetTriangles( optIndexBufferList[idx], idx );
			}

			// テクスチャのパッキングによりタイル配置が変わったのでマテリアルを作り直す
			System.Func<Shader,Texture2D,Material> func = (s,t) => {
				return new Material( s ){ mainTexture = t };
			};
			// Each material keeps only the shader and the atlas; other properties of the original
			// materials are not copied.
			newSkin.materials = oprtShaderList.Select( s => func(s.Value, compressTexture) ).ToArray();

			// スキン構造のコピー
			newSkin.bones = bones;

			newSkin.sharedMesh.bindposes = bindPoses;
			newSkin.sharedMesh.RecalculateBounds();

			// Passing true frees the CPU-side copy, so the mesh can no longer be read from script
			// afterwards.
			newSkin.sharedMesh.UploadMeshData( true );

			return newSkin;
		}

		// 削除処理
		// マテリアルとそのテキスチャとスキンメッシュを削除する
		public static void removeCombineSkinnedMesh( SkinnedMeshRenderer skin )
		{
			// Returns early for a missing or destroyed renderer.
			if( null == skin || null == skin.gameObject )
			{
				return;
			}


			// textureを削除
			Array.ForEach(skin.materials, i => {
				if( null != i.mainTexture )
				{
					GameObject.Destroy( i.mainTexture );
				}
			});
			// materialを削除
			Array.ForEach(skin.materials, i => {
				GameObject.Destroy( i );
			});

			GameObject.Destroy( skin.sharedMesh );
			skin.sharedMesh = null;
			GameObject.Destroy( skin.gameObject );
		}


		// 結合できないスケルトン構造を元に戻す
		public static List<KeyValuePair<Transform,Transform>> mergeSkeleton( GameObject lhs, GameObject rhs )
		{
			// A missing rhs or the same object gives an empty list and changes nothing.
			if( null == rhs )
			{
				return new List<KeyValuePair<Transform,Transform>>();
			}
			if( lhs == rhs )
			{
				return new List<KeyValuePair<Transform, Transform>>();
			}

			// 親付けし直すボーンの単純化
			// ボーンがあれば再設定
			// なければ構造ごと移動

			// 補正が必要なボーンの選定
			// lhsにないボーンを調査する

			var lhsLut = lhs.GetComponentsInChildren<Transform>(true).Select(i=>i).ToDictionary(i=>i.gameObject.name,i=>i);
			var fixBones = rhs.GetComponentsInChildren<Transform>(true).Where( i =>
				// 親がない(ルート）は対象ではない
				( null != i.parent )
				// 親があって
				// 親はリストにあるのに
				// 自身がリストにない
				&& lhsLut.ContainsKey( i.parent.name )
				&& null == lhsLut[i.parent.name].Find( i.name )
			).ToList();

			// 補正データ
			var fixData = fixBones.Select( i => new KeyValuePair<Transform, Transform>(i.parent, i)).ToList();

			// オリジナルのルートに張り直す
			fixBones.ForEach( i => i.SetParent( lhsLut[i.parent.name], false ));
			
			// Pairs were captured before reparenting, so Key is the original rhs parent.
			return fixData;
		}


		/// <summary>
		/// Picks the generic or humanoid builder from the flag.
		/// </summary>
		public static Avatar createAvatar( GameObject rootObj, bool humanoidAvatar = false, Dictionary<string,string> boneNames = null ) 
		{
			if( false == humanoidAvatar ){
				return createGenericAvatar(rootObj);
			}
			else if( humanoidAvatar ){
				return createHumanoidAvatar(rootObj, boneNames);
			}
			return null;
		}

		/// <summary>
		/// Detaches the root and resets its local transform to identity so the avatar is built from
		/// the hierarchy at the origin, then restores the parent and the saved local position,
		/// rotation and scale.
		/// </summary>
		public static Avatar createGenericAvatar( GameObject rootObj )
		{
			Avatar avatar = null;

			var pTr = rootObj.transform.parent;

			var pos = rootObj.transform.localPosition;
			var rot = rootObj.transform.localRotation;
			var scale = rootObj.transform.localScale;

		    rootObj.transform.parent        = null;
		    rootObj.transform.localPosition = new Vector3(0,0,0);
            rootObj.transform.localRotation = new Quaternion(0,0,0,1);
            rootObj.transform.localScale    = new Vector3(1,1,1);


			avatar = AvatarBuilder.BuildGenericAvatar( rootObj, null );

            rootObj.transform.parent = pTr;
		    rootObj.transform.localPosition = pos;
            rootObj.transform.localRotation = rot;
            rootObj.transform.localScale = scale;


			return avatar;
		}

		/// <summary>
		/// boneNames maps a Unity human bone name to a transform name; a null map throws at the
		/// first lookup.
		/// </summary>
		public static Avatar createHumanoidAvatar( GameObject rootObj, Dictionary<string,string> boneNames = null )
		{
		    var humanDescription = new HumanDescription();


		   	var orgScale = rootObj.transform.localScale;


		        // Only the root scale is reset here, so skeleton entries record each transform's
		        // local pose with the root at unit scale.
		        rootObj.transform.localScale    = new Vector3(1,1,1);

		    var skeletonBone = rootObj.GetComponentsInChildren<Transform>(true).Select( i => {
		        var skeleton = new SkeletonBone();
		        skeleton.name = i.name;
		        skeleton.position = i.localPosition;
		        skeleton.rotation = i.localRotation;
		        skeleton.scale = i.localScale;
		        return skeleton;
		    }).ToArray();
		    var humanBooneNames = HumanTrait.BoneName;
		    var humanBones = new List<HumanBone>();

		    for (int i = 0; i < humanBooneNames.Length; i++)
		    {
		        // Throws if any bone Unity marks as required has no entry in boneNames; optional
		        // bones are simply skipped.
		        if (HumanTrait.RequiredBone(i) && (false == boneNames.ContainsKey(humanBooneNames[i])))
		        {
		            throw new System.Exception("humanBoneName is not found : " + humanBooneNames[i]);
		        }

		        if (boneNames.ContainsKey(humanBooneNames[i]))
		        {
		            var bone = new HumanBone();
		            bone.humanName = humanBooneNames[i];
		            bone.boneName = boneNames[humanBooneNames[i]];
		            bone.limit.useDefaultValues = true;
		            humanBones.Add(bone);
		        }
		    }

		    humanDescription.upperArmTwist = 0.5f;
		    humanDescription.lowerArmTwist = 0.5f;
		    humanDescription.upperLegTwist = 0.5f;
		    humanDescription.lowerLegTwist = 0.5f;
		    humanDescription.armStretch = 0.05f;
		    humanDescription.legStretch = 0.05f;
		    humanDescription.feetSpacing = 0.0f;
		    humanDescription.hasTranslationDoF = false;

		    humanDescription.human = humanBones.ToArray();
		    humanDescription.skeleton = skeletonBone;


			var pTr = rootObj.transform.parent;
			// SetParent(null) keeps the world pose; the parent is restored after the build.
			rootObj.transform.SetParent( null );
			var avatar = AvatarBuilder.BuildHumanAvatar(rootObj, humanDescription );

		        rootObj.transform.localScale = orgScale;
			rootObj.transform.SetParent( pTr );

		    return avatar;
		}


		static KeyValuePair<CombineInstance[], Material[]> _bakeMesh( SkinnedMeshRenderer skin )
		{
			// BakeMesh snapshots the current skinned pose into a new mesh in renderer space;
			// localToWorldMatrix then places it in world space.
			var newMesh = new UnityEngine.Mesh();
			skin.BakeMesh( newMesh );

			var combine = Enumerable.Range( 0, newMesh.subMeshCount ).Select( i => new CombineInstance() {
				mesh = newMesh,
				subMeshIndex = i,
				transform = skin.localToWorldMatrix
			}).ToArray();

			return new KeyValuePair<CombineInstance[], Material[]>( combine, skin.sharedMaterials );
		}

		/// <summary>
		/// Returns the shared empty pair when there is no renderer or MeshFilter; such pairs are
		/// filtered out by the caller's length check.
		/// </summary>
		static KeyValuePair<CombineInstance[], Material[]> _bakeMesh( MeshRenderer renderer )
		{
			if( null == renderer )
			{
				return emptyCombineInstance_g;
			}
			var meshFilter = renderer.GetComponent<MeshFilter>();
			if( null == meshFilter )
			{
				return emptyCombineInstance_g;
			}

			var mtx = meshFilter.transform.localToWorldMatrix;
			// The filter's shared mesh is used directly, not copied.
			var newMesh = meshFilter.sharedMesh;


			var combine = Enumerable.Range( 0, newMesh.subMeshCount ).Select( i => new CombineInstance() {
				mesh = newMesh,
				subMeshIndex = i,
				transform = mtx
			}).ToArray();

			return new KeyValuePair<CombineInstance[], Material[]>( combine, renderer.materials );
		}

		public static KeyValuePair<CombineInstance[], Material[]>[] collectCombineMeshElements( IEnumerable<Renderer> renderers )
		{
			// Only renderers active in the hierarchy are used. Any renderer that is neither
			// skinned nor a MeshRenderer casts to null and yields an empty pair.
			var combineInstanceArrayList = renderers.Where( i => i.gameObject.activeInHierarchy ).Select( i => {

				var skin = i as SkinnedMeshRenderer;
				return ( null != skin )
					? _bakeMesh( skin )
					: _bakeMesh( i as MeshRenderer );

			}).Where( p => 0 < p.Key.Length ).ToArray();
			return combineInstanceArrayList;
		}

		/// <summary>
		/// With useMatrices true the result is in world space. With isMergeSubMeshes false each
		/// instance stays its own submesh, so the materials array lines up one-to-one with
		/// submeshes.
		/// </summary>
		public static KeyValuePair<UnityEngine.Mesh, Material[]> createCombineBakeMesh( IEnumerable<Renderer> renderers, bool isMergeSubMeshes = false )
		{
			var combineInstanceArrayList = collectCombineMeshElements( renderers );

			var combine = combineInstanceArrayList.SelectMany( i => i.Key ).ToArray();
			var materials = combineInstanceArrayList.SelectMany( i => i.Value ).ToArray();

			var combinedMesh = new UnityEngine.Mesh();
			combinedMesh.CombineMeshes( combine, isMergeSubMeshes, true );
			combinedMesh.RecalculateBounds();

			// Frees the CPU-side copy, making the returned mesh unreadable from script.
			combinedMesh.UploadMeshData( true );


			return new KeyValuePair<UnityEngine.Mesh, Material[]>( combinedMesh, materials );
		}

		/// <summary>
		/// Equality and hash both use the hash of the object's name, so distinct objects with equal
		/// names are merged by Distinct; a null Value leaves Hash at 0.
		/// </summary>
		struct CompareHolder<T>  : IEquatable<CompareHolder<T>> where T:UnityEngine.Object {
			public CompareHolder( T val )
			{
				this = default(CompareHolder<T>);

				Value = val;
				if( null != val)
				{
					Hash = val.name.GetHashCode();
				}
			}

			public T Value { get; private set; }
			public int Hash { get; private set; }

			public override int GetHashCode()
			{
				return Hash;
			}

			
			bool IEquatable<CompareHolder<T>>.Equals(CompareHolder<T> other)
			{
				// 名前が同じなら同一とみなす
				return Hash == other.Hash;
			}
		}

		/// <summary>
		/// Two matrices are equal when each of the 16 elements differs by at most 1e-5.
		/// </summary>
		struct CompareMtxHolder  : IEquatable<CompareMtxHolder> {
			public CompareMtxHolder( Matrix4x4 val )
			{
				this = default(CompareMtxHolder);

				Value = val;
			}

			public Matrix4x4 Value { get; private set; }

			
			bool IEquatable<CompareMtxHolder>.Equals(CompareMtxHolder other)
			{
				const float epsilon = 0.00001f;
				for( int i = 0; i < 16; ++i )
				{
					if( epsilon < Mathf.Abs( Value[i] - other.Value[i]))
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// A range in the concatenated index list: first index and number of indices.
		/// </summary>
		struct MeshGroup {
			public int startIdx;
			public int count;

			public MeshGroup( int startIdx, int count )
			{
				this.startIdx = startIdx;
				this.count = count;
			}
		}

		static KeyValuePair<CombineInstance[], Material[]>[] emptyCombineInstanceArray_g = new KeyValuePair<CombineInstance[], Material[]>[]{};
		/// <summary>
		/// Shared empty result whose zero-length array lets collectCombineMeshElements drop it.
		/// </summary>
		static KeyValuePair<CombineInstance[], Material[]> emptyCombineInstance_g = new KeyValuePair<CombineInstance[], Material[]>(
			new CombineInstance[0],
			new Material[0] );
	}
}
