using Xunit;

// The Unity stand-in's frame loop and the game's singletons are static, as in Unity: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each run keeps the Unity stand-in's data folder (preferences, tables) to itself, so runs side by side share nothing.
static class TestDataFolder
{
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Set()
    {
        if (!string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("UNITY_DATA_DIR"))) return;
        var dir = System.IO.Directory.CreateTempSubdirectory("game-tests-").FullName;
        System.Environment.SetEnvironmentVariable("UNITY_DATA_DIR", dir);
        System.AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { System.IO.Directory.Delete(dir, true); } catch (System.Exception) { } };
    }
}
