/// <summary>
/// Treasure kinds: NoneMask is 0, then Copper, Silver and Gold are 1 to 3.
/// </summary>
public enum TreasureType
{
	NoneMask,
	Copper,
	Silver,
	Gold
}
