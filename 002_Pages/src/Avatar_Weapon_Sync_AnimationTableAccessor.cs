using MsgPackTable;

public class Avatar_Weapon_Sync_AnimationTableAccessor : Avatar_Weapon_Sync_AnimationTableAccessorBase
{
	public static Avatar_Weapon_Sync_AnimationTableAccessor Instance { get { return Singleton<Avatar_Weapon_Sync_AnimationTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "avatar_weapon_sync_animation" table, not from Resources.
	/// </summary>
	public Avatar_Weapon_Sync_AnimationTableAccessor()
		: base("avatar_weapon_sync_animation", false)
	{
	}
}
