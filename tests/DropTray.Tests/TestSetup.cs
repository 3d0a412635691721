using Xunit;

// Windows and the program's static state are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
