/*
 * Resolves Android storage directories and their volume sizes through Unity's Java bridge. When a
 * Java call throws, as it does without a device, it falls back to values from the host. getDir
 * returns an absolute path that getAndroidStatFs can take directly. Sizes are counted in blocks,
 * so multiply by blockSize to get bytes.
 */
using UnityEngine;
using System;
using System.IO;

namespace Almetix {
	/// <summary>
	/// Android のストレージパスとその容量を取得する
	/// </summary>
	public static class AndroidPath {
		public enum Dir {
			EnvExternalStorage,		// Environment.getExternalStorageDirectory()
			ActivityExternalFiles,	// Activity.getExternalFilesDir(null)
		}

		/// <summary>
		/// ディレクトリの絶対パスを取得する（端末が無いときはアプリの保存先）
		/// </summary>
		public static string getDir(Dir dir) {
			try {
				if (Dir.EnvExternalStorage == dir) {
					using (var env = new AndroidJavaClass("android.os.Environment")) {
						return env.CallStatic<AndroidJavaObject>("getExternalStorageDirectory").Call<string>("getAbsolutePath");
					}
				}
				// Every value other than EnvExternalStorage takes this branch, which asks the
				// current activity for its own external files directory.
				using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
					var activity = player.GetStatic<AndroidJavaObject>("currentActivity");
					return activity.Call<AndroidJavaObject>("getExternalFilesDir", (object)null).Call<string>("getAbsolutePath");
				}
			} catch (Exception) {
				return Application.persistentDataPath;
			}
		}

		/// <summary>
		/// パスのあるボリュームのブロックサイズとブロック数（全体・利用可能・空き）を取得する
		/// </summary>
		public static void getAndroidStatFs(string path, out long blockSize, out long blockCount, out long blockAvailable, out long blockFree) {
			try {
				using (var statFs = new AndroidJavaObject("android.os.StatFs", path)) {
					blockSize = statFs.Call<long>("getBlockSizeLong");
					blockCount = statFs.Call<long>("getBlockCountLong");
					blockAvailable = statFs.Call<long>("getAvailableBlocksLong");
					blockFree = statFs.Call<long>("getFreeBlocksLong");
				}
			} catch (Exception) {
				// No device: the figures of the drive that holds the path on this machine.
				blockSize = 4096;
				// Fallback counts are the drive's byte totals divided by the fixed 4096 and
				// rounded down. For example, 1,000,000,000 bytes gives 244,140 blocks.
				var drive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path)));
				blockCount = drive.TotalSize / blockSize;
				blockAvailable = drive.AvailableFreeSpace / blockSize;
				blockFree = drive.TotalFreeSpace / blockSize;
			}
		}
	}
}
