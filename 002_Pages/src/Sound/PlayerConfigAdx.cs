using UnityEngine;
using UniRx;

namespace Sound
{
	/// <summary>
	/// The ADX sound data that CorePlayerAdx registers: the ACF, the ACB with its cue sheet, and the AWB, named by
	/// the parameters given at start (GameInitializer: Config.SoundConfigsParametersAdx).
	/// </summary>
	public static class PlayerConfigAdx
	{
		public abstract class IParameters
		{
			public abstract string CueSheetName { get; }
			public abstract string AwbFileName { get; }
			public abstract string AcfFileName { get; }
			public abstract string AcbFileName { get; }
		}

		static IParameters param_g;

		public static void initialize(IParameters param)
		{
			param_g = param;
		}

		public static string CueSheetName { get { return param_g.CueSheetName; } }

		public static string AwbFileName { get { return param_g.AwbFileName; } }

		public static IObservable<TextAsset> loadAcfFile()
		{
			return SceneResources.loadAsync<TextAsset>(param_g.AcfFileName);
		}

		public static IObservable<TextAsset> loadAcbFile()
		{
			return SceneResources.loadAsync<TextAsset>(param_g.AcbFileName);
		}
	}
}
