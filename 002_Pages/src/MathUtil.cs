/*
 * Static math helpers for a Unity project: random vectors and colors, signed angles, swaps between
 * the XY and XZ planes, ground-plane projections, intercept prediction, fixed vertex tables and
 * easing curves. Easing goes through easeRatio. It first looks up the function table filled once
 * by the static constructor, and uses its own switch only for values missing from that table.
 * CustomEase is a stateful envelope. Call setup to fix the in, keep and out durations, call reset
 * to clear elapsed time and smoothing, then call update once per frame with the frame delta.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MathUtil
{
	public class CustomEase
	{
		public enum Phase
		{
			None,
			In,
			Keep,
			Out,
			Finish
		}

		private MathUtil.EaseType inType_;

		private MathUtil.EaseType outType_;

		private float inSec_;

		private float keepSec_;

		private float outSec_;

		/// <summary>
		/// Sum of the three phase lengths, set only in setup; update reports Finish once elapsed
		/// time reaches it.
		/// </summary>
		private float totalSec_;

		private float execSec_;

		/// <summary>
		/// Last smoothed output, carried between update calls so each result blends toward the
		/// previous one.
		/// </summary>
		private float prevResult_;

		public void setup(MathUtil.EaseType inType, MathUtil.EaseType outType, float inSec, float keepSec, float outSec)
		{
			this.inType_ = inType;
			this.outType_ = outType;
			this.inSec_ = inSec;
			this.keepSec_ = keepSec;
			this.outSec_ = outSec;
			this.totalSec_ = this.inSec_ + this.keepSec_ + this.outSec_;
		}

		public void reset()
		{
			this.execSec_ = 0f;
			this.prevResult_ = 0f;
		}

		/// <summary>
		/// With inSec=1, keepSec=2 and outSec=1, the total is 4. At 0.5s the phase is In, at 2s it
		/// is Keep with value 1, and at 3.5s it is Out with the out curve taken at 0.5. From 4s on,
		/// every call returns 0 with Finish and leaves prevResult_ unchanged, because execSec_
		/// keeps growing until reset.
		/// </summary>
		public float update(float deltaTime, out MathUtil.CustomEase.Phase phase)
		{
			this.execSec_ += deltaTime;
			if (this.totalSec_ <= this.execSec_)
			{
				phase = MathUtil.CustomEase.Phase.Finish;
				return 0f;
			}
			float value = 0f;
			if (this.execSec_ < this.inSec_)
			{
				value = this.execInEase(this.execSec_);
				phase = MathUtil.CustomEase.Phase.In;
			}
			else if (this.execSec_ < this.inSec_ + this.keepSec_)
			{
				value = 1f;
				phase = MathUtil.CustomEase.Phase.Keep;
			}
			else if (this.execSec_ < this.inSec_ + this.keepSec_ + this.outSec_)
			{
				value = this.execOutEase(this.execSec_ - (this.inSec_ + this.keepSec_));
				phase = MathUtil.CustomEase.Phase.Out;
			}
			else
			{
				phase = MathUtil.CustomEase.Phase.Finish;
				return 0f;
			}
			// Lerp(value, prev, 0.33) gives 0.67 of the new value plus 0.33 of the old, so output
			// lags the curve; with prev 0 and value 1 this returns 0.67.
			this.prevResult_ = Mathf.Lerp(value, this.prevResult_, 0.33f);
			return this.prevResult_;
		}

		private float execInEase(float sec)
		{
			return MathUtil.easeRatio(this.inType_, sec / this.inSec_);
		}

		private float execOutEase(float sec)
		{
			// The ratio is reversed and clamped, so the out curve runs from its end back to its
			// start as time passes.
			return MathUtil.easeRatio(this.outType_, 1f - Mathf.Clamp(sec / this.outSec_, 0f, 1f));
		}
	}

	public enum EaseType
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		EaseOutIn,
		EaseInCubic = 5,
		EaseOutCubic,
		EaseInOutCubic,
		EaseInExpo = 40,
		EaseOutExpo,
		EaseInOutExpo,
		EaseInElastic = 50,
		EaseOutElastic,
		EaseInOutElastic,
		EaseInBack = 60,
		EaseOutBack,
		EaseInOutBack,
		Zero = 254,
		One = 255
	}

	private static readonly Dictionary<int, Func<float, float>> easingFuncDict_g;

	public const int MaxVertexDeltaCone = 4;

	public const int MaxVertexWingForm = 6;

	public static Vector3 RandomVector()
	{
		Vector3 result = default(Vector3);
		result.x = UnityEngine.Random.Range(-1f, 1f);
		result.y = UnityEngine.Random.Range(-1f, 1f);
		result.z = UnityEngine.Random.Range(-1f, 1f);
		return result.normalized;
	}

	/// <summary>
	/// Each axis is scaled by the mask and the result is not normalized, so a mask component of 0
	/// zeroes that axis.
	/// </summary>
	public static Vector3 RandomVector(Vector3 mask)
	{
		Vector3 result = default(Vector3);
		result.x = UnityEngine.Random.Range(-1f, 1f) * mask.x;
		result.y = UnityEngine.Random.Range(-1f, 1f) * mask.y;
		result.z = UnityEngine.Random.Range(-1f, 1f) * mask.z;
		return result;
	}

	public static Color RandomColor()
	{
		Color result = default(Color);
		result.r = UnityEngine.Random.Range(0f, 1f);
		result.g = UnityEngine.Random.Range(0f, 1f);
		result.b = UnityEngine.Random.Range(0f, 1f);
		result.a = 1f;
		return result;
	}

	/// <summary>
	/// The sign comes from the Y of the cross product. From forward (0,0,1) to right (1,0,0) the
	/// cross is (0,1,0), so the result is +90; the reverse turn gives -90.
	/// </summary>
	public static float CalcAngle(Vector3 vec1, Vector3 vec2)
	{
		float num = Vector3.Angle(vec1, vec2);
		if (0f > Vector3.Cross(vec1, vec2).y)
		{
			return 0f - num;
		}
		return num;
	}

	/// <summary>
	/// Mathf.Sign returns 1 for 0, so vectors whose cross is perpendicular to n, including parallel
	/// ones, get a positive angle.
	/// </summary>
	public static float CalcAngle(Vector3 vec1, Vector3 vec2, Vector3 n)
	{
		float num = Vector3.Angle(vec1, vec2);
		float num2 = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(vec1, vec2)));
		return num * num2;
	}

	public static Vector3 XYtoXZ(Vector3 from)
	{
		return new Vector3(from.x, 0f, from.y);
	}

	public static Vector3 XZtoXY(Vector3 from)
	{
		return new Vector3(from.x, from.z, 0f);
	}

	public static Vector3 CenterPosition(Vector3 a, Vector3 b)
	{
		return (a - b) * 0.5f + b;
	}

	/// <summary>
	/// Works on the XZ plane along A's flattened forward axis. It returns false while B is still
	/// ahead of aPosition. It returns true with aPosition when B is also behind aStartPosition.
	/// Otherwise it returns true with the point on A's forward line level with B, behind aPosition.
	/// </summary>
	public static bool isOverOrthogonalLineXZ(Vector3 aStartPosition, Vector3 aPosition, Quaternion aRotation, Vector3 bPosition, out Vector3 crossPosition)
	{
		Vector3 vector = new Vector3(aStartPosition.x, 0f, aStartPosition.z);
		Vector3 vector2 = new Vector3(aPosition.x, 0f, aPosition.z);
		Vector3 vector3 = new Vector3(bPosition.x, 0f, bPosition.z);
		Vector3 vector4 = vector3 - vector2;
		Vector3 vector5 = aRotation * Vector3.forward;
		vector5.y = 0f;
		if (!(0f >= Vector3.Dot(vector5, vector4)))
		{
			crossPosition = aPosition;
			return false;
		}
		Vector3 vector6 = vector3 - aStartPosition;
		if (0f >= Vector3.Dot(vector5, vector6))
		{
			crossPosition = aPosition;
			return true;
		}
		Quaternion quaternion = Quaternion.LookRotation(vector5);
		Quaternion quaternion2 = Quaternion.Inverse(quaternion);
		Vector3 vector7 = quaternion2 * (vector3 - vector2);
		Vector3 vector8 = new Vector3(0f, 0f, vector7.z);
		crossPosition = aPosition + quaternion * vector8;
		return true;
	}

	/// <summary>
	/// Takes B's offset in A's flattened forward frame and drops the forward part, keeping only the
	/// sideways offset. The result sits beside aPosition, level with it along the forward axis.
	/// </summary>
	public static Vector3 getSideForwardCornerXZ(Vector3 aPosition, Quaternion aRotation, Vector3 bPosition)
	{
		Vector3 vector = new Vector3(aPosition.x, 0f, aPosition.z);
		Vector3 vector2 = new Vector3(bPosition.x, 0f, bPosition.z);
		Vector3 a = vector2 - vector;
		Vector3 vector3 = aRotation * Vector3.forward;
		vector3.y = 0f;
		Quaternion quaternion = Quaternion.LookRotation(vector3);
		Quaternion quaternion2 = Quaternion.Inverse(quaternion);
		Vector3 vector4 = quaternion2 * (vector2 - vector);
		vector4 = new Vector3(vector4.x, vector4.y, 0f);
		return aPosition + quaternion * vector4;
	}

	/// <summary>
	/// Solves |a + t·tarSpeed·d| = ownSpeed·t, which gives (own² - tar²)t² - 2·tar·(a·d)t - |a|² =
	/// 0. For example, with own at the origin at speed 2 and the target at (10,0,0) moving +Z at
	/// speed 1, t = √300/3 ≈ 5.77 and hitPos is (10,0,5.77).
	/// </summary>
	public static bool CalcDeviationPosition(out Vector3 hitPos, Vector3 ownPos, float ownSpeed, Vector3 tarPos, Vector3 tarVecNormalized, float tarSpeed)
	{
		if (1E-06f > Mathf.Abs(ownSpeed))
		{
			hitPos = Vector3.zero;
			return false;
		}
		Vector3 a = tarPos - ownPos;
		float num = ownSpeed * ownSpeed - tarSpeed * tarSpeed;
		float num2 = Vector3.Dot(a, tarVecNormalized);
		float sqrMagnitude = a.sqrMagnitude;
		float num3 = 0f;
		if (1E-06f <= Mathf.Abs(num))
		{
			float num4 = tarSpeed * tarSpeed * num2 * num2 + num * sqrMagnitude;
			if (0f > num4)
			{
				hitPos = Vector3.zero;
				return false;
			}
			num3 = (tarSpeed * num2 + Mathf.Sqrt(tarSpeed * tarSpeed * num2 * num2 + num * sqrMagnitude)) / num;
		}
		else
		{
			// When both speeds are equal, the quadratic becomes linear, and a negative time means
			// the target cannot be reached.
			num3 = (0f - sqrMagnitude) / (2f * tarSpeed * num2);
			if (0f > num3)
			{
				hitPos = Vector3.zero;
				return false;
			}
		}
		hitPos = tarPos + num3 * tarSpeed * tarVecNormalized;
		return true;
	}

	/// <summary>
	/// A plain cast with no range check. Values outside the enum make easeRatio return its input
	/// unchanged.
	/// </summary>
	public static EaseType intToEaseType(int type)
	{
		return (EaseType)type;
	}

	public static float easeRatio(EaseType easeType, float value)
	{
		Func<float, float> value2;
		if (easingFuncDict_g.TryGetValue((int)easeType, out value2))
		{
			return value2(value);
		}
		switch (easeType)
		{
		case EaseType.Linear:
			return value;
		case EaseType.EaseIn:
			return value * value;
		case EaseType.EaseOut:
			return -1f * value * (value - 2f);
		case EaseType.EaseInOut:
			if (value < 0.5f)
			{
				return 2f * value * value;
			}
			value = (value - 0.5f) * 2f;
			return -0.5f * value * (value - 2f) + 0.5f;
		case EaseType.EaseOutIn:
			if (value < 0.5f)
			{
				value *= 2f;
				return -0.5f * value * (value - 2f);
			}
			value = (value - 0.5f) * 2f;
			return 0.5f * value * value + 0.5f;
		default:
			return value;
		}
	}

	public static Vector3 deltaCone(int index)
	{
		// num = sin60°/3 ≈ 0.289. C# % keeps the sign, so a negative index falls to the default
		// case and yields zero.
		float num = Mathf.Sin(60f * (float)Math.PI / 180f) / 3f;
		switch (index % 4)
		{
		case 0:
			return new Vector3(0f, num * 2f, 0f);
		case 1:
			return new Vector3(0f, 0f - num, num * 2f);
		case 2:
			return new Vector3(-0.5f, 0f - num, 0f - num);
		case 3:
			return new Vector3(0.5f, 0f - num, 0f - num);
		default:
			return Vector3.zero;
		}
	}

	public static Vector3 wingForm(int index)
	{
		// Six offsets in three pairs mirrored across X. A negative index returns zero, as in
		// deltaCone.
		switch (index % 6)
		{
		case 0:
			return new Vector3(-0.5f, 0f, 1.75f);
		case 1:
			return new Vector3(0.5f, 0f, 1.75f);
		case 2:
			return new Vector3(-1f, 0.5f, 1f);
		case 3:
			return new Vector3(1f, 0.5f, 1f);
		case 4:
			return new Vector3(-1.5f, -0.5f, 0.5f);
		case 5:
			return new Vector3(1.5f, -0.5f, 0.5f);
		default:
			return Vector3.zero;
		}
	}

	/// <summary>
	/// The ratio is clamped to 0..1, so 3/4 gives 0.75 and 5/4 gives 1. A maxValue at or below 0
	/// returns zeroDivide, which defaults to 1.
	/// </summary>
	public static float calcProgressRatio01(float progressValue, float maxValue, float zeroDivide = 1f)
	{
		if (0f >= maxValue)
		{
			return zeroDivide;
		}
		return Mathf.Clamp01(progressValue / maxValue);
	}

	static MathUtil()
	{
		// Keys are the EaseType integer values. Add throws on a duplicate key, so each key must
		// appear once.
		Dictionary<int, Func<float, float>> obj = new Dictionary<int, Func<float, float>>();
		obj.Add(0, EasingFuncs.easeLinear_g);
		obj.Add(1, EasingFuncs.easeInQuad_g);
		obj.Add(2, EasingFuncs.easeOutQuad_g);
		obj.Add(3, EasingFuncs.easeInOutQuad_g);
		obj.Add(4, EasingFuncs.easeOutInQuad_g);
		obj.Add(5, EasingFuncs.easeInCubic_g);
		obj.Add(6, EasingFuncs.easeOutCubic_g);
		obj.Add(7, EasingFuncs.easeInOutCubic_g);
		obj.Add(40, EasingFuncs.easeInExpo_g);
		obj.Add(41, EasingFuncs.easeOutExpo_g);
		obj.Add(42, EasingFuncs.easeInOutExpo_g);
		obj.Add(50, EasingFuncs.easeInElastic_g);
		obj.Add(51, EasingFuncs.easeOutElastic_g);
		obj.Add(52, EasingFuncs.easeInOutElastic_g);
		obj.Add(60, EasingFuncs.easeInBack_g);
		obj.Add(61, EasingFuncs.easeOutBack_g);
		obj.Add(62, EasingFuncs.easeInOutBack_g);
		obj.Add(254, EasingFuncs.easeZero_g);
		obj.Add(255, EasingFuncs.easeOne_g);
		MathUtil.easingFuncDict_g = obj;
	}
}
