/*
 * Moves the player character with its own simple physics. FixedUpdate adds gravity to the velocity
 * and moves the character while isMove_ is set. update is called by Body's states with the frame's
 * tap; a tap replaces the velocity, and leaving the screen ends the run. Collisions decide the
 * outcome: an Enemy-layer hit kills the character, a MiniGame-layer hit counts an item, and a
 * Default-layer hit marks the goal. Collecting itemMax items makes the character huge until
 * releaseHuge sees enough passes counted by addPassing. Every animation change goes through one
 * integer Animator parameter, stepped by the three set...Anim helpers.
 */
using Scenario.MiniGame.TapAction.Flappy.Data;

namespace Scenario.MiniGame.TapAction.Flappy
{
	/// <summary>
	/// キャラクター制御クラス.
	/// </summary>
	public class CharaCtrl : MonoBehaviourEx
	{
		/// <summary>
		/// Values for the integer Animator parameter "chara"; each value names the transition into
		/// its state.
		/// </summary>
		private class AnimTrigger
		{
			public const int DEFAULT = 0;
			public const int DEFAULT_TO_TAP = 10;
			public const int TAP_TO_DEFAULT = 20;
			public const int TAP_TO_NOT_TAP = 30;
			public const int NOT_TAP_TO_TAP = 40;
			public const int NOT_TAP_TO_DEFAULT = 60;
		}

		enum VelocityMode
		{
			Acceleration,
			VelocityChange,
		}

		[UnityEngine.SerializeField]
		private Data.Player data_ = null;

		[UnityEngine.SerializeField]
		private UnityEngine.Animator anim_ = null;

		[UnityEngine.SerializeField]
		private UnityEngine.GameObject normal_ = null;

		[UnityEngine.SerializeField]
		private UnityEngine.GameObject huge_ = null;

		/// <summary>
		/// Hash of the "chara" parameter, computed by the first setup call and shared by every
		/// instance.
		/// </summary>
		private static int animCharaH_g = 0;

		private bool isAlive_ = false;

		private bool isMove_ = false;

		private bool isTapped_ = false;

		private bool isGoal_ = false;

		private int nowRank_ = 0;

		private int passingCnt_ = 0;

		private int itemCnt_ = 0;

		private int releaseNum_ = 0;

		private int animTrigger_ = AnimTrigger.DEFAULT;

		private float acceleration_ = 0.0f;

		private float velocity_ = 0.0f;

		public bool IsAlive { get { return isAlive_; } }

		public bool IsGoal { get { return isGoal_; } }

		/// <summary>
		/// Huge once itemMax is reached; more items than that keep the huge state.
		/// </summary>
		public bool IsHuge { get { return itemCnt_ >= data_.itemMax; } }

		/// <summary>
		/// True when the pass count equals the release count exactly, for example 3 in Normal mode
		/// with releaseObsNum 3.
		/// </summary>
		public bool IsEmission { get { return passingCnt_ == releaseNum_; } }

		/// <summary>
		/// セットアップ
		/// </summary>
		public void setup(int mode)
		{
			if(animCharaH_g == 0)
			{
				animCharaH_g = UnityEngine.Animator.StringToHash("chara");
			}
			// Normal mode counts obstacles; both race modes count enemies.
			releaseNum_ = (mode == (int)Def.GameMode.Normal) ? data_.releaseObsNum : data_.releaseEnemyNum; // 使われないものもある

			reset();
			// Hidden here because reset shows it. Body's tap-to-start state calls reset again,
			// which shows it.
			gameObject.SetActive(false);
		}

		public void reset()
		{
			transform.localPosition = data_.initPos;
			
			isAlive_ = true;
			isMove_ = false;

			itemCnt_ = 0;
			velocity_ = 0;
			acceleration_ = 0;
			passingCnt_ = 0;

			setDefaultAnim();
			setImageActive();

			gameObject.SetActive(true);
		}

		public void setRank(int num)
		{
			nowRank_ = num;
			UICtrl.setRank(nowRank_);
		}

		/// <summary>
		/// 更新
		/// </summary>
		public void update(bool isTapped)
		{
			var renderRect = Body.Instance.RenderRect;
			// Stops motion once the character is more than one unit below the bottom edge (yMax).
			// This check runs even after death, so a falling character comes to rest.
			if(transform.localPosition.y <= renderRect.yMax - 1)
			{
				isMove_ = false;
			}

			if(!isAlive_) // 生きていなかったら.
			{
				return;
			}
			if(!isGoal_)
			{
				isMove_ = true;
			}

			isTapped_ = isTapped;

			setImageActive();

			if(isTapped_)
			{
				Sound.Player.playSE("flappy_se003");
				setTapAnim();
				// A tap sets the velocity outright instead of adding to it, so taps never stack:
				// with rising 6, the velocity is 6 after any tap.
				var rise = IsHuge ? data_.hugeRising : data_.rising;
				addForce(rise, VelocityMode.VelocityChange);
			}

			// Once the character stops rising, the tap animation gives way to the released one.
			if(velocity_ <= 0)
			{
				setNotTapAnim();
			}

			// 画面外に出たとき.
			bool isOutArea;
			// Being below the bottom edge or above the top edge counts as leaving the screen.
			isOutArea = transform.localPosition.y <= renderRect.yMax || renderRect.yMin <= transform.localPosition.y;
			if(isAlive_)
			{
				if(isOutArea)
				{
					Sound.Player.stopBGM(0);
					Body.playSE("flappy_se007");
					isAlive_ = false;
					setNotTapAnim(); // 画面外に出るときにタップしっぱなしだと立ちアニメーション関係でおかしくなる.
				}
			}

			anim_.SetInteger(animCharaH_g, animTrigger_);
		}

		/// <summary>
		/// 巨大化を解除する
		/// </summary>
		public void releaseHuge()
		{
			// Both counters reset only when the character is huge and the pass count equals the
			// release count exactly. A count that has gone past the release count does not release
			// the huge state.
			if(IsHuge && releaseNum_ == passingCnt_)
			{
				passingCnt_ = 0;
				itemCnt_ = 0;
			}
		}

		/// <summary>
		/// 通過した数をたす
		/// </summary>
		public void addPassing()
		{
			passingCnt_++;
		}

		/// <summary>
		/// ランクアップ
		/// </summary>
		public void updateRank()
		{
			// Each call lowers the rank number by one, starting from the enemy count given to
			// setRank.
			nowRank_--;
			UICtrl.setRank(nowRank_);
		}

		/// <summary>
		/// 衝突処理
		/// </summary>
		private void OnCollisionEnter(UnityEngine.Collision col)
		{
			string layerName = UnityEngine.LayerMask.LayerToName(col.gameObject.layer);			
			switch(layerName)
			{
				case "Enemy":
					{
						if(isAlive_)
						{
							Sound.Player.stopBGM(0);
							Body.playSE("flappy_se007");
							// Upward velocity is dropped so the dead character starts falling at
							// once; downward velocity is kept.
							if(0 < velocity_)
							{
								velocity_ = 0;
							}
							isAlive_ = false;
							setNotTapAnim(); // 画面外に出るときにタップしっぱなしだと立ちアニメーション関係でおかしくなる.
						}
					}
					break;
				case "MiniGame":
					{
						Body.playSE("flappy_se002");
						// The huge sound plays on every item from itemMax onward, because IsHuge
						// stays true above the maximum.
						itemCnt_++;
						if(IsHuge)
						{
							Body.playSE("flappy_se004");
						}
					}
					break;
				case "Default":
					{
						setDefaultAnim();
						isMove_ = false;
						// Clearing isMove_ halts FixedUpdate, and isGoal_ stops later update calls
						// from turning motion back on.
						isGoal_ = true;
					}
					break;
			}
		}

		/// <summary>
		/// 物理更新
		/// </summary>
		private void FixedUpdate()
		{
			if(!isMove_) // 動いていないなら処理を行わない.
			{
				return;
			}

			// Example with gravity -9.8 and a 0.02 s step: a velocity of 6 becomes 5.804, and the
			// character rises about 0.116 units.
			var dt = UnityEngine.Time.fixedDeltaTime;

			addForce(data_.gravity, VelocityMode.Acceleration);

			velocity_ += acceleration_ * dt;

			transform.localPosition += new UnityEngine.Vector3(0, velocity_ * dt, 0);

			// Acceleration is cleared after each step, so gravity applies once per step and never
			// builds up.
			acceleration_ = 0;
		}

		/// <summary>
		/// 力を加える
		/// </summary>
		private void addForce(float v, VelocityMode mode)
		{
			switch(mode)
			{
				case VelocityMode.Acceleration:
					{
						acceleration_ += v;
					}
					break;
				case VelocityMode.VelocityChange:
					{
						velocity_ = v;
					}
					break;
			}
		}

		/// <summary>
		/// アニメーションごとにイメージ切り替え
		/// </summary>
		private void setImageActive()
		{
			normal_.SetActive(!IsHuge);
			huge_.SetActive(IsHuge);
		}

		/// <summary>
		/// タップ時のアニメーション
		/// </summary>
		private void setTapAnim()
		{
			// States that are already tapping are left as they are; only non-tap states move into
			// a tap transition.
			switch(animTrigger_)
			{
				case AnimTrigger.TAP_TO_NOT_TAP: { animTrigger_ = AnimTrigger.NOT_TAP_TO_TAP; } break;
				case AnimTrigger.DEFAULT: case AnimTrigger.TAP_TO_DEFAULT: case AnimTrigger.NOT_TAP_TO_DEFAULT: { animTrigger_ = AnimTrigger.DEFAULT_TO_TAP; } break;
			}
			anim_.SetInteger(animCharaH_g, animTrigger_);
		}

		/// <summary>
		/// 離したときのアニメーション
		/// </summary>
		private void setNotTapAnim()
		{
			switch(animTrigger_)
			{
				case AnimTrigger.NOT_TAP_TO_TAP: case AnimTrigger.DEFAULT_TO_TAP:
					{
						animTrigger_ = AnimTrigger.TAP_TO_NOT_TAP;
					}
					break;
			}
			anim_.SetInteger(animCharaH_g, animTrigger_);
		}

		/// <summary>
		/// デフォルトのアニメーション
		/// </summary>
		private void setDefaultAnim()
		{
			switch(animTrigger_)
			{
				case AnimTrigger.DEFAULT_TO_TAP: case AnimTrigger.NOT_TAP_TO_TAP: { animTrigger_ = AnimTrigger.TAP_TO_DEFAULT; } break;
				case AnimTrigger.TAP_TO_NOT_TAP: { animTrigger_ = AnimTrigger.NOT_TAP_TO_DEFAULT; } break;
			}
			anim_.SetInteger(animCharaH_g, animTrigger_);
		}
	}
}
