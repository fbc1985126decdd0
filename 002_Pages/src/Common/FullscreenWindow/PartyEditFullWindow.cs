using System;
using UnityEngine;

namespace Common.FullscreenWindow
{
	/// <summary>
	/// 編成ウィンドウ: the party top's party editor in a full-screen window, for pages outside the
	/// party top (the briefing, the battle room); closing it reports to onClose.
	/// </summary>
	public sealed class PartyEditFullWindow : BodyBaseT<PartyEditFullWindow, object>
	{
		[SerializeField] private Pages.Frame.PartyTop.PartyEdit partyEdit_ = null;

		/// <summary>isPopBtnEnable: the party can be switched with the page buttons.</summary>
		public static RootFrame show(TexClusterForImage.ManagerRoot texManager, UserData.PlayerParty.Mode mode, int partyIdx, bool isPopBtnEnable, Action onClose)
		{
			return showCore("PartyEditFullWindow", getMsg("PAGE_TITLE_PARTY"), null,
				(body, _) => body.setup(texManager, mode, partyIdx, isPopBtnEnable),
				_ => onClose?.Invoke());
		}

		private void setup(TexClusterForImage.ManagerRoot texManager, UserData.PlayerParty.Mode mode, int partyIdx, bool isPopBtnEnable)
		{
			partyEdit_.setup(texManager);
			partyEdit_.show(mode, partyIdx, isPopBtnEnable, isPopBtnEnable, isPopBtnEnable, true);
		}
	}
}
