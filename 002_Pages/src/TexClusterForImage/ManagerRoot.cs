/*
 * Finds or loads a texture for a key and gives it to the first manager that can hold it, trying
 * the merged manager before the direct one. bind answers at once for a key that is already held.
 * Otherwise it loads through loadTextureCore and checks the managers again before binding the new
 * texture. update commits the merged pixels, and unloadUnused and Dispose go to both managers.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace TexClusterForImage
{
	/// <summary>
	/// 画像をテクスチャ名とアセットバンドル名で読み込み、小さな物は共有テクスチャに、入らない物は
	/// そのまま持って ImageWithTexCluster に表示させる
	/// </summary>
	public sealed partial class ManagerRoot : IDisposable
	{
		public enum HandlerState
		{
			NoImage,
			Loading,
			Complete,
		}

		private readonly ManagerOfMergedTex merged_;
		private readonly ManagerBase[] managers_;

		public ManagerRoot(ManagerOfMergedTex merged, ManagerOfDirect direct)
		{
			merged_ = merged;
			managers_ = new ManagerBase[] { merged, direct };
		}

		public void update()
		{
			merged_.update();
		}

		public void unloadUnused()
		{
			foreach (var m in managers_) m.unloadUnused();
		}

		public void Dispose()
		{
			foreach (var m in managers_) m.Dispose();
		}

		/// <summary>持っている物はすぐに、無い物は読み込んでから image に表示し、表示した置き場を返す</summary>
		internal IObservable<ManagerBase> bind(ulong key, string texName, string abName, RawImage image)
		{
			foreach (var m in managers_) {
				if (m.isHolding(key)) { m.bindHolding(key, image); return Observable.Return(m); }
			}
			return loadTexture(texName, abName).Select(tex => {
				// Checked again after loading, since another bind for the same key may have stored
				// it while this load was running.
				foreach (var m in managers_) {
					if (m.isHolding(key)) { m.bindHolding(key, image); return m; }
				}
				foreach (var m in managers_) {
					if (m.bind(key, tex, image)) return m;
				}
				// null means neither manager could hold the texture, and ImageWithTexCluster then
				// shows no image.
				return null;
			});
		}

		private IObservable<Texture2D> loadTexture(string texName, string abName)
		{
			IObservable<Texture2D> ret = null;
			loadTextureCore(texName, abName, ref ret);
			// If loadTextureCore leaves ret null, the caller gets a failing Observable, which
			// ImageWithTexCluster turns into NoImage.
			return ret ?? Observable.Throw<Texture2D>(new NotSupportedException("no texture loader: " + abName + "/" + texName));
		}

		// Loads through the asset loader (ManagerRoot.Loader.cs).
		partial void loadTextureCore(string texName, string abName, ref IObservable<Texture2D> ret);
	}
}
