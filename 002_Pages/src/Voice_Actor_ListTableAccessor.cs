/// <summary>
/// Accessor over the voice_actor_list table, also reachable as a shared Singleton instance.
/// </summary>
public class Voice_Actor_ListTableAccessor : MsgPackTable.Voice_Actor_ListTableAccessorBase
{
	public static Voice_Actor_ListTableAccessor Instance { get { return Singleton<Voice_Actor_ListTableAccessor>.Instance; } }
	public Voice_Actor_ListTableAccessor()
		: base("voice_actor_list", false)
	{
	}
}
