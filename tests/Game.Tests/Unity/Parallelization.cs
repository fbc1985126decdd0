// The Unity stand-in's frame loop and objects are one per process: tests that drive it must not overlap.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
