using MsgPackTable;

public class Frontier_MapTableAccessor : Frontier_MapTableAccessorBase
{
	public static Frontier_MapTableAccessor Instance { get { return Singleton<Frontier_MapTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "frontier_map" table, not from Resources.
	/// </summary>
	public Frontier_MapTableAccessor()
		: base("frontier_map", false)
	{
	}

	/// <summary>The name of the map's key (map item) of the index, 0 to 5.</summary>
	public string getKeyName(uint mapId, int index)
	{
		switch (index) {
		case 0: return getItemName0(mapId);
		case 1: return getItemName1(mapId);
		case 2: return getItemName2(mapId);
		case 3: return getItemName3(mapId);
		case 4: return getItemName4(mapId);
		case 5: return getItemName5(mapId);
		}
		throw new System.ArgumentOutOfRangeException("index");
	}

	/// <summary>The icon of the map's key (map item) of the index, 0 to 5.</summary>
	public string getKeyIcon(uint mapId, int index)
	{
		switch (index) {
		case 0: return getItemImg0(mapId);
		case 1: return getItemImg1(mapId);
		case 2: return getItemImg2(mapId);
		case 3: return getItemImg3(mapId);
		case 4: return getItemImg4(mapId);
		case 5: return getItemImg5(mapId);
		}
		throw new System.ArgumentOutOfRangeException("index");
	}
}
