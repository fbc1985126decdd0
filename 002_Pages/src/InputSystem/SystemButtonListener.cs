using System.Collections.Generic;
using UnityEngine;

namespace InputSystem
{
	/// <summary>
	/// 戻るボタン（Escape キー）を受け取る。有効なリスナーのうち最前面の物（優先度が高く、
	/// 同じ優先度なら後から有効になった物）だけが受け取る。
	/// 有効になってから controllableMarginTimeLength 秒の間は受け取らない。
	/// </summary>
	public sealed class SystemButtonListener : MonoBehaviour
	{
		public enum Priority
		{
			Normal,
			Frontmost,
		}

		private static readonly List<SystemButtonListener> actives_g = new List<SystemButtonListener>();
		private static int consumedFrame_g = -1;

		[SerializeField]
		private Priority priority_ = Priority.Normal;
		[SerializeField]
		private float controllableMarginTimeLength_ = 0f;

		private float enabledTime_;
		private bool isForceDisabled_;

		public static SystemButtonListener create(Transform parent, Priority priority, float controllableMarginTimeLength)
		{
			var go = new GameObject("SystemButtonListener");
			go.transform.SetParent(parent, false);
			var ret = go.AddComponent<SystemButtonListener>();
			ret.priority_ = priority;
			ret.controllableMarginTimeLength_ = controllableMarginTimeLength;
			return ret;
		}

		public void setPriority(Priority priority)
		{
			priority_ = priority;
		}

		public void setControllableMarginTimeLength(float timeLength)
		{
			controllableMarginTimeLength_ = timeLength;
		}

		/// <summary>true の間は受け取らず、後ろのリスナーに渡す</summary>
		public void setForceDisabled(bool isForceDisabled)
		{
			isForceDisabled_ = isForceDisabled;
		}

		/// <summary>
		/// このフレームに戻るボタンが押され、このリスナーが最前面なら true。
		/// isConsume なら同じフレームの他の問い合わせには false を返す。
		/// </summary>
		public bool IsEscapeKeyTapped(bool isConsume = true)
		{
			if (!Input.GetKeyDown(KeyCode.Escape)) return false;
			if (consumedFrame_g == Time.frameCount) return false;
			if (!IsControllableNow) return false;
			if (isConsume) consumedFrame_g = Time.frameCount;
			return true;
		}

		/// <summary>今受け取れるか（有効で、余白の時間を過ぎ、最前面）</summary>
		public bool IsControllableNow
		{
			get { return !isForceDisabled_ && isActiveAndEnabled && Time.unscaledTime - enabledTime_ >= controllableMarginTimeLength_ && front() == this; }
		}

		/// <summary>このフレームの戻るボタンを処理済みにする</summary>
		public static void consumeEscapeKey()
		{
			consumedFrame_g = Time.frameCount;
		}

		private static SystemButtonListener front()
		{
			SystemButtonListener ret = null;
			foreach (var i in actives_g)
			{
				if (i.isForceDisabled_) continue;
				if (ret == null || ret.priority_ <= i.priority_) ret = i;
			}
			return ret;
		}

		private void OnEnable()
		{
			enabledTime_ = Time.unscaledTime;
			actives_g.Add(this);
		}

		private void OnDisable()
		{
			actives_g.Remove(this);
		}
	}
}
