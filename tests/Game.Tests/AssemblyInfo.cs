// The engine stand-in keeps global state (scenes, clock, prefs), so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
