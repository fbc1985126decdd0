public class Voice_Actor_ListTableAccessor : MsgPackTable.Voice_Actor_ListTableAccessorBase
{
	public Voice_Actor_ListTableAccessor()
		: base("voice_actor_list", false)
	{
	}
}
