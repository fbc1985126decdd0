using Sound;

namespace Config
{
	/// <summary>
	/// The game's ADX sound data; the ACF and ACB lie outside the AWB and are listed as the scene's extra local
	/// asset files (GameInitializer).
	/// </summary>
	public sealed class SoundConfigsParametersAdx : PlayerConfigAdx.IParameters
	{
		public const string AcfFilePath = "Sound/game.acf";
		public const string AcbFilePath = "Sound/game.acb";
		const string AWB_FILE_PATH = "Sound/game.awb";
		const string CUE_SHEET_NAME = "game";

		public override string CueSheetName { get { return CUE_SHEET_NAME; } }
		public override string AwbFileName { get { return AWB_FILE_PATH; } }
		public override string AcfFileName { get { return AcfFilePath; } }
		public override string AcbFileName { get { return AcbFilePath; } }
	}
}
