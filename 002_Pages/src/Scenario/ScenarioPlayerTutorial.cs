namespace Scenario {

/// <summary>
/// Plays the tutorial scripts that the tutorial mask starts.
/// </summary>
public class ScenarioPlayerTutorial : ScenarioPlayer {
}

}
