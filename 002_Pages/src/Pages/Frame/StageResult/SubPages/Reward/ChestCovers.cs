/*
 * Spawns one cover per chest from a per-type template and opens the covers one by one as time
 * passes. setup clones the templates under coverRoot_ and resets the clock. update adds the frame
 * time and opens cover i once time_ reaches (i+1)/n of playTime_. forceFinish opens every cover
 * still closed. IsFinish is true when there are no covers or when all of them are open.
 */
using UnityEngine;

namespace Pages.Frame.StageResult.SubPages.Reward
{
	/// <summary>
	/// 宝箱のふた: 一つの宝箱に一つ、種類 (銅・銀・金) の見た目で出て、setup の時間をかけて順に開く.
	/// </summary>
	public sealed class ChestCovers : MonoBehaviourEx
	{
		/// <summary>ふた一つ。開くまでは宝箱の上に重なる.</summary>
		public sealed class Elem
		{
			public readonly int type;
			public readonly GameObject obj;
			public bool IsOpened { get; private set; }

			public Elem(int type, GameObject obj)
			{
				this.type = type;
				this.obj = obj;
			}

			public void open()
			{
				IsOpened = true;
				obj.SetActive(false);
			}

			/// <summary>宝箱の位置に合わせる.</summary>
			public void setPos(RectTransform rt)
			{
				obj.transform.position = rt.position;
			}
		}

		/// <summary>種類ごとのふたの雛形 (0: 無し, 1: 銅, 2: 銀, 3: 金)</summary>
		[SerializeField] private GameObject[] coverTemplates_;
		[SerializeField] private RectTransform coverRoot_;

		private float time_;
		private float playTime_;

		public Elem[] Elems { get; private set; }

		public bool IsFinish { get { return null == Elems || System.Array.TrueForAll(Elems, e => e.IsOpened); } }

		public void setup(int[] types, float playTime)
		{
			playTime_ = playTime;
			time_ = 0f;
			Elems = new Elem[types.Length];
			for (int i = 0; i < types.Length; ++i)
			{
				// An out-of-range type is clamped into the template array: with four templates,
				// type 5 uses template 3 and type -1 uses template 0, while Elem still records the
				// unclamped type.
				var tmpl = coverTemplates_[Mathf.Clamp(types[i], 0, coverTemplates_.Length - 1)];
				var obj = Instantiate(tmpl);
				obj.transform.SetParent(coverRoot_, false);
				obj.SetActive(true);
				Elems[i] = new Elem(types[i], obj);
			}
		}

		public void update(float dt)
		{
			if (null == Elems || IsFinish)
			{
				return;
			}
			time_ += dt;
			for (int i = 0; i < Elems.Length; ++i)
			{
				// With 3 covers and playTime_ 1.5, the covers open at 0.5, 1.0 and 1.5 seconds, so
				// the last one opens exactly when the time reaches playTime_.
				if (!Elems[i].IsOpened && (i + 1) * playTime_ / Elems.Length <= time_)
				{
					Elems[i].open();
				}
			}
		}

		public void forceFinish()
		{
			time_ = playTime_;
			if (null != Elems)
			{
				foreach (var e in Elems)
				{
					if (!e.IsOpened) e.open();
				}
			}
		}
	}
}
