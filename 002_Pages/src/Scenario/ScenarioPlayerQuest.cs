namespace Scenario {

/// <summary>
/// Plays the story scenarios that a quest page asks for (ServiceLocator&lt;ScenarioPlayerQuest&gt;).
/// </summary>
public class ScenarioPlayerQuest : ScenarioPlayer {
}

}
