/*
 * Info box levels Normal, Warning and Error, valued 0 to 2.
 */
namespace NaughtyAttributes
{
	public enum InfoBoxType
	{
		Normal,
		Warning,
		Error
	}
}
