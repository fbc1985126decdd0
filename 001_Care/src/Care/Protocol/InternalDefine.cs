namespace Care.Protocol
{
	/// <summary>
	/// Field sizes of the room protocol messages.
	/// </summary>
	public class InternalDefine
	{
		public const int LenBytes_Byte = 1;
		public const int LenBytes_Short = 2;
		public const ushort _UShortMax = ushort.MaxValue;
	}
}
