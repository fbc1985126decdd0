/*
 * Shows a nullable double in a UI Text, with the integer part zero-padded to a minimum width and
 * the fraction cut, not rounded, to a set number of digits; null shows "-". setValue and
 * setDigitNum both go through redraw.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UI.NumericText
{
	/// <summary>
	/// 数値を Text に表示する。整数部は最小桁数まで 0 で埋め、小数部は指定桁で切り捨てる。
	/// 値が null のときは "-" を表示する。
	/// </summary>
	[AddComponentMenu("UI/NumericText/Root")]
	public class Root : MonoBehaviourEx
	{
		[SerializeField]
		private Text text_ = null;
		[SerializeField]
		private int intDigitNum_ = 0;	// 整数部の最小桁数
		[SerializeField]
		private int decDigitNum_ = 0;	// 小数部の桁数

		private double? value_;
		private bool isDrawn_;

		public double? Value
		{
			get { return value_; }
		}

		public Color color
		{
			get { return Text.color; }
			set { Text.color = value; }
		}

		/// <summary>
		/// Falls back to the Text on this object when none is assigned.
		/// </summary>
		private Text Text
		{
			get
			{
				if (text_ == null) text_ = GetComponent<Text>();
				return text_;
			}
		}

		public void setDigitNum(int intDigitNum, int decDigitNum)
		{
			if (intDigitNum_ == intDigitNum && decDigitNum_ == decDigitNum) return;
			intDigitNum_ = intDigitNum;
			decDigitNum_ = decDigitNum;
			redraw();
		}

		/// <summary>値を設定する。同じ値なら isForce の時だけ描き直す。</summary>
		public void setValue(double? value, bool isForce = false)
		{
			// isDrawn_ makes the first call draw even when the value equals the initial null.
			if (isDrawn_ && !isForce && value_ == value) return;
			value_ = value;
			redraw();
		}

		private void redraw()
		{
			isDrawn_ = true;
			Text.text = value_.HasValue ? format(value_.Value, intDigitNum_, decDigitNum_) : "-";
		}

		private static string format(double value, int intDigitNum, int decDigitNum)
		{
			// e.g. 7.86 with 2 and 1 digits gives "07.8"
			var scale = Math.Pow(10, decDigitNum);
			// The 1e-9 keeps 0.29 with 2 digits, whose product 28.999… lies just under 29, from
			// flooring to 0.28.
			var abs = Math.Floor(Math.Abs(value) * scale + 1e-9) / scale;
			var str = abs.ToString("F" + decDigitNum);
			var intLen = (decDigitNum > 0) ? str.IndexOf('.') : str.Length;
			if (intLen < intDigitNum) str = new string('0', intDigitNum - intLen) + str;
			// The sign goes before the padding; a value that truncates to zero, e.g. -0.04 with 1
			// digit, shows "0.0" unsigned.
			return (value < 0 && abs > 0) ? "-" + str : str;
		}
	}
}
