using System;
using System.IO;
using UnityEngine;


namespace Common
{
	/// <summary>
	/// Writes exported files (screenshots) into a folder under Application.persistentDataPath.
	/// </summary>
	public static class FileExporter
	{
		public static class StorageAvailable
		{
			// Free bytes on the drive holding persistentDataPath.
			public static long getAvailableBytes()
			{
				var root = Path.GetPathRoot(Path.GetFullPath(Application.persistentDataPath));
				return new DriveInfo(root).AvailableFreeSpace;
			}
		}

		// onComplete gets false when the file could not be written.
		public static void export(string dirName, string fileName, string ext, byte[] bin, Action<bool> onComplete)
		{
			bool success;
			try {
				var dir = Path.Combine(Application.persistentDataPath, dirName);
				Directory.CreateDirectory(dir);
				File.WriteAllBytes(Path.Combine(dir, fileName + "." + ext), bin);
				success = true;
			} catch( IOException e ) {
				Debug.LogWarning(e.Message);
				success = false;
			} catch( UnauthorizedAccessException e ) {
				Debug.LogWarning(e.Message);
				success = false;
			}
			onComplete?.Invoke(success);
		}
	}
}
