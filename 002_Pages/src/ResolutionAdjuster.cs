using System;
using UnityEngine;

/// <summary>
/// Renders at a lower width than the screen's own, keeping its aspect; Dispose gives the default size back.
/// Off-screen rendering (OffScreenRenderer) leaves the screen as it is.
/// </summary>
public sealed class ResolutionAdjuster : IDisposable
{
	/// <summary>
	/// The screen's size before any adjustment, read at start (Login, Title).
	/// </summary>
	public sealed class DefaultResolution
	{
		public static Vector2 size_g;
		static DefaultResolution instance_g;

		public static DefaultResolution Instance
		{
			get
			{
				if (instance_g == null)
				{
					initialize();
				}
				return instance_g;
			}
		}

		public Vector2 Size { get { return size_g; } }

		public static void initialize()
		{
			size_g = new Vector2(Screen.width, Screen.height);
			instance_g = new DefaultResolution();
		}
	}

	bool isAdjusted_;

	public ResolutionAdjuster(int width, bool offScreen)
	{
		var size = DefaultResolution.Instance.Size;
		if (offScreen || width <= 0 || width == (int)size.x)
		{
			return;
		}
		Screen.SetResolution(width, Mathf.RoundToInt(size.y * width / size.x), true);
		isAdjusted_ = true;
	}

	public void Dispose()
	{
		if (!isAdjusted_)
		{
			return;
		}
		var size = DefaultResolution.Instance.Size;
		Screen.SetResolution((int)size.x, (int)size.y, true);
		isAdjusted_ = false;
	}
}
