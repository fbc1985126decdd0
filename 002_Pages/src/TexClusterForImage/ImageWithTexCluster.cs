/*
 * Shows a texture borrowed from a ManagerRoot in the attached RawImage. load releases any earlier
 * image, builds a key from the two names, hides the image and binds through the root, and the
 * subscription records which manager holds the texture. release cancels a pending load and returns
 * the held texture. forceRelease also clears the texture, so the image stays hidden until the next
 * load. setup must come before load, because load uses root_.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using PMath;

namespace TexClusterForImage
{
	/// <summary>
	/// ManagerRoot からテクスチャを借りて表示する RawImage。setup の後に load で表示する画像を決め、
	/// release / forceRelease で返す
	/// </summary>
	[RequireComponent(typeof(RawImage))]
	public sealed class ImageWithTexCluster : MonoBehaviourEx
	{
		private ManagerRoot root_;
		private ManagerBase holder_;
		private IDisposable loadHdl_;
		private RawImage image_;

		public RawImage RawImage { get { return image_ ?? (image_ = GetComponent<RawImage>()); } }
		public bool IsInitiaized { get { return root_ != null; } }
		public ManagerRoot.HandlerState CurrentState { get; private set; }
		public UInt64 TexKey { get; private set; }

		public static UInt64 calcKey(string texName, string abName)
		{
			// The bundle name's CRC32 fills the high 32 bits and the texture name's CRC32 the low
			// 32, so one texture name in two bundles gives two keys; a null name hashes as empty.
			return ((UInt64)CRC32.compute(abName ?? string.Empty) << 32) | CRC32.compute(texName ?? string.Empty);
		}

		public void setup(ManagerRoot root)
		{
			release();
			root_ = root;
		}

		/// <summary>abName を省くとテクスチャ名と同じ名前のアセットバンドルから読む</summary>
		public void load(string texName, string abName = null)
		{
			release();
			abName = abName ?? texName;
			var key = calcKey(texName, abName);
			TexKey = key;
			CurrentState = ManagerRoot.HandlerState.Loading;
			RawImage.enabled = false;
			// Both handlers clear loadHdl_, so a later release does not dispose a finished load.
			// On error holder_ stays null and the image stays disabled.
			loadHdl_ = root_.bind(key, texName, abName, RawImage).Subscribe(m => {
				loadHdl_ = null;
				holder_ = m;
				CurrentState = m != null ? ManagerRoot.HandlerState.Complete : ManagerRoot.HandlerState.NoImage;
				RawImage.enabled = m != null;
			}, e => {
				loadHdl_ = null;
				CurrentState = ManagerRoot.HandlerState.NoImage;
				Debug.LogWarning(e.Message);
			});
		}

		/// <summary>読み込み中なら取り止め、表示中の画像を返す</summary>
		public void release()
		{
			if (loadHdl_ != null) { loadHdl_.Dispose(); loadHdl_ = null; }
			if (holder_ != null) { holder_.unbind(TexKey); holder_ = null; }
			CurrentState = ManagerRoot.HandlerState.NoImage;
		}

		/// <summary>release に加えて表示も消す</summary>
		public void forceRelease()
		{
			release();
			// release alone keeps the old TexKey; this also resets it to 0.
			TexKey = 0;
			RawImage.texture = null;
			RawImage.enabled = false;
		}

		private void OnDestroy()
		{
			release();
		}
	}
}
