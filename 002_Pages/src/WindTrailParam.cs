using UnityEngine;

/// <summary>
/// How a wind trail (the streak behind a fast-moving part) looks: colours, width over its length,
/// how long a point stays, how long it fades and how long the trail is emitted.
/// </summary>
public class WindTrailParam
{
	public Color color = Color.white;
	public Gradient colorGradient;
	/// <summary>Seconds a point of the trail stays.</summary>
	public float time;
	/// <summary>Seconds the trail takes to fade out when it stops.</summary>
	public float fadeTime;
	/// <summary>Seconds the trail is emitted.</summary>
	public float duration;
	public float widthMultiplier = 1.0f;
	public AnimationCurve widthCurve;

	public WindTrailParam()
	{
	}

	public WindTrailParam(WindTrailParam src)
	{
		copyFrom(src);
	}

	public void copyFrom(WindTrailParam src)
	{
		color = src.color;
		colorGradient = src.colorGradient;
		time = src.time;
		fadeTime = src.fadeTime;
		duration = src.duration;
		widthMultiplier = src.widthMultiplier;
		widthCurve = src.widthCurve;
	}
}
