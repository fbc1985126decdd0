using Xunit;

// The Unity stand-in's frame loop and the game's singletons are static, as in Unity: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
