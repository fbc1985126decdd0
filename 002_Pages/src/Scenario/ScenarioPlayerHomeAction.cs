namespace Scenario {

/// <summary>
/// Plays the scenario actions of the home stage; HomeStageManager keeps one beside the home players.
/// </summary>
public class ScenarioPlayerHomeAction : ScenarioPlayer {
	protected override Sound.AliceVoicePlayer.AssetType VoiceAssetType { get { return Sound.AliceVoicePlayer.AssetType.Home; } }
}

}
