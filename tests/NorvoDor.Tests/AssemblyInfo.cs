using Xunit;

// CoreApi, DllOperations and the panels share static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
