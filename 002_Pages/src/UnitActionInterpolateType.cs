/// <summary>
/// Interpolation kinds. Eight modes run from Speed (0) to LoopSin (7). Five curve families follow
/// from 8 to 27, each ordered In, Out, InOut, OutIn and four values apart; for example, EaseInQuad
/// is 12.
/// </summary>
public enum UnitActionInterpolateType
{
	Speed,
	Coeff,
	Liner,
	Lerp,
	Round,
	Loop,
	Smooth,
	LoopSin,
	EaseInSin,
	EaseOutSin,
	EaseInOutSin,
	EaseOutInSin,
	EaseInQuad,
	EaseOutQuad,
	EaseInOutQuad,
	EaseOutInQuad,
	EaseInExpo,
	EaseOutExpo,
	EaseInOutExpo,
	EaseOutInExpo,
	EaseInBack,
	EaseOutBack,
	EaseInOutBack,
	EaseOutInBack,
	EaseInElastic,
	EaseOutElastic,
	EaseInOutElastic,
	EaseOutInElastic
}
