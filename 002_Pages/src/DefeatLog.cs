using System.Collections.Generic;

/// <summary>
/// Keeps every wave group that became active, and turns how each of its units left into a list for the server.
/// </summary>
public sealed class DefeatLog : BattleLogManager.LogBase
{
	private	List<WaveGroup>	groups_	= new List<WaveGroup>();

	public void setup()
	{
		groups_.Clear();
	}

	public void addWaveGroup( WaveGroup group )
	{
		if( null == group || groups_.Contains( group ) ) {
			return;
		}
		groups_.Add( group );
	}

	/// <summary>
	/// One entry a unit that has left its group, in the order the groups became active.
	/// </summary>
	public List<Dictionary<string, object>> toListForApi()
	{
		List<Dictionary<string, object>> list	= new List<Dictionary<string, object>>();
		foreach( WaveGroup group in groups_ ) {
			for( int i = 0; i < group.Count; i++ ) {
				WaveGroup.Data data	= group[i];
				Dictionary<string, object> dic	= new Dictionary<string, object>();
				dic.Add( "group_id", group.groupId );
				dic.Add( "index", data.index );
				dic.Add( "alive_time", data.aliveTime );
				dic.Add( "destroy_mode", (int)data.mode );
				dic.Add( "is_contact", data.isContact );
				list.Add( dic );
			}
		}
		return list;
	}
}
