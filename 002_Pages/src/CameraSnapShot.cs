/*
 * Captures one rendered frame of a camera into a new RenderTexture. process adds a temporary
 * component; on that component's next OnRenderImage the frame is passed through unchanged and
 * copied, the copy goes to the callback, and the component removes itself.
 */
using UnityEngine;
using System;

public sealed class CameraSnapShot : MonoBehaviourEx {
	private Action<RenderTexture> callback_ = null;
	private RenderTexture tex_ = null;

	public static void process(
		Camera camera,
		int width, int height,
		RenderTextureFormat format,
		Action<RenderTexture> callback,
		int depth = 0
	) {
		if(camera == null || callback == null) {
			return;
		}
		var snapShot = camera.gameObject.AddComponent<CameraSnapShot>();
		snapShot.callback_ = callback;
		snapShot.tex_ = new RenderTexture(width, height, depth, format);
	}

	private void OnRenderImage(RenderTexture src, RenderTexture dst) {
		Graphics.Blit(src, dst);
		Graphics.Blit(src, tex_);
		if(callback_ != null) {
			callback_(tex_);
		}
		// After this the callback owns the texture, and the component drops its reference.
		tex_ = null;
		Destroy(this);
	}
}
