/*
 * Builds the option window opened during battle. showFromBattle opens the OptionWindow prefab with
 * a title, and its setup callback fills the ScrollHolder with the rows from battleRows. Each row
 * takes the option's current value when it is built, and carries a lambda that writes a chosen
 * value straight back into the matching Config.OptionParameters property, so there is no separate
 * apply step. Boolean options go through onOff, which maps them to two settings: 0 for off and 1
 * for on.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using Setting = Common.OptionWin.ScrollHolder.Setting;
using ElemInfo = Common.OptionWin.ScrollHolder.ElemInfo;

namespace Common.OptionWin
{
	/// <summary>
	/// オプションウィンドウ: one row for each option of Config.OptionParameters that a battle reads; a choice
	/// is set on the option at once (and so saved).
	/// </summary>
	[AddComponentMenu("Common/OptionWin/Body")]
	public sealed class Body : Common.FullscreenWindow.BodyBaseT<Body, object>
	{
		private const string PREFAB_NAME = "OptionWindow";

		[SerializeField]
		private ScrollHolder holder_ = null;

		/// <summary>
		/// バトル中に開く. onClose runs once the window is closed, so the battle takes up the new options.
		/// </summary>
		public static FullscreenWindow.RootFrame showFromBattle(TexClusterForImage.ManagerRoot texMngr, Action onClose)
		{
			// The close callback ignores its argument, and a null onClose is allowed.
			return showCore(PREFAB_NAME, getMsg("OPTION_MSG_TITLE"), null, (body, _) => body.setup(texMngr, battleRows()), _ =>
			{
				if (onClose != null) onClose();
			});
		}

		private void setup(TexClusterForImage.ManagerRoot texMngr, IEnumerable<ElemInfo> rows)
		{
			// The holder is configured first (layout and element prefab), and the rows are then
			// appended in list order.
			holder_.setup(texMngr);
			foreach (var row in rows)
			{
				holder_.pushBack(row);
			}
		}

		/// <summary>
		/// バトルの設定項目.
		/// </summary>
		public static List<ElemInfo> battleRows()
		{
			// Current values are read once, when the rows are built.
			var o = Config.OptionParameters.Instance;
			return new List<ElemInfo>
			{
				new ElemInfo(ElemInfo.Type.Label, getMsg("OPTION_MSG_BATTLE")),
				new ElemInfo(getMsg("OPTION_MSG_BATTLE_CAMERA"), (int)o.BattleCameraSetting.Value, v => o.BattleCameraSetting.Value = (Config.OptionParameters.BattleCameraEnum)v,
					new Setting((int)Config.OptionParameters.BattleCameraEnum.Far, getMsg("OPTION_MSG_BATTLE_CAMERA_FAR")),
					new Setting((int)Config.OptionParameters.BattleCameraEnum.Middle, getMsg("OPTION_MSG_BATTLE_CAMERA_MIDDLE")),
					new Setting((int)Config.OptionParameters.BattleCameraEnum.Near, getMsg("OPTION_MSG_BATTLE_CAMERA_NEAR"))),
				new ElemInfo(getMsg("OPTION_MSG_BATTLE_UI_LAYOUT"), o.BattleUILayout.Value, v => o.BattleUILayout.Value = v,
					new Setting(0, getMsg("OPTION_MSG_BATTLE_UI_LAYOUT_NORMAL")),
					new Setting(1, getMsg("OPTION_MSG_BATTLE_UI_LAYOUT_LEFT"))),
				new ElemInfo(getMsg("OPTION_MSG_BATTLE_DAMAGE"), o.BattleDamageShowMode.Value, v => o.BattleDamageShowMode.Value = v,
					new Setting(0, getMsg("OPTION_MSG_BATTLE_DAMAGE_ALL")),
					new Setting(1, getMsg("OPTION_MSG_BATTLE_DAMAGE_SELF")),
					new Setting(2, getMsg("OPTION_MSG_BATTLE_DAMAGE_NONE"))),
				onOff("OPTION_MSG_BATTLE_AUTO_PROXIMITY", o.IsAutoProximityCombat),
				onOff("OPTION_MSG_BATTLE_TAP_TARGET", o.IsTapTargetChange),
				onOff("OPTION_MSG_BATTLE_TARGET_BTN", o.IsBattleEnableTargetChangeButton),
				onOff("OPTION_MSG_BATTLE_ASSIST", o.IsBattleOperationAssistance),
				onOff("OPTION_MSG_BATTLE_PRECEDE_GEAR_SKILL", o.IsPrecedeInputGearSkill),
				onOff("OPTION_MSG_BATTLE_SNAP_MODE", o.IsEnableBtlSnapMode),
				new ElemInfo(ElemInfo.Type.Blank),
			};
		}

		private static ElemInfo onOff(string labelId, ReactiveProperty<bool> prop)
		{
			// A true option starts on setting 1 and a false one on setting 0. Choosing any nonzero
			// id sets the property to true.
			return new ElemInfo(getMsg(labelId), prop.Value ? 1 : 0, v => prop.Value = v != 0,
				new Setting(0, getMsg("OPTION_MSG_OFF")), new Setting(1, getMsg("OPTION_MSG_ON")));
		}
	}
}
