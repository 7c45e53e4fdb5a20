using Xunit;

// The Windows Forms programs share one X display and the tools share their working folders: run tests one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
