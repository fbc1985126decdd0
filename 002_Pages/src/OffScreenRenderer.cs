using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Renders the camera it sits on into a texture of the screen's size, shown again by a full-screen image that
/// setup hands to the caller to place. Textures are found by Id (getTargetTexture) for effects that sample them.
/// </summary>
public sealed class OffScreenRenderer : MonoBehaviour
{
	/// <summary>MSAA sample count of the texture (the back buffer keeps none).</summary>
	public static int PresetAntiAliasing { get; set; } = 1;

	/// <summary>16-bit colour (RGB565) instead of the default format.</summary>
	public static bool IsUse16BitFBO { get; set; }

	static readonly Dictionary<int, RenderTexture> targets_g = new Dictionary<int, RenderTexture>();
	static int lastId_g;

	public int Id { get; private set; }

	Camera camera_;
	RenderTexture target_;
	GameObject screen_;

	public static Texture getTargetTexture(int id)
	{
		RenderTexture tex;
		return targets_g.TryGetValue(id, out tex) ? tex : null;
	}

	/// <summary>
	/// onScreen gets the root of the image that shows the texture; its children are the drawn objects.
	/// </summary>
	public void setup(Action<Transform> onScreen)
	{
		camera_ = GetComponent<Camera>();
		target_ = new RenderTexture(Screen.width, Screen.height, 24, IsUse16BitFBO ? RenderTextureFormat.RGB565 : RenderTextureFormat.Default);
		target_.antiAliasing = Mathf.Max(1, PresetAntiAliasing);
		target_.Create();
		if (camera_ != null) camera_.targetTexture = target_;

		Id = ++lastId_g;
		targets_g[Id] = target_;

		screen_ = new GameObject("OffScreen", typeof(RectTransform));
		var image = new GameObject("Screen", typeof(RectTransform), typeof(RawImage));
		var rect = image.GetComponent<RectTransform>();
		rect.SetParent(screen_.transform, false);
		rect.anchorMin = Vector2.zero;
		rect.anchorMax = Vector2.one;
		rect.sizeDelta = Vector2.zero;
		image.GetComponent<RawImage>().texture = target_;

		onScreen?.Invoke(screen_.transform);
	}

	void OnDestroy()
	{
		targets_g.Remove(Id);
		if (camera_ != null && camera_.targetTexture == target_) camera_.targetTexture = null;
		target_?.Release();
		if (screen_ != null) Destroy(screen_);
	}
}
