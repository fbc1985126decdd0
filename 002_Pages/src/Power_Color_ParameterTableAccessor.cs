using MsgPackTable;

public class Power_Color_ParameterTableAccessor : Power_Color_ParameterTableAccessorBase
{
	/// <summary>
	/// Loads the "power_color_parameter" table, not from Resources.
	/// </summary>
	public Power_Color_ParameterTableAccessor()
		: base("power_color_parameter", false)
	{
	}
}
