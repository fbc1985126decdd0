/*
 * Base for the managers that lay out the stage. It draws patterns from a wave and hands out their
 * names one at a time through getName, while subclasses implement update. setup must run before
 * reset or getName, because both use nowWave_. setWave switches which wave the next patterns are
 * drawn from.
 */
using System.Linq;

namespace Scenario.MiniGame.TapAction.Flappy
{
	/// <summary>
	/// 管理クラスの元
	/// </summary>
	public abstract class ManagerBase : MonoBehaviourEx
	{
		[UnityEngine.SerializeField]
		private Data.Wave wave_ = null;
		[UnityEngine.SerializeField]
		protected Data.Item itemData_ = null;
		[UnityEngine.SerializeField]
		protected CharaCtrl chara_ = null;
		[UnityEngine.SerializeField]
		protected Item itemPrefab_ = null;
		[UnityEngine.SerializeField]
		protected Emission emission_ = null; // パーティクルではないので注意.

		private Data.Wave nowWave_ = null;
		private Data.Pattern nowPattern_ = null;

		protected float scrollSpeed_ = 0;
		protected float startPosX_ = 7.5f; // パネル端の座標.
		protected float warpPosX_ = -6f; // ワープする座標.
		protected float passingPosX_ = 0f;

		private int index_ = 0;
		/// <summary>
		/// Names still to hand out from the current pattern; refilled from a new draw when empty.
		/// </summary>
		private System.Collections.Generic.List<string> nameList_ = new System.Collections.Generic.List<string>();

		public float Scroll { get { return scrollSpeed_; } }

		public virtual void setup()
		{
			nowWave_ = wave_;
			nowWave_.setup();
			emission_.setup();
		}

		public virtual void reset()
		{
			nowWave_.reset();
			// Clearing the queue makes the next getName call draw a fresh pattern.
			nameList_.Clear();
			emission_.reset();
		}

		public void setActive(bool b)
		{
			gameObject.SetActive(b);
		}

		/// <summary>
		/// キャラクターが倒したものごとにWaveを変更する
		/// </summary>
		public void setWave(Data.Wave wave)
		{
			// The current queue is kept, so names left over from the old wave's pattern come out
			// before the new wave is drawn from.
			nowWave_ = wave;
			nowWave_.setup();
		}

		public int patternLength()
		{
			// nowPattern_ is set only by getName, so this method and getItem need at least one
			// getName call first.
			return nowPattern_.line.Length;
		}

		public string getName()
		{
			if(nameList_.Count == 0)
			{
				nowPattern_ = nowWave_.lotteryPattern();
				nameList_ = nowPattern_.line.ToList();
			}
			// For a pattern with an empty line array, the queue stays empty and null is returned.
			var name = nameList_.FirstOrDefault();
			nameList_.Remove(name);
			return name;
		}

		public Data.Pattern.Item getItem()
		{
			return nowPattern_.item;
		}

		/// <summary>
		/// 時系列データ作成（更新）.
		/// ゲーム部分
		/// </summary>
		public abstract void update();
	}
}
