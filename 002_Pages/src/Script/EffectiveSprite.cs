/*
 * Wraps a UI RawImage, created from a prefab in an asset bundle, that shows a texture and is sized
 * by one of three layout types. An EffectiveAnimation component is added to the same object. The
 * constructor loads the prefab and parents it. It then assigns the texture, sizes the rect for the
 * type and attaches the animation with that size. Playback, visibility and teardown forward to the
 * image or the animation. If the prefab or the RawImage is missing, setup returns early and both
 * fields stay null, a state that clear accepts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Script {
	public class EffectiveSprite : EffectiveEntity.Interface {
		public static readonly string bundleName_g = "layouterAssets.unity3d";
		/// <summary>
		/// Indexed by (int)Type, so the order must match the enum: Plane=0 is plane1, Character=1
		/// is sprite1 and BG=2 is bg1.
		/// </summary>
		private static readonly string[] spritePrefabNames_g = new string[] { "layouterAssets_plane1", "layouterAssets_sprite1", "layouterAssets_bg1" };
		private static readonly float baseAspect_g = (16.0f/9.0f);

		public enum Type {
			Plane,
			Character,
			BG
		}

		private RawImage sprite_;
		private EffectiveAnimation animation_;
		private Color color_ = Color.white;

		public EffectiveSprite(Type type, Texture2D texture, Transform parent) {
			setup(type, texture, Color.white, parent);
		}

		private void setupPlane1() {
			sprite_.rectTransform.sizeDelta = Configs.BaseScreenSize;
		}

		private void setupSprite1() {
			Texture tex = sprite_.texture;
			// Character sprites take the texture's pixel size, so a 512x1024 texture gives a
			// 512x1024 rect.
			sprite_.rectTransform.sizeDelta = new Vector2((float)tex.width, (float)tex.height);
		}

		private void setupBg1() {
			Vector2 size = Configs.BaseScreenSize;
			// The width is derived from the height at 16:9 and ignores the configured width, so a
			// height of 1080 gives a width of 1920.
			size.x = size.y * baseAspect_g;
			sprite_.rectTransform.sizeDelta = size;
		}

		private void setup(Type type, Texture2D texture, Color color, Transform parent) {
			GameObject prefab = SceneResources.load<GameObject>(bundleName_g, spritePrefabNames_g[(int)type]);
			if (null == prefab) {
				return;
			}
			GameObject obj = Object.Instantiate<GameObject>(prefab);
			sprite_ = obj.GetComponent<RawImage>();
			if (null == sprite_) {
				return;
			}
			var rect = sprite_.rectTransform;
			// Passing false keeps the prefab's local layout relative to the new parent instead of
			// its world position.
			rect.SetParent(parent, false);
			rect.localPosition = Vector3.zero;
			// This changes the wrap mode on the caller's texture object itself.
			texture.wrapMode = TextureWrapMode.Clamp;
			sprite_.texture = texture;

			switch(type) {
				case Type.Plane:
					setupPlane1();
				break;
				case Type.Character:
					setupSprite1();
				break;
				case Type.BG:
					setupBg1();
				break;
			}

			// サイズを変更する前の値で生成するので
			Vector2 size = rect.sizeDelta;
			animation_ = sprite_.gameObject.AddComponent<EffectiveAnimation>();
			animation_.setup(size.x, size.y, color_);
		}

		public Texture Image {
			get {
				return sprite_.texture;
			}
		}

		public void clear() {
			if (null == sprite_) {
				return;
			}
			animation_.stop();
			// animation_ was added to sprite_'s own game object, so both Destroy calls target the
			// same object.
			Object.Destroy(animation_.gameObject);
			Object.Destroy(sprite_.gameObject);
			sprite_ = null;
			animation_ = null;
		}

		public void play(int id, float sec) {
			animation_.play(id, sec);
		}
			
		public void stop() {
			animation_.stop();
		}

		public bool IsPlaying {
			get {
				return animation_.IsPlaying;
			}
		}

		public bool Visible {
			get {
				return sprite_.enabled;
			}
			set {
				sprite_.enabled = value;
			}
		}

		public EffectiveAnimation Animation {
			get {
				return animation_;
			}
		}
	}
}
