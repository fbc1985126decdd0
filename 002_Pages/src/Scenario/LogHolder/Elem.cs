/*
 * One row of the scenario log list. reset shows either the message window or the choice window for
 * the entry. It then sizes the row to the measured text plus a margin, never below a minimum size.
 * Messages are measured after converting ruby tags, effect text and color tags and dropping one
 * trailing line break. firstInitialize stores the texture manager that the message window needs.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Scenario.LogHolder
{
	/// <summary>
	/// エレメント部分
	/// </summary>
	public class Elem : Common.PageLayout.BaseHolders.Elem<ElemInfo>
	{
		//-------------------------------------------
		// メンバ変数
		[SerializeField]
		private MessageWindow message_ = null;

		[Serializable]
		public class Selector
		{
			public GameObject window;
			public UI.UITextEx text;
		}
		[SerializeField]
		private Selector selector_ = null;

		[Serializable]
		private class Margin
		{
			public Vector2 margin;
			public Vector2 minSize;
		}
		[SerializeField]
		private Margin margin_ = null;

		/// <summary>
		/// Set in firstInitialize, so it must run before reset shows a message.
		/// </summary>
		TexClusterForImage.ManagerRoot texManager_;

		//============================
		// 機能の公開
		//============================
		/// <summary>
		/// リセットする
		/// </summary>
		public override void reset(Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
		{
			// 適用
			if (elemInfo.data.isMessage) { setupMessage(elemInfo.data); }
			else { setupSelector(elemInfo.data); }

			//サイズを調整
			var size = Vector2.zero;
			// Choices are not measured; size stays zero, so the row gets the margin or the minimum
			// size.
			string text = elemInfo.data.rawMessage;
			if (elemInfo.data.isMessage)
			{
				// LogHolder/setupCoreによるUI.StoryText new 時の処理より流用
				text = UI.StoryTextPlayer.convertRubyTag(text);
				EffectiveText.convMsg(ref text);
				text = Util.convColorTag(text);
				// Only one trailing line break is removed: "A\r\n" becomes "A".
				if (text.EndsWith("\r\n"))
				{
					text = text.Substring(0, text.Length - 2);
				}
				else if (text.EndsWith("\n") || text.EndsWith("\r"))
				{
					text = text.Substring(0, text.Length - 1);
				}
				// preferredSizeはUnity側で自動的に改行コードを取り除いてしまうため、原型代入する必要あるn
				size = message_.Text.calcPreferredSize(ref text);
			}
			// With a measured size of (300, 40), margin (20, 10) and minimum (100, 60), the row
			// becomes (320, 60).
			rectTransform.sizeDelta = new Vector2(
				Mathf.Max(size.x + margin_.margin.x, margin_.minSize.x),
				Mathf.Max(size.y + margin_.margin.y, margin_.minSize.y));

			base.reset(parent, elemInfo);
		}

		/// <summary>
		/// 最初にやりたい事
		/// </summary>
		public override void firstInitialize(Sub.UI.PlaceableScrollHolder.SlidableDirectionType slidableDirection, TexClusterForImage.ManagerRoot texClusterManager)
		{
			base.firstInitialize(slidableDirection, texClusterManager);

			texManager_ = texClusterManager;
		}

		/// <summary>
		/// メッセージ用の設定
		/// </summary>
		/// <param name="log">ログ内容</param>
		private void setupMessage(LogData log)
		{
			// 適用
			message_.setWindowActive(true, null);
			selector_.window.SetActive(false);
			// The callbacks never report a click and finish at once, so log windows never wait for
			// input.
			message_.initialize(texManager_, processNextWait, isClick, true);
			message_.setting(log.setting, false, null);
			string rawMessage = log.rawMessage;
			EffectiveText.convMsg(ref rawMessage);
			message_.Text.text = rawMessage;
		}

		/// <summary>
		/// 選択肢用の設定
		/// </summary>
		/// <param name="log">ログ内容</param>
		private void setupSelector(LogData log)
		{
			message_.setWindowActive(false, null);
			selector_.window.SetActive(true);
			selector_.text.text = log.rawMessage;
		}


		/// <summary>
		/// クリックされて手動送りをした。
		/// </summary>
		private bool isClick()
		{
			return false;
		}

		/// <summary>
		/// テキストメッセージ表示後の処理
		/// </summary>
		private IEnumerator processNextWait(string msg)
		{
			yield break;
		}
	}
}
