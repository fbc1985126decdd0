/*
 * Base particle asset with a one-time setup flag, a sprite scale and a collision radius. Its
 * nested SpriteData converts a sprite's rect into a square quad in world units and matching
 * texture UVs.
 */
using System;
using UnityEngine;


namespace Shooting.ParticleBase
{
	public abstract class ModelInfo : ScriptableObject
	{
		[NonSerialized]
		private bool		isInit_;
		[SerializeField]
		private float		spScale_ = 0.06f;


		public float		colRadius = 0.25f;


		protected ModelInfo() { }


		public virtual bool trySetup()
		{
			// Only the first call on an instance returns true, which lets subclasses build derived
			// data once; isInit_ is not serialized, so it starts false whenever the asset is
			// loaded.
			if (isInit_)
			{
				return false;
			}
			isInit_ = true;

			return true;
		}


		public class SpriteData
		{
			public readonly Sprite		sprite;

			public readonly Vector2[]	vertAry;
			public readonly Vector2[]	uvAry;


			public	SpriteData(Sprite sprite, ModelInfo info)
			{
				this.sprite = sprite;


				Texture2D t = sprite.texture;
				Rect r = sprite.rect;

				var dManager = Shooting.Instance.DisplayManager;
				// World units per source pixel times spScale_: an orthographic size of 5, a source
				// height of 1000 and spScale_ 0.06 give 0.0006.
				var pixelScale = dManager.MainCamera.orthographicSize * 2.0f / dManager.TvResoSrc.y * info.spScale_;


				vertAry = new Vector2[4];
				// Both axes use the rect width, so the quad is always square; a 64-pixel-wide
				// sprite at 0.0006 spans ±0.0192.
				vertAry[0] = new Vector2(-r.width / 2.0f, -r.width / 2.0f) * pixelScale;
				vertAry[1] = new Vector2(r.width / 2.0f, -r.width / 2.0f) * pixelScale;
				vertAry[2] = new Vector2(-r.width / 2.0f, r.width / 2.0f) * pixelScale;
				vertAry[3] = new Vector2(r.width / 2.0f, r.width / 2.0f) * pixelScale;


				uvAry = new Vector2[4];
				// UVs are the rect corners divided by the texture size, in the same corner order
				// as vertAry.
				uvAry[0] = new Vector2((float) r.xMin / (float) t.width, (float) r.yMin / (float) t.height);
				uvAry[1] = new Vector2((float) r.xMax / (float) t.width, (float) r.yMin / (float) t.height);
				uvAry[2] = new Vector2((float) r.xMin / (float) t.width, (float) r.yMax / (float) t.height);
				uvAry[3] = new Vector2((float) r.xMax / (float) t.width, (float) r.yMax / (float) t.height);

			}
		}
	}
}
