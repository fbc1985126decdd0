using MsgPackTable;

public class Power_Color_ParameterTableAccessor : Power_Color_ParameterTableAccessorBase
{
	/// <summary>A row: its colour (r, g, b, optional a) and effect type.</summary>
	public class Line
	{
		public readonly UnityEngine.Color color;
		public readonly int effectType;

		public Line(UnityEngine.Color color, int effectType)
		{
			this.color = color;
			this.effectType = effectType;
		}
	}

	public bool isValid(uint key)
	{
		return containsKeyHash(key);
	}

	/// <summary>The row of key; null for a key the table does not hold.</summary>
	public new Line get(uint key)
	{
		if (!isValid(key)) { return null; }
		float[] c = getColor(key)?.toArray() ?? new float[0];
		var color = new UnityEngine.Color(0 < c.Length ? c[0] : 0f, 1 < c.Length ? c[1] : 0f, 2 < c.Length ? c[2] : 0f, 3 < c.Length ? c[3] : 1f);
		return new Line(color, getEffectType(key));
	}

	/// <summary>
	/// Loads the "power_color_parameter" table, not from Resources.
	/// </summary>
	public Power_Color_ParameterTableAccessor()
		: base("power_color_parameter", false)
	{
	}
}
