namespace PMath
{
	/// <summary>
	/// MD5 of a string's UTF-8 bytes as 32 lower-case hex digits (the hashed asset file names).
	/// </summary>
	public static class MD5
	{
		public static string compute(string str)
		{
			using (var md5 = System.Security.Cryptography.MD5.Create())
			{
				var hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(str));
				var sb = new System.Text.StringBuilder(hash.Length * 2);
				foreach (var b in hash)
				{
					sb.Append(b.ToString("x2"));
				}
				return sb.ToString();
			}
		}
	}
}
