/*
 * Answers the sound player's lookups by id from the master tables: music comes from
 * MusicTableAccessor and effects from Sound_EffectTableAccessor.
 */
using Sound;

namespace Config
{
	/// <summary>
	/// CorePlayerUnity's settings from the master data: music from the "music" table, effects from the sound
	/// effect table.
	/// </summary>
	public sealed class SoundConfigsParametersUnity : PlayerConfigUnity.IParameters
	{
		public override PlayerConfigUnity.MusicInfo getMusicInfo(string id)
		{
			var table = MusicTableAccessor.Instance;
			// An unknown music id still gets a MusicInfo, left with its default fields.
			var info = new PlayerConfigUnity.MusicInfo();
			if (table.containsKey(id))
			{
				info.FileName = table.getFileName(id);
				info.Volume = table.getVolume(id);
			}
			return info;
		}

		public override PlayerConfigUnity.SoundInfo getSoundInfo(string id)
		{
			var table = Sound_EffectTableAccessor.Instance;
			if (!table.containsKey(id))
			{
				// An unknown effect id gets null instead.
				return null;
			}
			return new PlayerConfigUnity.SoundInfo
			{
				Key = table.getKey(id),
				FileName = table.getFileName(id),
				Volume = table.getVolume(id),
				DelaySec = table.getDelaySec(id),
				IsLoop = table.getLoop(id),
				LowCent = (int)table.getLowCent(id),
				HighCent = (int)table.getHighCent(id),
				StepCent = (int)table.getStepCent(id),
			};
		}
	}
}
