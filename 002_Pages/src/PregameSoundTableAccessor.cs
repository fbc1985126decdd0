using PMath;

/// <summary>
/// Sounds of the title screens ("pregame_sound" from Resources): the cue, its kind (0 BGM, 1 SE,
/// 2 voice) and volume.
/// </summary>
public class PregameSoundTableAccessor : MsgPackTableAccessorBase
{
	static readonly uint type_g = CRC32.compute("type");
	static readonly uint cueName_g = CRC32.compute("cueName");
	static readonly uint volume_g = CRC32.compute("volume");

	public PregameSoundTableAccessor()
	{
		reset("pregame_sound.json", "pregame_sound", true);
	}

	public int getType(string key)
	{
		var row = get(key);
		return row == null ? 0 : NumericalConvert.ToInt32(row[type_g]);
	}

	public string getCueName(string key)
	{
		var row = get(key);
		return row == null ? string.Empty : (string)row[cueName_g];
	}

	public float getVolume(string key)
	{
		var row = get(key);
		return row == null ? 0f : NumericalConvert.ToSingle(row[volume_g]);
	}
}
