namespace Core.Fx
{
	/// <summary>
	/// Colour channels a shader writes (its _ColorMask), as Unity's ColorWriteMask numbers them (R 8, G 4, B 2, A 1).
	/// </summary>
	public enum ColorMask
	{
		RGB = 14,
	}
}
