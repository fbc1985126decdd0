using System;
using UnityEngine;
using UniRx;


namespace Common
{
	/// <summary>
	/// Puts the copyright mark into the bottom-right corner of a copy of a screenshot.
	/// </summary>
	public static class CopyrightRenderer
	{
		public sealed class Handler : MonoBehaviourEx
		{
			[SerializeField] private Texture2D	mark_;
			[SerializeField] private int		margin_ = 16;

			// The source is left untouched; the caller destroys the returned texture.
			public IObservable<Texture2D> begin(Texture2D src)
			{
				return Observable.Defer(() => {
					var dst = new Texture2D(src.width, src.height, TextureFormat.RGB24, false);
					var px = src.GetPixels32();
					if( mark_ != null ) {
						var mk = mark_.GetPixels32();
						int ox = src.width - mark_.width - margin_, oy = margin_;
						for( int y = 0; y < mark_.height; ++y ) {
							for( int x = 0; x < mark_.width; ++x ) {
								int dx = ox + x, dy = oy + y;
								if( dx < 0 || dy < 0 || dx >= src.width || dy >= src.height ) { continue; }
								var m = mk[y * mark_.width + x];
								px[dy * src.width + dx] = Color32.Lerp(px[dy * src.width + dx], m, m.a / 255f);
							}
						}
					}
					dst.SetPixels32(px);
					dst.Apply();
					return Observable.Return(dst);
				});
			}
		}
	}
}
