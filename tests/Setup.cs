using Xunit;

// The game's singletons are static: scenes are built one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
