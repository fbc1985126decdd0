/*
 * Small helpers: one turns a Guid into big-endian UUID byte order, the other reads the current
 * Unix time in whole seconds.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.InteropServices;



namespace Care.Library {
	public class Util {
		/// <summary>
		/// Guid.ToByteArray stores its first three fields little-endian, so bytes 0-3, 4-5 and 6-7
		/// are reversed here; the last eight stay in place.
		/// </summary>
		public static byte[] GuidToUUIDBytes(Guid guid)
		{
			byte[] b = guid.ToByteArray();
			byte[] result = new byte[b.Length];
			result[3] = b[0];
			result[2] = b[1];
			result[1] = b[2];
			result[0] = b[3];
			result[5] = b[4];
			result[4] = b[5];
			result[7] = b[6];
			result[6] = b[7];
			result[8] = b[8];
			result[9] = b[9];
			result[10] = b[10];
			result[11] = b[11];
			result[12] = b[12];
			result[13] = b[13];
			result[14] = b[14];
			result[15] = b[15];
			return result;
		}

		public static int GetTimestamp()
		{
			return (int)(DateTime.UtcNow - new DateTime(1970, 1,1,0,0,0)).TotalSeconds;
		}
	}
}
