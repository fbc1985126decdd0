namespace Sound
{
	/// <summary>
	/// Music and sound-effect settings for CorePlayerUnity, read through the parameters given at start
	/// (GameInitializer: Config.SoundConfigsParametersUnity).
	/// </summary>
	public static class PlayerConfigUnity
	{
		public sealed class MusicInfo
		{
			public string FileName = string.Empty;
			public float Volume = 1.0f;
		}

		public sealed class SoundInfo
		{
			public string Key = string.Empty;
			public string FileName = string.Empty;
			public float Volume = 1.0f;
			public float DelaySec;
			public bool IsLoop;
			public int LowCent;
			public int HighCent;
			public int StepCent = 1;
		}

		public abstract class IParameters
		{
			public abstract MusicInfo getMusicInfo(string id);

			/// <summary>
			/// Null past the last entry: CorePlayerUnity reads "0", "1", … until then.
			/// </summary>
			public abstract SoundInfo getSoundInfo(string id);
		}

		static IParameters param_g;

		public static void initialize(IParameters param)
		{
			param_g = param;
		}

		public static MusicInfo getMusicInfo(string id)
		{
			return param_g.getMusicInfo(id);
		}

		public static SoundInfo getSoundInfo(string id)
		{
			return param_g.getSoundInfo(id);
		}
	}
}
