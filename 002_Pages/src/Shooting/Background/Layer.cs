/*
 * A scrolling background layer. setup caches the renderer and the main-texture property id and
 * picks a random starting position. update, called each frame by Root, scrolls the texture's V
 * offset in whole-source-pixel steps. When a vertical range is set, it also moves the layer and
 * snaps it to the pixel grid.
 */
using UnityEngine;
using UnityEngine.Serialization;
using PMath;

namespace Shooting.Background
{
	public class Layer : MonoBehaviourEx
	{
		[SerializeField] private float posScrlSpd_ = 0f;
		[FormerlySerializedAs("speed_")][SerializeField] private float uvSpd_ = 0.1f;
		[FormerlySerializedAs("scale_")][SerializeField] private float uvScale_ = 1f;
		[SerializeField] private Vector2 posScrlMin_ = new Vector2(0f, 0f);
		[SerializeField] private Vector2 posScrlMax_ = new Vector2(0f, 0f);

		public void setup()
		{
			rend_ = base.GetComponent<Renderer>();
			// The property id is static, shared by every layer, and reassigned on each setup.
			sNHashMainTex_g = Shader.PropertyToID("_MainTex");
			pos_ = new Vector2(Random.Range(posScrlMin_.x, posScrlMax_.x), Random.Range(posScrlMin_.y, posScrlMax_.y));
		}

		public void update(float dt)
		{
			var mgr = Shooting.Instance.DisplayManager;
			var res = mgr.TvResoSrc;

			// スクロール
			{
				// uv
				var scl = res.y / uvScale_;
				// Truncating to an int quantises the offset to steps of 1/scl. For example, with
				// res.y 240, uvScale_ 1, uvSpd_ 0.1 and Time.time 10: 240/240 gives 1.0, which
				// Repeat turns into 0.
				float v = (int)(Time.time * uvSpd_ * scl) / scl;
				v = Mathf.Repeat(v, 1f);
				var offset = new Vector2(0f, v);
				rend_.material.SetTextureOffset(sNHashMainTex_g, offset);
				// POS ピクセルパーフェクトになるよう調整
				if(posScrlMin_.y < posScrlMax_.y) {
					pos_ += new Vector2(0f, posScrlSpd_ * dt);
					// When y leaves the range, a new random x is picked and y is passed to
					// Statics.wrap with the range bounds.
					if(pos_.y < posScrlMin_.y || posScrlMax_.y < pos_.y) {
						pos_.x = Random.Range(posScrlMin_.x, posScrlMax_.x);
						pos_.y = Statics.wrap(pos_.y, posScrlMin_.y, posScrlMax_.y);
					}
					// pos_ is in screen-height units: it is rounded to the source-resolution pixel
					// grid, then scaled by the camera's visible height (orthographicSize × 2).
					transform.localPosition = 
						new Vector2
						(
							Mathf.Round(pos_.x * mgr.TvResoSrc.x) / mgr.TvResoSrc.x,
							Mathf.Round(pos_.y * mgr.TvResoSrc.y) / mgr.TvResoSrc.y
						) * (mgr.MainCamera.orthographicSize * 2f);
				}
			}
		}

		private static int sNHashMainTex_g;
		private Renderer rend_;
		private Vector2 pos_;
	} // class Layer
} // namespace Shooting.Background
