
public class Sound_EffectTableAccessor : MsgPackTable.Sound_EffectTableAccessorBase
{
	/// <summary>
	/// Binds the fixed table name "sound_effect".
	/// </summary>
	public Sound_EffectTableAccessor()
		: base("sound_effect", false)
	{
	}
}
