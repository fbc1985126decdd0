/*
 * Produces a screenshot larger than the screen. render splits the target size into screen-sized
 * tiles, renders each one through a zoomed and shifted projection into one RenderTexture and
 * copies it into a large texture. begin encodes that texture to PNG, hands it to FileExporter and
 * reports the result once.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using UniRx;


namespace Common
{
	/// <summary>
	/// Renders a camera larger than one render target: the picture is drawn tile by tile with an
	/// off-centre projection, joined into one texture and exported as PNG.
	/// </summary>
	public static class SuperHighResoRenderer
	{
		public sealed class Result
		{
			public enum Summary { Success, Failed }

			public Summary	summary		{ get; private set; }
			public long		fileSize	{ get; private set; }	//byte
			public float	elapsedTime	{ get; private set; }	//sec

			public static readonly Result Failed = new Result { summary = Summary.Failed };
			public static Result Success(long fileSize, float elapsedTime)
			{
				return new Result { summary = Summary.Success, fileSize = fileSize, elapsedTime = elapsedTime };
			}
		}

		public sealed class Handler : MonoBehaviourEx
		{
			public IObservable<Result> begin(Camera cam, int width, int height, string dirName, string fileName)
			{
				// Everything runs synchronously on subscribe; the empty disposable means
				// unsubscribing cancels nothing.
				return Observable.Create<Result>(obs => {
					var sw = Stopwatch.StartNew();
					var tex = render(cam, width, height);
					var bin = tex.EncodeToPNG();
					DestroyImmediate(tex);
					FileExporter.export(dirName, fileName, "png", bin, success => {
						// fileSize is the PNG byte count; the time covers rendering, encoding and
						// export.
						obs.OnNext(success ? Result.Success(bin.Length, (float)sw.Elapsed.TotalSeconds) : Result.Failed);
						obs.OnCompleted();
					});
					return Disposable.Empty;
				});
			}

			private static Texture2D render(Camera cam, int width, int height)
			{
				int tw = Screen.width, th = Screen.height;
				// Ceiling division: a width of 5000 over a 1920-pixel screen gives nx = 3 tiles.
				int nx = (width + tw - 1) / tw, ny = (height + th - 1) / th;
				float sx = (float)width / tw, sy = (float)height / th;
				var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
				var rt = new RenderTexture(tw, th, 24);
				var orgRT = cam.targetTexture;
				var orgProj = cam.projectionMatrix;
				var orgActive = RenderTexture.active;
				cam.targetTexture = rt;
				for( int y = 0; y < ny; ++y ) {
					for( int x = 0; x < nx; ++x ) {
						//タイル(x,y)だけを写す射影: 拡大してずらす(透視, w = -z)
						var proj = orgProj;
						proj.m00 *= sx;
						proj.m11 *= sy;
						// After the divide by w = -z, full-image x maps to sx*u - (2x+1-sx). For
						// tile 0 with sx = 2.6, u = -1 maps to -1 and u = -1 + 2/2.6 maps to 1, so
						// exactly that tile fills the target.
						proj.m02 = 2 * x + 1 - sx;
						proj.m12 = 2 * y + 1 - sy;
						cam.projectionMatrix = proj;
						cam.Render();
						RenderTexture.active = rt;
						// The last tile is clipped: x = 2 reads min(1920, 5000 - 3840) = 1160
						// columns.
						tex.ReadPixels(new Rect(0, 0, Mathf.Min(tw, width - x * tw), Mathf.Min(th, height - y * th)), x * tw, y * th);
					}
				}
				RenderTexture.active = orgActive;
				cam.projectionMatrix = orgProj;
				cam.targetTexture = orgRT;
				rt.Release();
				tex.Apply();
				return tex;
			}
		}
	}
}
