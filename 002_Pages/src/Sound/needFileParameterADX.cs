/*
 * Holds a cue sheet name and its sound file names in public fields that the constructor fills.
 */
namespace Sound
{
	/// サウンドが依存するサウンドのファイルを管理するパラメータ
	public sealed class needFileParameterADX
	{
		public string cueSheet;
		public string acbFile;
		public string awbFile;

		/// <summary>
		/// If no awbFileName is passed, awbFile is an empty string.
		/// </summary>
		public needFileParameterADX(string cueSheetName, string acbFileName, string awbFileName = "")
		{ 
			this.cueSheet = cueSheetName;
			this.acbFile = acbFileName;
			this.awbFile = awbFileName;
		}
	}
}
