namespace PMath
{
	public static class DigitHelper
	{
		/// <summary>
		/// Decimal digit of value at position digit, 0 being the ones: getDigitValue(120, 1) is 2.
		/// </summary>
		public static int getDigitValue(int value, int digit)
		{
			long v = System.Math.Abs((long)value);
			for (int i = 0; i < digit; ++i)
			{
				v /= 10;
			}
			return (int)(v % 10);
		}
	}
}
