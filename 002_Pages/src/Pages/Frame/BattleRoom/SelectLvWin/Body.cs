using System;
using System.Linq;
using Pages.Frame.QuestTop;
using UnityEngine;

namespace Pages.Frame.BattleRoom.SelectLvWin
{
	/// <summary>
	/// The host picks another section of the multi quest for the room: one button a section, in the table's sort order.
	/// onSelect gets the window, the quest type and the section's hash; onClose runs when the window closes.
	/// </summary>
	[AddComponentMenu("Pages/Frame/BattleRoom/SelectLvWin/Body")]
	public sealed class Body : Common.FullscreenWindow.BodyBaseT<Body, object>
	{
		[SerializeField] private UI.UIButtonEx elemTemplate_;
		[SerializeField] private RectTransform listRoot_;

		public static Common.FullscreenWindow.RootFrame show(TexClusterForImage.ManagerRoot texMngr, Action<Body, QuestType, uint> onSelect, Action onClose = null)
		{
			return showCore(
				"SelectLvFullWindow",
				getMsg("P_QUESTTOP_MSG_MULTI_ROOM_CHANGE_QUEST_TITLE"),
				null,
				(body, prm) => body.setup(QuestType.MultiEvent, onSelect),
				body => { if (onClose != null) onClose(); });
		}

		private void setup(QuestType questType, Action<Body, QuestType, uint> onSelect)
		{
			var tbl = questType.SecTbl;
			elemTemplate_.gameObject.SetActive(false);
			foreach (var key in tbl.Keys.OrderBy(k => tbl.getSortPriority(k)))
			{
				uint secId = tbl.getHashFromKey(key);
				var btn = Instantiate(elemTemplate_);
				btn.transform.SetParent(listRoot_, false);
				btn.gameObject.SetActive(true);
				btn.setLabel(Configs.getMessageStr(tbl.getName(key)));
				btn.onClick.AddListener(() =>
				{
					onSelect?.Invoke(this, questType, secId);
					parent_.close();
				});
			}
		}
	}
}
