
/// <summary>
/// Opens the "sound_effect" table and shares one instance through Singleton.
/// </summary>
public class Sound_EffectTableAccessor : MsgPackTable.Sound_EffectTableAccessorBase
{
	public static Sound_EffectTableAccessor Instance { get { return Singleton<Sound_EffectTableAccessor>.Instance; } }
	public Sound_EffectTableAccessor()
		: base("sound_effect", false)
	{
	}
}
