namespace Scenario {

/// <summary>
/// Plays the minigame scripts started on the home stage; HomeStageManager keeps one beside the home players.
/// </summary>
public class ScenarioPlayerHomeGame : ScenarioPlayer {
	protected override Sound.AliceVoicePlayer.AssetType VoiceAssetType { get { return Sound.AliceVoicePlayer.AssetType.Home; } }
}

}
