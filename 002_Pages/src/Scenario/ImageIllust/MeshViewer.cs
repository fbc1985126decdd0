/*
 * Shows an image on a quad mesh in this object's MeshFilter, sized from the texture's aspect ratio
 * and the given scale. setup runs the same fader chain as ImageViewer, then reads the loaded
 * texture back from the fader to place the vertices. The mesh is built on the first call; later
 * calls only move its vertices.
 */
using UnityEngine;
using UniRx;

namespace Scenario.ImageIllust
{
	/// <summary>
	/// 指定オブジェクトにメッシュ描画での表示
	/// </summary>
	public sealed class MeshViewer : Base
	{
		//-----------------------------------------------------------------
		// メンバー変数の宣言
		//-----------------------------------------------------------------
		private Renderer renderer_;
		/// <summary>
		/// Set after the first mesh is built, so later calls reuse filter.sharedMesh.
		/// </summary>
		private bool isCreated_ = false;

		//-----------------------------------------------------------------
		// 公開インターフェース
		//-----------------------------------------------------------------
		public override IObservable<Unit> setup(uint id, float scale, AdjustType adjustType)
		{
			if (0 != id)
			{
				var tbl = Singleton<Scenario_ImageTableAccessor>.Instance;
				return Observable.Create<Unit>
					(obs =>
					{
						return Observable.ReturnUnit()
							.Do(_ => { ufadeCtrl_.Cutoff = 1.0f; })
							.SelectMany(ufadeCtrl_.setup(tbl.getUfadeId(id)))
							.SelectMany(_ => ufadeCtrl_.setTexture(tbl.getTextureName(id), Common.UniversalFader.UniversalFadeCtrl.TexType.Main))
							// UniversalFaderのテクスチャを利用して調整させている
							.Do(_ => { updateMesh(ufadeCtrl_.getTexture(ufadeCtrl_.PropHashMainTex), scale, adjustType); })
							.SelectMany(_ => fade(1.0f, 0.0f, 0.0f), false)
							.Select(_ => Unit.Default)
							.Subscribe(obs);
					});
			}
			return Observable.ReturnUnit();
		}

		private void updateMesh(Texture tex, float scale, AdjustType adjustType)
		{
			float x = 1.0f;
			float y = 1.0f;
			// The shorter side becomes 1 and the longer side the ratio: a 200x100 texture gives x
			// 2 and y 1.
			if (tex.width < tex.height) { y = ((float)tex.height / (float)tex.width); }
			else if (tex.height < tex.width) { x = ((float)tex.width / (float)tex.height); }

			// 倍率設定
			if (adjustType == AdjustType.Scale)
			{
				x *= scale;
				y *= scale;
			}
			else if (adjustType == AdjustType.VSync)
			{
				// y becomes scale and x keeps the aspect: with x 2, y 1 and scale 3, yz is 3, so y
				// is 3 and x is 6.
				float yz = scale / y;
				y = scale;
				x *= yz;
			}
			else if (adjustType == AdjustType.HSync)
			{
				// With x 2, y 1 and scale 3, xz is 1.5, so x is 3 and y is 1.5.
				float xz = scale / x;
				x = scale;
				y *= xz;
			}

			// 頂点更新
			Vector3[] vertices = new Vector3[4];
			// The quad lies flat in the XZ plane at y 0, centred on the object's origin.
			vertices[0] = new Vector3((x *  0.5f), (0.0f), (y *  0.5f));
			vertices[1] = new Vector3((x *  0.5f), (0.0f), (y * -0.5f));
			vertices[2] = new Vector3((x * -0.5f), (0.0f), (y * -0.5f));
			vertices[3] = new Vector3((x * -0.5f), (0.0f), (y *  0.5f));

			var filter = gameObject.GetComponent<MeshFilter>();
			if (!isCreated_)
			{
				// メッシュ作成
				// MeshにRectTransformの概念がないようでサイズ等指定できないため頂点を直接弄っている
				int[] indices = new int[6]{ 0, 1, 2, 0, 2, 3 };
				Vector2[] uv = new Vector2[4]
				{
					new Vector2(0, 0),
					new Vector2(0, 1),
					new Vector2(1, 1),
					new Vector2(1, 0)
				};

				Mesh m = new Mesh();
				m.name = "plane";
				m.vertices = vertices;
				m.triangles = indices;
				m.colors = null;
				m.uv = uv;
				// Bounds are fixed at a 100-unit cube and are not recomputed when the vertices
				// change.
				m.bounds = new Bounds(Vector3.zero, Vector3.one * 100);
				filter.sharedMesh = m;
				isCreated_ = true;
			}

			// Runs on every call, including the first, so changes to scale or texture resize the
			// existing mesh.
			filter.sharedMesh.vertices = vertices;
		}
	}
}
