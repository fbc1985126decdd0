/*
 * Binds the base table accessor to the "battle_ui_icon" table.
 */
using UnityEngine;
using MsgPackTable;

public class Battle_Ui_IconTableAccessor : Battle_Ui_IconTableAccessorBase
{
	public Battle_Ui_IconTableAccessor()
		: base("battle_ui_icon", false)
	{
	}
}
