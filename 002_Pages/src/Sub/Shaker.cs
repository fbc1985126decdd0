/*
 * Combines several timed shakes into one offset that callers read through ShakeOffset after each
 * tick. Each add call takes a Param from a fixed-size pool and appends it to the active list. The
 * Param is configured with either a fixed force per axis or a random direction of a given
 * magnitude. When the pool is exhausted the call does nothing. tick returns finished Params to the
 * pool, then advances the rest and sums their offsets.
 */
using System.Collections.Generic;
using UnityEngine;
using Container;

namespace Sub
{
	namespace Fx
	{
		public sealed class Shaker
		{
			//====================================================================================================
			// Const
			//====================================================================================================
			public enum ShakeType
			{
				None = -1,
				FadeOut = 0,
				FadeIn = 1,
				Hold = 2
			}

			private enum RandType
			{
				None = 0,
				XYZ = 1,
				XY = 2,
				XZ = 3,
				YZ = 4
			}

			public const float DEFAULT_CYCLE = 0.1f;
			private const float MIN_CYCLE = 0.0333333351f;
			private const float MIN_SPD = 0.00001f;
			/// <summary>
			/// Multiplies spd: spd 1 gives 10 sine cycles per unit of time, and spd 0.5 gives 5.
			/// </summary>
			private const float BASE_SPD = 10f;

			//====================================================================================================
			// Inclass
			//====================================================================================================
			private class Param
			{
				public Vector3 Offset { get { return offset_; } }

				/// <summary>
				/// A time of 0 or less makes a Param finished from the start, so the next
				/// Shaker.tick frees it without producing any offset.
				/// </summary>
				public bool IsRunning { get { return (time_ > timeCnt_); } }

				private Vector3 offset_;

				private ShakeType type_;
				private float delay_ = 0;
				private float time_ = 0;
				private float delayTimeCnt_ = 0;
				private float timeCnt_ = 0;
				private Vector3 lastTargetPos_ = new Vector3();
				private Vector3 targetPos_ = new Vector3();

				private RandType randType_ = RandType.None;
				private float randForce_ = 0;

				private Vector3 force_ = Vector3.zero;
				private Vector3 spd_ = Vector3.zero;

				//振動周期
				private float cycle_ = 0;
				//1周期経過時間
				private float cycleTimeCnt_ = 0;

				public void setup(ShakeType type, Vector3 force, float delay, float time, Vector3 spd)
				{
					setupCore(type, delay, time, spd);

					randType_ = RandType.None;
					force_ = force;
				}

				public void setupRand(ShakeType type, RandType randType, float force, float delay, float time, float spd)
				{
					setupCore(type, delay, time, new Vector3(spd, spd, spd));

					randType_ = randType;
					randForce_ = force;
					force_ = getRandForce(randType, force);
					// spd_ keeps the raw value; this clamped spd only sets how often the direction
					// is re-rolled. spd 1 gives a 0.1 cycle. spd 10 would give 0.01 but is raised
					// to MIN_CYCLE, about 1/30.
					spd = Mathf.Max(MIN_SPD, Mathf.Abs(spd));
					cycle_ = Mathf.Max(MIN_CYCLE, DEFAULT_CYCLE / spd);
					cycleTimeCnt_ = 0;
				}

				public void tick(float deltaT)
				{
					offset_ = Vector3.zero;

					if (!IsRunning)
						return;

					// While delaying there is no offset, and only the overshoot past delay_ goes
					// into timeCnt_. With delay 0.5 and steps of 0.2, the third step reaches 0.6
					// and adds 0.1.
					if (delayTimeCnt_ < delay_)
					{
						delayTimeCnt_ += deltaT;
						timeCnt_ += Mathf.Max(0, delayTimeCnt_ - delay_);
						return;
					}

					timeCnt_ += deltaT;
					// The clamp makes the last step land exactly on time_, which ends IsRunning
					// and gives the fade its end value.
					timeCnt_ = Mathf.Min(timeCnt_, time_);

					if (randType_ != RandType.None)
					{
						cycleTimeCnt_ += deltaT;
						// Subtracting instead of zeroing keeps the re-roll rhythm steady when
						// deltaT does not divide the cycle.
						if (cycleTimeCnt_ >= cycle_)
						{
							cycleTimeCnt_ -= cycle_;
							force_ = getRandForce(randType_, randForce_);
						}
					}

					var coefficient = getCurrentCoefficient();
					// An axis with zero force or zero speed stays at 0.
					var offsetX = force_.x * coefficient * Mathf.Sin(Mathf.PI * 2f * timeCnt_ * BASE_SPD * spd_.x);
					var offsetY = force_.y * coefficient * Mathf.Sin(Mathf.PI * 2f * timeCnt_ * BASE_SPD * spd_.y);
					var offsetZ = force_.z * coefficient * Mathf.Sin(Mathf.PI * 2f * timeCnt_ * BASE_SPD * spd_.z);
					offset_ = new Vector3(offsetX, offsetY, offsetZ);
				}

				private void setupCore(ShakeType type, float delay, float time, Vector3 spd)
				{
					type_ = type;
					delay_ = delay;
					time_ = time;
					offset_ = Vector3.zero;
					delayTimeCnt_ = 0;
					timeCnt_ = 0;
					spd_ = spd;
				}

				/// <summary>
				/// t runs from 0 to 1 over the shake. FadeIn grows to full force, FadeOut shrinks
				/// to 0, Hold stays full, and None gives no movement.
				/// </summary>
				private float getCurrentCoefficient()
				{
					var t = timeCnt_ / time_;
					switch (type_)
					{
						case ShakeType.FadeIn: return t;
						case ShakeType.FadeOut: return 1f - t;
						case ShakeType.Hold: return 1f;
					}

					return 0;
				}

				/// <summary>
				/// The magnitude stays at force and only the direction is random. XY rotates an X
				/// vector about Z, XZ a Z vector about Y, and YZ a Y vector about X, so each stays
				/// in its named plane. The integer arguments give whole degrees from -90 to 89.
				/// </summary>
				private Vector3 getRandForce(RandType type, float force)
				{
					switch (type)
					{
						case RandType.XYZ:
							var randQuatXYZ = Quaternion.Euler(Random.Range(-90, 90), Random.Range(-90, 90), Random.Range(-90, 90));
							return randQuatXYZ * new Vector3(force, 0, 0);
						case RandType.XY:
							var randQuatXY = Quaternion.Euler(0, 0, Random.Range(-90, 90));
							return randQuatXY * new Vector3(force, 0, 0);
						case RandType.XZ:
							var randQuatXZ = Quaternion.Euler(0, Random.Range(-90, 90), 0);
							return randQuatXZ * new Vector3(0, 0, force);
						case RandType.YZ:
							var randQuatYZ = Quaternion.Euler(Random.Range(-90, 90), 0, 0);
							return randQuatYZ * new Vector3(0, force, 0);
					}

					return Vector3.zero;
				}
			}

			//====================================================================================================
			// ObjectPool
			//====================================================================================================
			private ObjectPool<Param> pool_ = new ObjectPool<Param>();

			//アクティブリスト
			private List<Param> list_ = new List<Param>();

			//振動オフセット
			private Vector3 shakeOffset_ = Vector3.zero;

			//====================================================================================================
			// Property
			//====================================================================================================
			public Vector3 ShakeOffset { get { return shakeOffset_; } }

			public int ActiveCount { get { return list_.Count; } }

			//====================================================================================================
			// Framework
			//====================================================================================================
			public Shaker(int max = 5)
			{
				//エフェクト最大数で初期化
				pool_.setup(max, null, (val) =>
				{
					// The pool holds max Params, so at most max shakes (5 by default) run at once.
					return new Param();
				});
			}

			//====================================================================================================
			// Public Method
			//====================================================================================================
			public void tick(float deltaT)
			{
				//再生終了リストからパラメータを返却
				for (int i = list_.Count - 1; i >= 0; i--)
				{
					// Walked from the end so RemoveAt does not skip the element shifted into the
					// freed slot. Finished Params are freed before ticking, so they add nothing
					// this step.
					var param = list_[i];
					if (false == param.IsRunning)
					{
						pool_.free(param);
						list_.RemoveAt(i);
					}
				}

				//アクティブパラメータ更新
				shakeOffset_ = Vector3.zero;
				for (int i = 0; i < list_.Count; i++)
				{
					list_[i].tick(deltaT);
					shakeOffset_ += list_[i].Offset;
				}
			}

			public void addForce(ShakeType type, Vector3 force, float delay, float time, float spd)
			{
				//新しい振動パラメータ追加
				var param = pool_.alloc();
				// A null from alloc means the pool is full, and the shake is dropped silently.
				if (null == param)
				{
					return;
				}

				// The single speed is used for all three axes.
				param.setup(type, force, delay, time, new Vector3(spd, spd, spd));
				list_.Add(param);
			}

			public void addForce(ShakeType type, Vector3 force, float delay, float time, Vector3 spd)
			{
				//新しい振動パラメータ追加
				var param = pool_.alloc();
				if (null == param)
				{
					return;
				}

				param.setup(type, force, delay, time, spd);
				list_.Add(param);
			}

			public void addRandForce(ShakeType type, float force, float delay, float time, float spd)
			{
				//新しい振動パラメータ追加
				var param = pool_.alloc();
				if (null == param)
				{
					return;
				}

				param.setupRand(type, RandType.XYZ, force, delay, time, spd);
				list_.Add(param);
			}

			public void addRandForceXY(ShakeType type, float force, float delay, float time, float spd)
			{
				//新しい振動パラメータ追加
				var param = pool_.alloc();
				if (null == param)
				{
					return;
				}

				param.setupRand(type, RandType.XY, force, delay, time, spd);
				list_.Add(param);
			}

			public void addRandForceXZ(ShakeType type, float force, float delay, float time, float spd)
			{
				//新しい振動パラメータ追加
				var param = pool_.alloc();
				if (null == param)
				{
					return;
				}

				param.setupRand(type, RandType.XZ, force, delay, time, spd);
				list_.Add(param);
			}

			public void addRandForceYZ(ShakeType type, float force, float delay, float time, float spd)
			{
				//新しい振動パラメータ追加
				var param = pool_.alloc();
				if (null == param)
				{
					return;
				}

				param.setupRand(type, RandType.YZ, force, delay, time, spd);
				list_.Add(param);
			}

			public void clear()
			{
				// Empties the active list and returns every Param to the pool at once.
				shakeOffset_ = Vector3.zero;
				list_.Clear();
				pool_.freeAll();
			}
		}
	}
}
