/*
 * Selects keyboard (0) or joypad (1) as the key-binding edit type.
 */
namespace BattleUI.KeyBind.Edit
{
	public enum EditType
	{
		Keyboard,
		Joypad
	}
}
