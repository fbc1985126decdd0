/*
 * Static helpers for the scenario layer. They turn script arguments into uint keys and clean up
 * message text: a fixed replacement table, <var> substitution, color-tag removal, and
 * visible-character counting. They also read or write a GameObject's transform values chosen by
 * name. convVarTag runs each substituted value through convMessage. The transform helpers redirect
 * to a ScenarioNode's Position, Scale or Rotate object when the target has that component, and
 * fall back to the target itself otherwise.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;

using Diagnostics;
using PMath;
using PageCommon;

namespace Scenario
{
/**
 * 汎用クラス
 */
	public class Util
	{
		/// <summary>
		/// Strings are hashed with CRC32 (seed uint.MaxValue); any other argument type is read as
		/// UI32, so numeric ids pass through unchanged.
		/// </summary>
		public static uint convArgtoHash(ScrArg arg)
		{
			if(arg.ArgType == ScrArg.Type.TypeStr) {
				return PMath.CRC32.compute(arg.Str, uint.MaxValue);
			}
			return arg.UI32;
		}

		/**
		 * タグ変換済みのメッセージを返します.
		 */
		public static string convMessage(string msg) {
			// Null and empty input both return an empty string.
			if (string.IsNullOrEmpty(msg)) {
				return string.Empty;
			}
			// Each pair is applied over the whole string. Double spaces are removed, so three
			// spaces collapse to one, and a literal backslash-n becomes a real newline.
			foreach (var convItem in replaceWords_g) {
				msg = msg.Replace(convItem.Key, convItem.Value);
			}
			return msg;
		}

		/**
		 * カラー変換タグ（color系）を除去したメッセージを返します.
		 */
		public static string convColorTag(string str) {
			// Only opening tags with 6 to 8 characters after '#' are removed, along with every
			// closing tag. The enclosed text stays, so "<color=#FF0000>Hi</color>" becomes "Hi".
			Regex regOpen = new Regex("<color=#[a-fA-F_0-9]{6,8}>");
			Regex regClose = new Regex("</color>");
			str = regOpen.Replace(str, String.Empty);
			str = regClose.Replace(str, String.Empty);
			return str;
		}

		/**
		 * 変数置換を行います.
		 */
		public static string convVarTag(string msg, Dictionary<string, string> variable) {
			// 置き換える変数がある場合のみ処理する.
			if (0 < variable.Count) {
				// The lazy .+? matches each <var>…</var> separately, even when several sit on one
				// line. A tag with an empty body is not matched and is left as-is.
				msg = Regex.Replace(msg, @"(<var>).+?(</var>)", m => {
					// Pulls out the text between the tags, dropping any leading whitespace, and
					// uses it as the dictionary key.
					string key = Regex.Replace(m.Value, @"<var>\s*(?<body>.+)\s*</var>", "${body}");
					if (variable.ContainsKey(key)) {
						return convMessage(variable[key]);
					}
					// Tags whose key is not in the dictionary are removed entirely.
					return string.Empty;
				});
			}
			return msg;
	    }

		/**
		 * 表示文字数を取得します。（タグ除去・メッセージ変化前の時点での文字数取得）
		 */
		public static int getWordLength(string msg)
		{
			// Counts every character except the ones in ignoreWords_g (space and newline), so "a
			// b\nc" gives 3; null or empty gives 0.
			if (msg == null || msg.Length < 1) return 0;
			int n = 0;
			for (int i = 0; i < msg.Length; ++i) {
				if (Array.IndexOf(ignoreWords_g, msg[i]) < 0) n++;
			}
			return n;
		}

		/// <summary>
		/// Both the key and the axis are case-insensitive. Anchor and pivot values are Vector2
		/// widened to Vector3, so asking for "z" returns 0. Rotation is returned as Euler angles in
		/// degrees.
		/// </summary>
		public static float getTransformParam(GameObject target, string wantKey, string wantVec)
		{
			Vector3? value = null;
			var sNode = target.GetComponent<ScenarioNode>();
			wantKey = wantKey.ToLower();
			if(wantKey == "position") {
				GameObject _go = (null == sNode) ? target : sNode.Position;
				value = _go.transform.position;
			} else if(wantKey == "localposition") {
				GameObject _go = (null == sNode) ? target : sNode.Position;
				value = _go.transform.localPosition;
			} else if(wantKey == "localscale") {
				GameObject _go = (null == sNode) ? target : sNode.Scale;
				value = _go.transform.localScale;
			} else if(wantKey == "localrotation") {
				GameObject _go = (null == sNode) ? target : sNode.Rotate;
				var quate = _go.transform.localRotation;
				value = quate.eulerAngles;
			} else if(wantKey == "anchoredposition") {
				GameObject _go = (null == sNode) ? target : sNode.Position;
				var rTrans = _go.transform as RectTransform;
				value = rTrans?.anchoredPosition;
			} else if(wantKey == "anchormin") {
				GameObject _go = (null == sNode) ? target : sNode.Position;
				var rTrans = _go.transform as RectTransform;
				value = rTrans?.anchorMin;
			} else if(wantKey == "anchormax") {
				GameObject _go = (null == sNode) ? target : sNode.Position;
				var rTrans = _go.transform as RectTransform;
				value = rTrans?.anchorMax;
			} else if(wantKey == "pivot") {
				GameObject _go = (null == sNode) ? target : sNode.Position;
				var rTrans = _go.transform as RectTransform;
				value = rTrans?.pivot;
			}

			// No value exists when the key is unknown, or when an anchor/pivot key is used on a
			// transform that is not a RectTransform; both cases log a warning and return 0.
			if(!value.HasValue) {
				Error.warn(MethodBase.GetCurrentMethod().Name + " 指定されたwantIdが見つかりません。:" + wantKey);
				return 0.0f;
			}

			wantVec = wantVec.ToLower();
			switch(wantVec) {
			case "x": return value.Value.x;
			case "y": return value.Value.y;
			case "z": return value.Value.z;
			}
			Error.warn(MethodBase.GetCurrentMethod().Name + " 指定されたwantVecが見つかりません。:" + wantVec);
			return 0.0f;
		}

		/// <summary>
		/// Returns false only for an unknown key. RectTransform keys on an ordinary Transform
		/// change nothing but still return true. Anchor and pivot keys use only v.x and v.y.
		/// </summary>
		public static bool setTransformParam(GameObject target, string wantKey, Vector3 v)
		{
			bool ret = true;
			var sNode = target.GetComponent<ScenarioNode>();
			wantKey = wantKey.ToLower();
			if(wantKey == "position") {
				GameObject _go = (null == sNode) ? target : sNode.Position;
				_go.transform.position = v;
			} else if(wantKey == "localposition") {
				GameObject _go = (null == sNode) ? target : sNode.Position;
				_go.transform.localPosition = v;
			} else if(wantKey == "localscale") {
				GameObject _go = (null == sNode) ? target : sNode.Scale;
				_go.transform.localScale = v;
			} else if(wantKey == "localrotation") {
				GameObject _go = (null == sNode) ? target : sNode.Rotate;
				// v is read as Euler angles in degrees, matching what getTransformParam returns.
				_go.transform.localRotation = Quaternion.Euler(v);
			} else if(wantKey == "anchoredposition") {
				GameObject _go = (null == sNode) ? target : sNode.Position;
				var rTrans = _go.transform as RectTransform;
				if(null != rTrans) rTrans.anchoredPosition = v;
			} else if(wantKey == "anchormin") {
				GameObject _go = (null == sNode) ? target : sNode.Position;
				var rTrans = _go.transform as RectTransform;
				if(null != rTrans) rTrans.anchorMin = new Vector2(v.x, v.y);
			} else if(wantKey == "anchormax") {
				GameObject _go = (null == sNode) ? target : sNode.Position;
				var rTrans = _go.transform as RectTransform;
				if(null != rTrans) rTrans.anchorMax = new Vector2(v.x, v.y);
			} else if(wantKey == "pivot") {
				GameObject _go = (null == sNode) ? target : sNode.Position;
				var rTrans = _go.transform as RectTransform;
				if(null != rTrans) rTrans.pivot = new Vector2(v.x, v.y);
			} else {
				ret = false;
				Error.warn(MethodBase.GetCurrentMethod().Name + " 指定されたwantIdが見つかりません。:" + wantKey);
			}

			return ret;
		}

		private static Dictionary<string, string> replaceWords_g = new Dictionary<string, string>{ {"〜", "～"}, {"  ", String.Empty}, {"\\n", "\n"}, {"\t", "\t"}, {"\\t", "\t"} };
		private static char[] ignoreWords_g = new char[] { ' ', '\n' };
	} // class Util
} // namespace Scenario
